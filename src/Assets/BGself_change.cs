/*
 * Cycles the Image through Sprites at 0.5 seconds per frame and starts over after the last frame,
 * until Close stops it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BGself_change : MonoBehaviour
{
    public List<Sprite> Sprites;

    void Start()
    {
        StartCoroutine(SpritesSwap());
    }

    IEnumerator SpritesSwap()
    {
        for (int i = 0; i < Sprites.Count; i++)
        {
            GetComponent<Image>().sprite = Sprites[i];
            yield return new WaitForSeconds(0.5f);
        }

        // A new coroutine restarts the cycle, so the loop runs with no end.
        StartCoroutine(SpritesSwap());
    }

    public void Close()
    {
        StopAllCoroutines();
    }
}
