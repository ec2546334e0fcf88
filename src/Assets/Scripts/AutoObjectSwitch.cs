/*
 * On each enable, reads the PlayerPrefs int "language0" and activates cn when it is 1, otherwise
 * uni. ChangeObject first deactivates both objects, so no more than one of them is left active.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoObjectSwitch : MonoBehaviour
{
    public GameObject uni, cn;

    private void OnEnable()
    {
        if (!PlayerPrefs.HasKey("language0"))
        {
            ChangeObject(uni);
            return;
        }
        if (PlayerPrefs.GetInt("language0") == 1)
        {
            ChangeObject(cn);
            return;
        }
        if (uni != null)
        {
            ChangeObject(uni);
            return;
        }
        ChangeObject(null);
    }

    private void ChangeObject(GameObject g)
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
