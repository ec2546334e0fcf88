/*
 * On each enable, sets this GameObject's Text to cn when PlayerPrefs "language0" is 1, otherwise
 * to uni. The Text component is looked up on first use and cached in t.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoTextSwitch : MonoBehaviour
{
    private Text t;
    public string uni, cn;

    void OnEnable()
    {
        if (!PlayerPrefs.HasKey("language0"))
        {
            changeText(uni);
            return;
        }
        if (PlayerPrefs.GetInt("language0") == 1)
        {
            changeText(cn);
            return;
        }
        if (uni != null)
        {
            changeText(uni);
            return;
        }
        changeText(null);
    }

     private void changeText(string s)
    {
        if (t == null)
        {
            t = GetComponent<Text>();
        }
        t.text = s;
    }
}
