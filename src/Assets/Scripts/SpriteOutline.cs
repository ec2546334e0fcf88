using UnityEngine;

// The outline around a sprite: shown while enabled, in this color.
public class SpriteOutline : MonoBehaviour
{
    public Color color = Color.white;
}
