using UnityEngine;

// One pulse (grows a fifth and back, in half a second) each time it is enabled; then it switches itself off.
public class Self_resize : MonoBehaviour
{
    private Vector3 scale;
    private float t = -1;

    void Update()
    {
        if (t < 0)
        {
            scale = transform.localScale;
            t = 0;
        }
        t += 2 * Time.deltaTime;
        transform.localScale = scale * (1 + 0.2f * Mathf.Sin(Mathf.Min(t, 1) * Mathf.PI));
        if (t >= 1)
        {
            transform.localScale = scale;
            t = -1;
            enabled = false;
        }
    }
}
