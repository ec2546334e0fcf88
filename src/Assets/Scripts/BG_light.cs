/*
 * Makes a sprite pulse. Its scale swings between 90% and 100% of the starting scale, each swing
 * lasting a quarter second because a grows by four per second. Meanwhile its alpha drifts toward a
 * new random target within 0.1 of the starting alpha. Each finished swing or drift picks its next
 * target through ResetSize or ResetColor.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BG_light : MonoBehaviour
{
    Vector3 OriginalScale;
    float a;
    Vector3 OldScale;
    Vector3 NewScale;
    bool act;
    bool colorAct;

    float OriginA;
    float newa;
    SpriteRenderer SR;

    bool Upsize = false;

    void Start()
    {

        OriginalScale = transform.localScale;
        SR = GetComponent<SpriteRenderer>();
        OriginA = SR.color.a;
        newa = OriginA;
        a = 0;
        act = false;
        colorAct = false;
        NewScale = OriginalScale;
        Upsize = false;
        ResetSize();
        ResetColor();
    }


  
    void ResetSize()
    {
        // Each swing starts where the last one ended and the targets alternate, so the first swing
        // shrinks to 0.9 and the next grows back to 1.
        OldScale = NewScale;
        if (!Upsize)
        {
            NewScale = OriginalScale * 0.9f;
            Upsize = true;
        }
        else
        {
            NewScale = OriginalScale * 1f;
            Upsize = false;
        }
        act = true;
    }

    void ResetColor()
    {
        newa = OriginA + UnityEngine.Random.Range(-0.1f, 0.1f);
        colorAct = true;
    }

    void Update()
    {

        if (act)
        {
            a += 4 * Time.deltaTime;
            transform.localScale = Vector3.Lerp(OldScale, NewScale, a);

            if (a >= 1)
            {
                act = false;
                a = 0;
                ResetSize();
            }
        }



        if (colorAct)
        {

            if (newa > SR.color.a)
            {
                // Alpha changes by only 0.01 per second, so reaching a target 0.08 away takes
                // about eight seconds.
                SR.color += new Color(0, 0, 0, 0.01f * Time.deltaTime);
                if (SR.color.a >= newa)
                {
                    colorAct = false;
                    ResetColor();
                }
            }
            else
            {
                SR.color -= new Color(0, 0, 0, 0.01f * Time.deltaTime);
                if (SR.color.a <= newa)
                {
                    colorAct = false;
                    ResetColor();
                }
            }
        }
    }

}
