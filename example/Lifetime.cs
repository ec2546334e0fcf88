using System.Collections;
using UnityEngine;

// A short-lived effect (particles, a sound, a "+1" popup) removes itself after a while, as the
// game's effect prefabs do in their own animation.
public class Lifetime : MonoBehaviour
{
    public float seconds = 3;

    void Start()
    {
        StartCoroutine(Die());
    }

    IEnumerator Die()
    {
        yield return new WaitForSeconds(seconds);
        Destroy(gameObject);
    }
}
