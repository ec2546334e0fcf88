/*
 * Bounces its object by up to Height above the local position saved on the first frame after
 * enabling; OnDisable puts it back there.
 */
using UnityEngine;

// Bounces up and down, twice a second, while enabled.
public class Self_jumping : MonoBehaviour
{
    private const float Height = 3;
    private Vector3 origin;
    private float t = -1;

    void Update()
    {
        if (t < 0)
        {
            origin = transform.localPosition;
            t = 0;
        }
        t += Time.deltaTime;
        // The absolute sine gives two hops a second.
        transform.localPosition = origin + new Vector3(0, Height * Mathf.Abs(Mathf.Sin(t * 2 * Mathf.PI)), 0);
    }

    void OnDisable()
    {
        if (t >= 0)
        {
            transform.localPosition = origin;
        }
        t = -1;
    }
}
