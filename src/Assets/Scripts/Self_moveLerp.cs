/*
 * Moves the object in a straight line: act sets both ends and the speed, places it at the start
 * and arms the move, then each Update advances t until it reaches 1.
 */
using UnityEngine;

// Moves from one point to another (speed 1 = in one second), then stops.
public class Self_moveLerp : MonoBehaviour
{
    private Vector3 from, to;
    private float speed, t;
    private bool moving;

    public void act(Vector3 from, Vector3 to, float speed)
    {
        this.from = from;
        this.to = to;
        this.speed = speed;
        t = 0;
        moving = true;
        Place(from);
    }

    void Update()
    {
        if (!moving) return;
        // t grows by speed per second, so speed 2 finishes in half a second.
        t += speed * Time.deltaTime;
        Place(Vector3.Lerp(from, to, t));
        if (t >= 1)
        {
            moving = false;
        }
    }

    /// <summary>
    /// Virtual so a subclass can write localPosition instead.
    /// </summary>
    protected virtual void Place(Vector3 p)
    {
        transform.position = p;
    }
}
