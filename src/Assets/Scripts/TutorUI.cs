/*
 * Tutorial page viewer. SetTutor builds page iD's text from the Tutorial table, carrying rich-text
 * tags through and wrapping lines. availableID tracks the highest page reached, so ResetTutor can
 * only page within 0..availableID, and SetButtons colours an arrow red when paging that way is
 * possible. Once Close sets ManualClose, SetTutor and everything routed through it do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorUI : MonoBehaviour
{
    public Text T;
    public int ID;
    /// <summary>
    /// Highest page id shown so far; SetAvailable only ever raises it.
    /// </summary>
    int availableID = 0;
    public Button leftB;
    public Button rightB;
    public bool ManualClose = false;
    public GameObject Warning;
    public void SetTutor(int iD)
    {
        if (ManualClose)
        {
            return;
        }

        // Wrap width in characters. Language 0 waits for a space once the limit is reached, while
        // other languages break immediately.
        int limitCount = 40;
        if(AF.LanguageSetting != 0)
        {
            limitCount = 20;
        }
        
        ID = iD;
        SetAvailable(iD);
        string result = AF.MC.GetString(216)+"\n";
        char[] s = AF.Sys.Tutorial()[iD][AF.LanguageSetting].ToCharArray();
        int count = 0;
        string color = null;
        string back = null;
        // Parser state: start while reading an opening tag, setup after its '=', end while
        // skipping a closing tag, and styled between tags. color holds the whole opening tag, and
        // back the matching closing tag.
        bool start = false;
        bool setup = false;
        bool end = false;
        bool styled = false;
        for(int i = 0; i < s.Length; i++)
        {
            // Trace for "<color=red>": the name goes to both strings, then '=' adds '>' to back,
            // giving "</color>". The value and final '>' go only to color. For "<b>", the '>' is
            // copied too, so back becomes "</b>".
            if (s[i] == '<' && s[i+1] != '/')
            {
                start = true;
                setup = false;
                color = null;
                color += s[i].ToString();
                back = null;
                back += s[i].ToString();
                back += "/";

            }
            else if (s[i] == '<' && s[i + 1] == '/')
            {
                // Closing tags from the source are dropped; when their '>' arrives, styled turns
                // off.
                end = true;
            }
            else if (end)
            {
                if (s[i] == '>')
                {
                    end = false;
                    styled = false;
                }
            }
            else if (start)
            {
                if (setup)
                {
                    color += s[i].ToString();

                    if(s[i] == '>')
                    {
                        start = false;
                        styled = true;
                    }
                }
                else if(s[i] == '=')
                {
                    color += s[i].ToString();
                    back += ">";
                    setup = true;
                }
                else
                {
                    color += s[i].ToString();
                    back += s[i].ToString();
                    if (s[i] == '>')
                    {
                        start = false;
                        styled = true;
                    }
                }
            }
            else if (s[i] != '@')
            {
                if (styled)
                {
                    // The final character gets two trailing spaces and is not counted.
                    if (i == s.Length - 1)
                    {
                        result += color + s[i].ToString() + back + "  ";
                    }
                    else
                    {
                        result += color + s[i].ToString() + back;
                        count++;
                        // If language 0 reaches the limit on a letter, count keeps rising and the
                        // break comes at the next space.
                        if (count >= limitCount)
                        {
                            if (AF.LanguageSetting == 0)
                            {
                                if (s[i] == ' ')
                                {
                                    result += "\n";
                                    count = 0;
                                }
                            }
                            else
                            {
                                result += "\n";
                                count = 0;
                            }

                        }
                    }
                }
                else
                {
                    
                    if (i == s.Length - 1)
                    {
                        result += s[i].ToString()+"  ";
                    }
                    else
                    {
                        result += s[i].ToString();
                        count++;
                        if (count >= limitCount)
                        {
                            if (AF.LanguageSetting == 0)
                            {
                                if (s[i] == ' ')
                                {
                                    result += "\n";
                                    count = 0;
                                }
                            }
                            else
                            {
                                result += "\n";
                                count = 0;
                            }

                        }
                    }
                }
            }
        }
        T.text = result;
        SetButtons();
        
    }
    public void SetAvailable(int id)
    {
        // Keeps the maximum; a lower id changes nothing.
        if(availableID >= id)
        {
            return;
        }

        availableID = id;
    }
    public void ResetTutor(int i)
    {
        // With ID 3 and availableID 3, a step of +1 reshows page 3, and a step of -5 clamps to
        // page 0.
        int page = ID + i;
        if (page < 0)
        {
            page = 0;
        }
        else if (page > availableID)
        {
            page = availableID;

        }
        SetTutor(page);
    }

    private void SetButtons()
    {
        if (availableID > ID)
        {
            rightB.image.color = Color.red;
        }
        else
        {
            rightB.image.color = Color.white;
        }
        if (ID > 0)
        {
            leftB.image.color = Color.red;
        }
        else
        {
            leftB.image.color = Color.white;
        }
    }

    public void ShowWarning()
    {
        Warning.SetActive(true);
        
    }
    public void CloseWarning()
    {
        Warning.SetActive(false);
    }

    public void Close()
    {
        // Later SetTutor calls are ignored, including paging through ResetTutor.
        ManualClose = true;
        AF.UI_s.tutorial(8);
        gameObject.SetActive(false);
    }
}
