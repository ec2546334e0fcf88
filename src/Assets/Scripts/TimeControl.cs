/*
 * Speed selector: sets Time.timeScale to the chosen index plus one, outlines the matching sprite,
 * and hides itself five seconds after opening or after the last change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeControl : MonoBehaviour
{
    public List<GameObject> sprites;
    private void OnEnable()
    {
        Reset();
        StopAllCoroutines();
        StartCoroutine(timertoClose());
    }
    public void Reset()
    {
        // A timeScale of 2 outlines sprites[1]. A fractional scale truncates, and a scale of 0
        // gives -1, which outlines nothing.
        int selected = (int)Time.timeScale - 1;
        for (int i = 0; i < sprites.Count; i++)
        {
            if(i == selected)
            {
                sprites[i].GetComponent<SpriteOutline>().enabled = true;

            }
            else
            {
                sprites[i].GetComponent<SpriteOutline>().enabled = false;

            }
        }
        
    }
    public void SetSpeed(int i)
    {
        Time.timeScale = i+1;
        AF.MC.currentspeed = i + 1;
        Reset();
        // Restarting the coroutine makes the close delay count from this click.
        StopAllCoroutines();
        StartCoroutine(timertoClose());
    }
    IEnumerator timertoClose()
    {
        // WaitForSeconds runs on scaled time, so at speed 3 the panel closes after about 1.7 real
        // seconds.
        yield return new WaitForSeconds(5f);
        gameObject.SetActive(false);
    }
}
