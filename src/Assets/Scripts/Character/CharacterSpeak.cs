/*
 * Shows a speech bubble above the character and types a line into it one character at a time,
 * playing a sound per character and wrapping long lines. Speak creates the bubble from
 * AF.UI_s.line_prefab and starts speakSteps; EndSpeak cuts the typing short and writes the whole
 * line at once; DestroySpeek removes the bubble. Both writers treat '@' as a pause mark that is
 * never shown, and append each visible character inside its own copy of the rich-text tag open
 * around it. speakover becomes true once the line is complete.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text.RegularExpressions;
using System.Linq;

public class CharacterSpeak : MonoBehaviour
{

    /// <summary>
    /// The bubble currently shown, or null; Update moves it to 30 units above the character plus
    /// PositionAdjust every frame.
    /// </summary>
    public GameObject g;
    private string Line;
    private float speed;
    private bool selfDestroy;
    /// <summary>
    /// False while a line is being typed, and true once either writer has finished it.
    /// </summary>
    public bool speakover;
    private char[] symbles = { '@' };
    /// <summary>
    /// Characters appended since the last line break; TextAdd uses this count to wrap.
    /// </summary>
    private int count;
    public Text t;
    public Vector3 PositionAdjust;

    private void Update()
    {
        if (g != null)
            g.transform.position = transform.position + new Vector3(0, 30, 0) + PositionAdjust;
    }
    /// <summary>
    /// Replaces any bubble already shown and restarts typing from empty text, so a new line never
    /// mixes with an unfinished one.
    /// </summary>
    public void Speak(string line, float Speed = 0.5f, bool SelfDestroy = true)
    {
        if (g != null)
            Destroy(g);
        StopAllCoroutines();
        
        count = 0;

        speakover = false;
        g = Instantiate(AF.UI_s.line_prefab, transform.position + new Vector3(0, 30, 0) + PositionAdjust, Quaternion.identity);
        g.transform.SetParent(AF.UI_s.transform);
        AF.UI_s.lines.Add(g);
        Line = line;
        speed = Speed;
        selfDestroy = SelfDestroy;
        // The End marker stays hidden until the line is fully typed.
        g.transform.Find("End").gameObject.SetActive(false);
        base.StartCoroutine(speakSteps(SelfDestroy));
    }
    /// <summary>
    /// Walks Line one character at a time. An opening tag such as &lt;color=red&gt; is captured
    /// whole in rich0, while rich1 builds the matching closing tag from the tag name. For
    /// &lt;color=red&gt;Hi&lt;/color&gt;, H is appended as &lt;color=red&gt;H&lt;/color&gt;, and i
    /// the same way. A closing tag is skipped up to its '&gt;' and ends the wrapping. Tag
    /// characters are never shown and take no time.
    /// </summary>
    IEnumerator speakSteps(bool selfdestroy)
    {
        t = g.GetComponent<LineLocator>().Text.GetComponent<Text>();
        t.text = null;
        char[] c = Line.ToCharArray();
        string rich0 = null;
        string rich1 = null;
        bool WriteRich = false;
        bool WriteRichMiddle = false;
        bool coverRich = false;
        bool displayrich = false;
        for (int i = 0; i < c.Length; i++)
        {
            if (c[i] == '<' && c[i + 1] != '/')
            {
                WriteRich = true;
                WriteRichMiddle = false;
                rich0 = null;
                rich0 += c[i].ToString();
                rich1 = null;
                rich1 += c[i].ToString();
                rich1 += "/";
                continue;
            }
            else if (c[i] == '<' && c[i + 1] == '/')
            {
                coverRich = true;
                continue;
            }
            else if (coverRich)
            {
                if (c[i] == '>')
                {
                    coverRich = false;
                    displayrich = false;
                }
                continue;
            }
            else if (WriteRich)
            {
                if (WriteRichMiddle)
                {
                    rich0 += c[i].ToString();
                    if (c[i] == '>')
                    {
                        WriteRich = false;
                        displayrich = true;
                    }
                    continue;
                }
                // At '=' the closing tag is finished with '>', and only rich0 keeps collecting the
                // value up to '>'; a tag without '=', such as <b>, gives </b>.
                if (c[i] == '=')
                {
                    rich0 += c[i].ToString();
                    rich1 += ">";
                    WriteRichMiddle = true;
                    continue;
                }

                rich0 += c[i].ToString();
                rich1 += c[i].ToString();
                if (c[i] == '>')
                {
                    WriteRich = false;
                    displayrich = true;
                }
                continue;
            }

            if (c[i] != '@')
            {
                if (displayrich)
                {
                    // The last character goes through TextAddNormal, which neither counts it nor
                    // wraps after it.
                    if (i == Line.Length - 1)
                    {
                        TextAddNormal(rich0 + c[i].ToString() + rich1);
                    }
                    else
                    {
                        TextAdd(rich0 + c[i].ToString() + rich1);
                    }
                }
                else
                {
                    if (i == Line.Length - 1)
                    {
                        TextAddNormal(c[i].ToString());
                    }
                    else
                    {
                        TextAdd(c[i].ToString());
                    }
                }
            }


            // An '@' adds a pause of speed on top of the normal per-character delay, except when
            // it is the last character.
            if (symbles.Contains(c[i]) && c.Length - 1 != i)
            {
                yield return new WaitForSeconds(speed);
            }
            // The per-character delay is speed / 20 for LanguageSetting 0 and speed / 10
            // otherwise; at the default speed 0.5 that is 0.025 s or 0.05 s.
            if (c.Length - 1 != i)
            {
                if (AF.LanguageSetting == 0)
                {
                    yield return new WaitForSeconds(speed / 20);
                }
                else
                {
                    yield return new WaitForSeconds(speed / 10);
                }
            }
        }
        // A self-destroying bubble stays for four times speed (2 s at 0.5) after the last
        // character; otherwise it stays and shows the End marker with Self_jumping enabled.
        if (selfDestroy)
        {
            yield return new WaitForSeconds(speed * 4);
            Destroy(g);
        }
        else
        {
            t.text += " ";
            g.transform.Find("End").gameObject.SetActive(true);
            g.transform.Find("End").GetComponent<Self_jumping>().enabled = true;
        }

        speakover = true;
    }

    /// <summary>
    /// Stops typing and rebuilds the whole line at once: the text is split on '@', and each part
    /// goes through the same tag handling as speakSteps, without waits. Tag state resets for every
    /// part, so a tag opened before an '@' does not wrap the characters after it. t is read before
    /// it is reassigned, so speakSteps must already have run for this bubble.
    /// </summary>
    public void EndSpeak()
    {
        StopAllCoroutines();
        AF.MC.PlayAudio(t.GetComponent<AudioSource>());
        t = g.GetComponent<LineLocator>().Text.GetComponent<Text>();
        t.text = null;
        count = 0;
        string[] LineLine = Regex.Split(Line, "@");
        for (int j = 0; j < LineLine.Length; j++)
        {
            char[] c = LineLine[j].ToCharArray();
            string rich0 = null;
            string rich1 = null;
            bool WriteRich = false;
            bool WriteRichMiddle = false;
            bool coverRich = false;
            bool displayrich = false;
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i] == '<' && c[i + 1] != '/')
                {
                    WriteRich = true;
                    WriteRichMiddle = false;
                    rich0 = null;
                    rich0 += c[i].ToString();
                    rich1 = null;
                    rich1 += c[i].ToString();
                    rich1 += "/";
                    continue;
                }
                else if (c[i] == '<' && c[i + 1] == '/')
                {
                    coverRich = true;
                    continue;
                }
                else if (coverRich)
                {
                    if (c[i] == '>')
                    {
                        coverRich = false;
                        displayrich = false;
                    }
                    continue;
                }
                else if (WriteRich)
                {
                    if (WriteRichMiddle)
                    {
                        rich0 += c[i].ToString();
                        if (c[i] == '>')
                        {
                            WriteRich = false;
                            displayrich = true;
                        }
                        continue;
                    }
                    if (c[i] == '=')
                    {
                        rich0 += c[i].ToString();
                        rich1 += ">";
                        WriteRichMiddle = true;
                        continue;
                    }

                    rich0 += c[i].ToString();
                    rich1 += c[i].ToString();
                    if (c[i] == '>')
                    {
                        WriteRich = false;
                        displayrich = true;
                    }
                    continue;
                }
                if (c[i] != '@')
                {
                    if (displayrich)
                    {
                        // Only the final character of the final part skips counting and wrapping.
                        if (i == c.Length - 1 && j == LineLine.Length - 1)
                        {
                            TextAddNormal(rich0 + c[i].ToString() + rich1);
                        }
                        else
                        {
                            TextAdd(rich0 + c[i].ToString() + rich1);
                        }

                    }
                    else
                    {
                        if (i == c.Length - 1 && j == LineLine.Length - 1)
                        {
                            TextAddNormal(c[i].ToString());
                        }
                        else
                        {
                            TextAdd(c[i].ToString());
                        }
                    }
                }
            }
        }
        // The bubble takes the text's width and a height of 20, then a counted space is appended,
        // which in LanguageSetting 0 can trigger the wrap.
        g.GetComponent<RectTransform>().sizeDelta = new Vector2(t.gameObject.GetComponent<RectTransform>().sizeDelta.x, 20);
        TextAdd(" ");
        g.transform.Find("End").gameObject.SetActive(true);
        speakover = true;
    }
    /// <summary>
    /// Stops typing and removes the bubble; speakover keeps its current value.
    /// </summary>
    public void DestroySpeek()
    {
        StopAllCoroutines();
        Destroy(g);
    }

    /// <summary>
    /// Appends one piece of text, counts it and plays the typing sound. After 20 appends,
    /// LanguageSetting 0 breaks the line only when a space is appended, so count can grow past 20
    /// until then; other languages break right after the 20th append. Exceptions are swallowed, so
    /// a failed append does not stop the caller's loop.
    /// </summary>
    private void TextAdd(string s)
    {
        try
        {
            t.text += s;
            count++;
            AF.MC.PlayAudio(t.GetComponent<AudioSource>());
            if (count >= 20)
            {
                if (AF.LanguageSetting == 0)
                {
                    if (s == " ")
                    {
                        t.text += "\n";
                        count = 0;
                    }
                }
                else
                {
                    t.text += "\n";
                    count = 0;
                }
            }

        }
        catch
        {

        }
    }
    /// <summary>
    /// Appends without counting or wrapping, so no break follows the final character.
    /// </summary>
    private void TextAddNormal(string s)
    {
        try
        {
            t.text += s;
            AF.MC.PlayAudio(t.GetComponent<AudioSource>());

        }
        catch
        {

        }
    }
}
