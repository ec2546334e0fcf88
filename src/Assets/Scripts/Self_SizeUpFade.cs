using UnityEngine;

// Grows to twice its size while its sprite fades out, in one second; then hides.
public class Self_SizeUpFade : MonoBehaviour
{
    private Vector3 scale;
    private float t;
    private bool acting;

    public void act()
    {
        scale = transform.localScale;
        t = 0;
        acting = true;
    }

    void Update()
    {
        // Does nothing until act() is called, and again after the object hides, since hiding
        // clears acting.
        if (!acting) return;
        t += Time.deltaTime;
        // Scale is taken from the size captured in act(), so t = 0.5 gives 1.5x. Calling act()
        // mid-fade starts again from the already enlarged size.
        transform.localScale = scale * (1 + t);
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, Mathf.Clamp01(1 - t));
        // The last frame can overshoot slightly, e.g. t = 1.02 shows 2.02x, before the object is
        // hidden.
        if (t >= 1)
        {
            acting = false;
            gameObject.SetActive(false);
        }
    }
}
