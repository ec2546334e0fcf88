/*
 * Animates a text as if slamming in. Reset sets it to five times scale, full transparency and an
 * outline of 14. Update then shrinks the scale by 4 per second, fades it in by 1 per second and
 * narrows the outline by 12 per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionFianal : MonoBehaviour {

    bool Start;

    public void Reset()
    {
        Start = false;
        GetComponent<RectTransform>().localScale = new Vector2(5F, 5F);
        GetComponent<Text>().color = Color.white - new Color(0, 0, 0, 1f);
        GetComponent<Outline>().effectDistance = new Vector2(14, 14);
        Start = true;
    }

    void Update ()
    {
        if (!Start)
        { return; }
        GetComponent<RectTransform>().localScale = new Vector2(GetComponent<RectTransform>().localScale.x - 4 * Time.deltaTime, GetComponent<RectTransform>().localScale.y - 4 * Time.deltaTime);
        Text text = GetComponent<Text>();
        text.color = text.color + new Color(0, 0, 0, 1f) * Time.deltaTime;
        Outline outline = GetComponent<Outline>();
        outline.effectDistance = outline.effectDistance - new Vector2(12, 12) * Time.deltaTime;
        // After about one second the alpha reaches 1, when the scale is near 1 and the outline
        // near 2; the values are snapped exactly to those and the animation stops.
        if (GetComponent<Text>().color.a >= 1)
        {
            GetComponent<RectTransform>().localScale = new Vector2(1, 1);
            GetComponent<Text>().color = Color.white;
            GetComponent<Outline>().effectDistance = new Vector2(2, 2);
            Start = false;
        }
	}
}
