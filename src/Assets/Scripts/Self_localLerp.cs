using UnityEngine;

// Moves from one local point to another (speed 1 = in one second), then stops.
public class Self_localLerp : Self_moveLerp
{
    /// <summary>
    /// Same motion as the base class but in parent space, so from and to are positions relative to
    /// the parent.
    /// </summary>
    protected override void Place(Vector3 p)
    {
        transform.localPosition = p;
    }
}
