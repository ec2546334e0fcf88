/*
 * Fits the orthographic camera and the listed UI panels to a 480 by 320 design. The relatively
 * shorter side stays fixed and the other grows with the screen ratio, and orthographicSize is half
 * the visible height.
 */
using System.Collections.Generic;
using UnityEngine;
public class CameraSizeAuto : MonoBehaviour
{
    public List<GameObject> UIs;
    public void reset()
    {
        float size;
        var camera = this.gameObject.GetComponent<Camera>();
        float n = (float)Screen.width / (float)Screen.height;
        if (n == 1.5f)
        {
            size = 160;
            Vector2 uiSize = new Vector2(480, 320);
            foreach (GameObject u in UIs)
            {
                u.GetComponent<RectTransform>().sizeDelta = uiSize;
            }
        }
        //1920 1200
        else if (n < 1.5f)
        {
            // Screens narrower than 3:2 keep width 480; at 1024x768, m is about 2.13, giving
            // height 360 and size 180.
            float m = Screen.width / 480f;
            size = Screen.height / m / 2f;
            Vector2 uiSize = new Vector2(480, Screen.height / m);
            foreach (GameObject u in UIs)
            {
                u.GetComponent<RectTransform>().sizeDelta = uiSize;
            }
        }
        else
        {

            // Wider screens keep height 320; 1920x1080 gives a width of about 569.
            float m = Screen.height / 320f;
            size = 160;
            Vector2 uiSize = new Vector2(Screen.width / m, 320);
            foreach (GameObject u in UIs)
            {
                u.GetComponent<RectTransform>().sizeDelta = uiSize;
            }

        }

        camera.orthographicSize = size;
    }



    // Use this for initialization
    void OnEnable()
    {
      

        reset();
    }

}
