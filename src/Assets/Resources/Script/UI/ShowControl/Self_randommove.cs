/*
 * Update runs one of two motions: a straight walk to a target, or an orbit around the position
 * held at Start. Move and MoveCircle clear both through FalseAllMoves, so only one runs at a time.
 */
using UnityEngine;

// Walks to a point (speed 1 = in one second), or circles the point where it started.
public class Self_randommove : MonoBehaviour
{
    public float speed = 1;
    public float degreesPerSecond = 60;
    private bool moving, circling;
    private Vector3 from, to, center;
    private float t;

    void Start()
    {
        center = transform.position;
    }

    void Update()
    {
        if (moving)
        {
            t += speed * Time.deltaTime;
            // Lerp clamps t at 1, so the last frame lands exactly on the target; at speed 2, t
            // reaches 1 after half a second.
            transform.position = Vector3.Lerp(from, to, t);
            if (t >= 1)
            {
                moving = false;
            }
        }
        if (circling)
        {
            float a = degreesPerSecond * Time.deltaTime * Mathf.Deg2Rad;
            Vector3 r = transform.position - center;
            // Turns the offset about the z axis by a radians, keeping its length and z.
            transform.position = center + new Vector3(r.x * Mathf.Cos(a) - r.y * Mathf.Sin(a), r.x * Mathf.Sin(a) + r.y * Mathf.Cos(a), r.z);
        }
    }

    public void Move(Vector3 target)
    {
        FalseAllMoves();
        from = transform.position;
        to = target;
        t = 0;
        moving = true;
    }

    public void MoveCircle()
    {
        FalseAllMoves();
        circling = true;
    }

    public void FalseAllMoves()
    {
        moving = false;
        circling = false;
    }
}
