using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

// The loading screen: shown a frame, then the named scene is loaded.
public class Loading : MonoBehaviour
{
    public void Onload(string scene)
    {
        StartCoroutine(Load(scene));
    }

    IEnumerator Load(string scene)
    {
        yield return null;//one frame of the loading screen
        SceneManager.LoadScene(scene);
    }
}
