/*
 * Shakes the object left and right on its local x axis, two units each way, a given number of
 * times, then puts it back where it started.
 */
using System.Collections;
using UnityEngine;

// Shakes side to side: each shake takes `time` seconds; then comes back.
public class Self_shaking : MonoBehaviour
{
    private const float Range = 2;
    private Vector3 origin;
    private bool shaking;

    public void act(float time, int times)
    {
        // A new call stops any running shake and first resets the object to its rest point;
        // otherwise the new coroutine would take the displaced position as its origin and drift.
        StopAllCoroutines();
        if (shaking)
        {
            transform.localPosition = origin;
        }
        StartCoroutine(Shake(time, times));
    }

    IEnumerator Shake(float time, int times)
    {
        shaking = true;
        origin = transform.localPosition;
        for (int i = 0; i < times; i++)
        {
            transform.localPosition = origin + new Vector3(Range, 0, 0);
            // Each shake is two halves of time/2 seconds, one per side.
            yield return new WaitForSeconds(time / 2);
            transform.localPosition = origin - new Vector3(Range, 0, 0);
            yield return new WaitForSeconds(time / 2);
        }
        transform.localPosition = origin;
        shaking = false;
    }
}
