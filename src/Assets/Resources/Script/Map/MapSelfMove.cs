/*
 * Drifts this object between the four corners (±32, ±32). Start picks a first corner, Update moves
 * toward it each frame, and when the leg ends SetMapMove picks another corner. OldPosition and
 * NewPosition are shared by both methods, and only the sign of their difference on each axis is
 * used, as a fixed direction for the whole leg.
 */
using UnityEngine;

public class MapSelfMove : MonoBehaviour
{
    private bool MapMove = false;
    private Vector3 OldPosition;
    private Vector3 NewPosition;
    void Update()
    {
        if (MapMove)
        {
            // Each axis gets -1, 0 or 1 from the sign of NewPosition minus OldPosition, so every
            // moving axis runs at 8 units a second whatever the distance.
            int x = 0;
            int y = 0;
            if (NewPosition.x > OldPosition.x)
            {
                x = 1;
            }
            else if (NewPosition.x < OldPosition.x)
            {
                x = -1;
            }
            else
            {
                x = 0;
            }
            if (NewPosition.y > OldPosition.y)
            {
                y = 1;
            }
            else if (NewPosition.y < OldPosition.y)
            {
                y = -1;
            }
            else
            {
                y = 0;
            }

            transform.Translate(new Vector3(x, y, 0) * 8 * Time.deltaTime);

            // A leg ends only when x and y are both at or past ±32. For example, going from (32,
            // 32) to (-32, 32), y stays at 32 and the leg ends once x has fallen to -32 or below.
            if (transform.position.x <= -32 || transform.position.x >= 32)
            {
                if (transform.position.y <= -32 || transform.position.y >= 32)
                {
                    MapMove = false;
                    OldPosition = NewPosition;
                    SetMapMove();
                }
            }
        }
    }
    void Start()
    {
        SetMapMove();
    }
    public void SetMapMove()
    {
        OldPosition = transform.position;
        NewPosition = transform.position;
        // Redraws while the pick equals the current position exactly; Random.Range with ints
        // excludes 4, so the cases are 0 to 3.
        while (NewPosition == OldPosition)
        {
            switch (Random.Range(0, 4))
            {
                case 0:
                    NewPosition = new Vector3(32, 32, 0);
                    break;
                case 1:
                    NewPosition = new Vector3(-32, 32, 0);
                    break;
                case 2:
                    NewPosition = new Vector3(32, -32, 0);
                    break;
                case 3:
                    NewPosition = new Vector3(-32, -32, 0);
                    break;
            }
        }
        MapMove = true;
    }
}
