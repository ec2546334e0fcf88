/*
 * Floats a Text object upward at 15 units a second. After five seconds it lowers the alpha by 0.2
 * a second, so text that starts fully opaque is clear five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Self_moveup : MonoBehaviour
{
    private bool fade = false;
    void Start()
    {
        StartCoroutine(timer());
    }

    void Update()
    {
        gameObject.transform.position += new Vector3(0f, 15f, 0f) * Time.deltaTime;

        if (fade)
        {
            var text = gameObject.GetComponent<Text>();
            text.color -= new Color(0f, 0f, 0f, 0.2f * Time.deltaTime);
        }
    }
    IEnumerator timer()
    {
        yield return new WaitForSeconds(5f);
        fade = true;
    }
}
