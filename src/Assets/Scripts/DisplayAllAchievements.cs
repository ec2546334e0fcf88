/*
 * Fills its own transform with one AchievementPrefab per achievement row whenever the object is
 * enabled, and destroys those instances on Close or disable. Reset clears earlier instances first,
 * then shows the scrollbar after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisplayAllAchievements : MonoBehaviour
{
    List<GameObject> GOs;

    float DragFromY;
    float scroll;
    public GameObject Scrollbar;

    public GameObject prefab;

    public GameObject Parent;

    private void OnEnable()
    {
        Reset();
    }

    public void Reset()
    {
        // On the first enable GOs is still null, so the foreach throws and the empty catch skips
        // it.
        try
        {
            foreach (GameObject go in GOs)
            {
                Destroy(go);
            }
        }
        catch
        {

        }
        GOs = new List<GameObject>();
        for (int i = 0; i < AF.Sys.Achevement().Length; i++)
        {
            GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
            go.transform.SetParent(this.gameObject.transform);
            GOs.Add(go);
            go.GetComponent<AchievementPrefab>().Reset(i);
        }
        StartCoroutine(ScrollBarSet());
    }

    IEnumerator ScrollBarSet()
    {
        // Waits 0.1 s before showing the scrollbar and setting its handle size to 0.
        yield return new WaitForSeconds(0.1f);
        Scrollbar.SetActive(true);
        (Scrollbar.GetComponent<UnityEngine.UI.Scrollbar>()).size = 0f;
    }

    public void Close()
    {
        foreach (GameObject go in GOs)
        {
            Destroy(go);
        }
        Parent.SetActive(false);
    }
    void OnDisable()
    {

        foreach (GameObject go in GOs)
        {
            Destroy(go);
        }
    }
}
