/*
 * Hides its object on enable unless the "language0" preference is 1; a missing key reads as 0.
 */
using UnityEngine;

public class GameObjectSwitch : MonoBehaviour {
    

    void OnEnable()
    {
        if(PlayerPrefs.GetInt("language0") != 1)
        {
            gameObject.SetActive(false);
        }
    }
}
