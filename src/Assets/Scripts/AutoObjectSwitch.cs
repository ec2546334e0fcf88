using UnityEngine;
using UnityEngine.UI;

public class AutoObjectSwitch : MonoBehaviour
{
    public GameObject uni, cn;

    private void OnEnable()
    {
        if (!PlayerPrefs.HasKey("language0"))
        {
            ChangeSprite(uni);
            return;
        }
        if (PlayerPrefs.GetInt("language0") == 1)
        {
            ChangeSprite(cn);
            return;
        }
        if (uni != null)
        {
            ChangeSprite(uni);
            return;
        }
        ChangeSprite(null);
    }

    private void ChangeSprite(GameObject g)
    {
        uni.SetActive(false);
        cn.SetActive(false);
        if (g == null)
        {
            return;
        }
        g.SetActive(true);
    }
}
