/*
 * Shows a typewriter speech bubble above its object. Speaking spawns the Lines prefab 30 units
 * above, parents it to the given object and starts speakSteps, which reveals the line one
 * character at a time, while Update keeps the bubble following each frame. EndSpeak cuts the
 * reveal short and shows the whole line, DestroySpeek removes the bubble, and speakover tells
 * callers when the text is complete.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class Speak : MonoBehaviour
{
    /// <summary>
    /// The current bubble. Update, EndSpeak, DestroySpeek and PlayAudio all act on it, so Speaking
    /// must be called before the last three.
    /// </summary>
    GameObject g;
    private string Line;
    private float speed;
    private bool selfDestroy;
    public bool speakover;
    public GameObject Lines;
    /// <summary>
    /// Characters that are not shown; each one adds a pause of speed seconds.
    /// </summary>
    private char[] symbles = { '@' };
    void Update()
    {
        if (g != null)
            g.transform.position = transform.position + new Vector3(0f, 30, 0f);
    }
    public void Speaking(string line, float Speed, bool SelfDestroy, GameObject Parent)
    {
        speakover = false;
        g = Instantiate(Lines, transform.position + new Vector3(0f, 30, 0f), Quaternion.identity);
        g.GetComponent<LineLocator>().Text.GetComponent<Text>().GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("sfx");
        g.transform.SetParent(Parent.transform);
        Line = line;
        speed = Speed;
        selfDestroy = SelfDestroy;
        // The End marker stays hidden until the whole line is shown.
        g.transform.Find("End").gameObject.SetActive(false);
        StartCoroutine(speakSteps(SelfDestroy));
    }
    /// <summary>
    /// Rich text tags are never typed out. An opening tag is stored as rich0 and its closing form
    /// as rich1, and every visible character after it is added as rich0 + char + rich1, so the
    /// partial text is always valid markup. For &lt;color=red&gt;Hi&lt;/color&gt;, rich0 becomes
    /// &lt;color=red&gt; and rich1 becomes &lt;/color&gt;, so H is added as
    /// &lt;color=red&gt;H&lt;/color&gt;. A tag starting with &lt;/ is skipped up to &gt; and ends
    /// the wrapping.
    /// </summary>
    private IEnumerator speakSteps(bool selfdestroy)
    {
        Text t = g.GetComponent<LineLocator>().Text.GetComponent<Text>();
        t.text = null;

        char[] c = Line.ToCharArray();

        string rich0, rich1;
        rich0 = null;
        rich1 = null;

        bool WriteRich, WriteRichMiddle, coverRich, displayrich;
        WriteRich = false;
        WriteRichMiddle = false;
        coverRich = false;
        displayrich = false;
        for (int n = 0; n < c.Length; n++)
        {
            if (c[n] == '<' && c[n + 1] != '/')
            {
                WriteRich = true;
                WriteRichMiddle = false;
                rich0 = null;
                rich0 += c[n];
                rich1 = null;
                rich1 += c[n];
                rich1 += "/";
            }
            else if (c[n] == '<' && c[n + 1] == '/')
            {
                coverRich = true;
            }
            else if (coverRich)
            {
                if (c[n] == '>')
                {
                    coverRich = false;
                    displayrich = false;
                }
            }
            else if (WriteRich)
            {
                if (WriteRichMiddle)
                {

                    rich0 += c[n];
                    if (c[n] == '>')
                    {
                        WriteRich = false;
                        displayrich = true;
                    }
                }
                else
                {
                    // After '=', the value belongs only to the opening tag, and rich1 is closed
                    // with '>'. For a tag without '=', such as <b>, both strings get every
                    // character, giving <b> and </b>.
                    if (c[n] == '=')
                    {
                        rich0 += c[n];
                        rich1 += ">";
                        WriteRichMiddle = true;
                    }
                    else
                    {
                        rich0 += c[n];
                        rich1 += c[n];
                        if (c[n] == '>')
                        {
                            WriteRich = false;
                            displayrich = true;
                        }
                    }
                }

            }
            else
            {
                // Only plain characters cost time: each waits speed/30 seconds, and '@' waits
                // speed more, except after the last character. Tag characters add no delay, so
                // with speed 1 a ten-character line takes about 0.3 seconds.
                if (c[n] != '@')
                {
                    if (displayrich)
                    {
                        t.text += rich0 + c[n] + rich1;
                        PlayAudio();
                    }
                    else
                    {
                        t.text += c[n];
                        PlayAudio();
                    }
                }
                //延遲時間的計算條件可以自己設定
                if (symbles.Contains(c[n]) && c.Length - 1 != n)
                {
                    yield return new WaitForSeconds(speed);
                }
                if (c.Length - 1 != n)
                {
                    yield return new WaitForSeconds(speed / 30f);
                }
            }
        }

        // A self-destroying bubble stays for speed*4 seconds after the last character; otherwise
        // the End marker is shown and the bubble stays until it is removed.
        if (selfDestroy)
        {
            yield return new WaitForSeconds(speed * 4);
            Destroy(g);
        }
        else
        {
            t.text += " ";
            g.transform.Find("End").gameObject.SetActive(true);
        }
        speakover = true;
        yield break;
    }
    /// <summary>
    /// Stops the reveal and writes the line with every '@' removed. Tags are kept as written, so
    /// the Text renders them directly. The bubble height is set to 20, keeping the text's width.
    /// </summary>
    public void EndSpeak()
    {
        StopAllCoroutines();
        PlayAudio();
        Text t = g.GetComponent<LineLocator>().Text.GetComponent<Text>();
        t.text = null;
        string[] Lines = Regex.Split(Line, "@");
        for (int n = 0; n < Lines.Length; n++)
        {
            t.text += Lines[n];
        }
        g.GetComponent<RectTransform>().sizeDelta = new Vector2(t.gameObject.GetComponent<RectTransform>().sizeDelta.x, 20f);
        t.text += " ";
        g.transform.Find("End").gameObject.SetActive(true);
        speakover = true;
    }
    public void DestroySpeek()
    {
        StopAllCoroutines();
        Destroy(g);
    }
    public void PlayAudio()
    {
        g.GetComponent<LineLocator>().Text.GetComponent<Text>().GetComponent<AudioSource>().Play();
    }
}
