using UnityEngine;
using UnityEngine.UI;

// A button's click as the scene file wires it: METHOD of target (with arg, if any). Instantiate copies it
// with the button; the console's "press" of that method answers only while such a button can be clicked.
public class Wired : MonoBehaviour
{
    public Component target;
    public string method;
    public object arg;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => Host.FindMethod(target.GetType(), method, arg == null ? 0 : 1).Invoke(target, arg == null ? null : new[] { arg }));
    }
}
