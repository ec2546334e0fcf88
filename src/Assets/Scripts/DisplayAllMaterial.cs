/*
 * Lists every owned material, meaning IDs 1 to 300 with a count above zero, as MaterialPrefab
 * instances under this object. The list is rebuilt on enable, and the instances are destroyed on
 * Close or disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DisplayAllMaterial : MonoBehaviour
{
    List<GameObject> GOs;

    bool Scrollable = false;
    float DragFromY;
    float scroll;
    public GameObject Scrollbar;

    public int CurrentButtonID;

    public GameObject prefab;

    public ScrollRect scrollRect;

    void OnEnable()
    {
        Reset();
    }

    public void Reset()
    {
        // GOs is null on the first enable; the empty catch absorbs the resulting exception.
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
        int num = 0;
        GOs = new List<GameObject>();
        for (int i = 1; i < 301; i++)
        {
            if (AF.User.user.Material[i] > 0)
            {
                GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                go.transform.SetParent(this.gameObject.transform);
                GOs.Add(go);
                go.GetComponent<MaterialPrefab>().Reset(i);
                num += 1;
            }

        }
        // More than ten listed materials mark the list as scrollable; ten or fewer clear the flag.
        if (num > 10)
        {
            Scrollable = true;
        }
        else
        {
            Scrollable = false;
        }

    }
    public void Close()
    {
        foreach (GameObject go in GOs)
        {
            Destroy(go);
        }
        // Close destroys the instances, then hides the material panel.
        AF.UI_s.UI_material.SetActive(false);
    }
    void OnDisable()
    {

        foreach (GameObject go in GOs)
        {
            Destroy(go);
        }
    }
}
