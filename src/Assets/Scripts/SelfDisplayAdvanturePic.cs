/*
 * Shows an adventure picture. If the user's Advanture entry at AdvCode * 4 exists, a random sprite
 * from BGs is chosen and Update pans it back and forth. Otherwise the Lock sprite is shown centred
 * and act is not set, so nothing moves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelfDisplayAdvanturePic : MonoBehaviour
{
	public Image MyImage;
	public List<Sprite> BGs;
    private bool act;
    private bool right;
    private float t;
    public int AdvCode;
    public Sprite Lock;
    private void OnEnable()
    {
        if(AF.User.user.Advanture[AdvCode * 4] != null)
        {
            MyImage.sprite = BGs[Random.Range(0, BGs.Count)];
            act = true;
            right = true;
            t = 0;
            return;
        }
        MyImage.sprite = Lock;
        MyImage.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
    }
    /// <summary>
    /// t ping-pongs between 0 and 1 and drives a Lerp from x 96 to x -94. It moves at 0.1 per
    /// second in the middle and 0.05 within 0.2 of either end, so the pan slows near the edges. One
    /// sweep takes 4 + 6 + 4 = 14 seconds.
    /// </summary>
    void Update()
	{
        if (act)
        {
            if (right)
            {
                if (t >= 0.8f || t <= 0.2f)
                {
                    t += 0.05f * Time.deltaTime;
                }
                else
                {
                    t += 0.1f * Time.deltaTime;
                }
                if (t >= 1)
                {
                    t = 1;
                    right = false;
                }
            }
            else
            {
                if (t <= 0.2f || t >= 0.8f)
                {
                    t -= 0.05f * Time.deltaTime;
                }
                else
                {
                    t -= 0.1f * Time.deltaTime;
                }
                if (t <= 0)
                {
                    t = 0;
                    right = true;
                }
            }
            MyImage.GetComponent<RectTransform>().localPosition = Vector3.Lerp(new Vector3(96, -8, 0), new Vector3(-94, -8, 0), t);
        }
    }
}
