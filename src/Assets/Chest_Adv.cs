/*
 * Plays a chest-opening animation: act shows frame 0, then plays audio and steps through frames 1,
 * 2 and 3 half a second apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Chest_Adv : MonoBehaviour
{
    public List<Sprite> Sprites;

    public void act()
    {
        // Sprites must hold at least four frames.
        GetComponent<SpriteRenderer>().sprite = Sprites[0];
        StartCoroutine(Open());
    }

    IEnumerator Open()
    {
        AF.MC.PlayAudioAdvanture(GetComponent<AudioSource>());
        GetComponent<SpriteRenderer>().sprite = Sprites[1];
        yield return new WaitForSeconds(0.5f);
        GetComponent<SpriteRenderer>().sprite = Sprites[2];
        yield return new WaitForSeconds(0.5f);
        GetComponent<SpriteRenderer>().sprite = Sprites[3];
    }
}
