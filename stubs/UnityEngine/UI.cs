// Stand-in for Unity's UI package (UnityEngine.UI) and UnityEngine.Events, not the real thing:
// the UI components only hold the values set (nothing is drawn); a host clicks a button with Button.Press().
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // A list of listeners, called in the order they were added. The listeners are kept outside the event's fields,
    // so that, as in Unity, an Instantiate'd copy of a component gets its own event without them.
    [Serializable]
    public class UnityEvent
    {
        private static readonly ConditionalWeakTable<UnityEvent, List<UnityAction>> listeners = new ConditionalWeakTable<UnityEvent, List<UnityAction>>();

        private List<UnityAction> calls
        {
            get { return listeners.GetOrCreateValue(this); }
        }

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        private float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        private Image m_Image;

        // The button's own graphic: the one set, else the Image on the same object.
        public Image image
        {
            get { return m_Image != null ? m_Image : GetComponent<Image>(); }
            set { m_Image = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // Host: a click on the button; like Unity, only an interactable button on an active object answers.
        public void Press()
        {
            if (interactable && isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Scrollbar : Selectable
    {
        private float m_Value;
        private float m_Size = 0.2f;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Math.Clamp(value, 0f, 1f); }
        }

        public float size
        {
            get { return m_Size; }
            set { m_Size = Math.Clamp(value, 0f, 1f); }
        }
    }

    /// <summary>
    /// Unity's ScrollRect has content, viewport, velocity and the rest; this one has no members, so
    /// scrolling is never simulated.
    /// </summary>
    public class ScrollRect : Behaviour
    {
    }

    public class Shadow : Behaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }

    public class Outline : Shadow
    {
    }
}
