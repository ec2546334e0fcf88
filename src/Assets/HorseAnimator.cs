using UnityEngine;

// The adventure horse: walks facing left or right, or stands.
public class HorseAnimator : MonoBehaviour
{
    public void Horse_act(string act)
    {
        GetComponent<Animator>().SetBool("walk", act != "idle");
        if (act == "left" || act == "right")
        {
            Vector3 scale = transform.localScale;
            scale.x = act == "left" ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
            transform.localScale = scale;
        }
    }
}
