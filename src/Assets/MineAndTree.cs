/*
 * Each act call advances the sprite one frame, so the first call shows Sprites[1].
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MineAndTree : MonoBehaviour
{
    public List<Sprite> Sprites;
    private int i = 0;
    public void act()
    {
        i++;
        GetComponent<SpriteRenderer>().sprite = Sprites[i];
    }
}
