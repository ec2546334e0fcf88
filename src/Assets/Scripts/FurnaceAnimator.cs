/*
 * Plays the looping furnace animation for the staff of the sibling CraftControl. For each material
 * listed for GearID, the staff fetches the material, puts it in the fire and brings out the item,
 * with particles, sounds and Self_resize pulses on two props. reset starts the loop; close hides
 * the particles, stops the loop and returns the staff to idle, ignoring any failure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class FurnaceAnimator : MonoBehaviour
{
    public GameObject LeftObject;
    public GameObject RightObject;

    public GameObject Partical;
    public AudioSource ASgrab;
    public AudioSource ASheavy;
    public AudioSource ASfire;

    public void reset()
    {
        StartCoroutine(work());
    }
    public void close()
    {
        Partical.SetActive(false);
        StopAllCoroutines();
        try
        {
            this.GetComponent<CraftControl>().staff.GetComponent<CharacterAnimator>().Animate_start(1, "idle");
        }
        catch
        {

        }
    }
    IEnumerator work()
    {
        Partical.SetActive(true);
        CharacterAnimator CA = this.GetComponent<CraftControl>().staff.GetComponent<CharacterAnimator>();
        int gearID = this.GetComponent<CraftControl>().GearID;

        for (int i = 0; i < 3; i++)
        {
            // Gear-table columns 17, 19 and 21 hold material IDs; a null column is skipped, and
            // each present one adds 10 s to the loop.
            if (AF.Sys.Gear()[gearID][17 + 2 * i] != null)
            {
                CA.Animate_start(1, "back");
                yield return new WaitForSeconds(1f);
                CA.Animate_start(1, "left");
                yield return new WaitForSeconds(2f);
                
                LeftObject.GetComponent<Self_resize>().enabled=true;
                AF.MC.PlayAudio(ASgrab);
                CA.ItemGrabWave(1, true, true, false, AF.item.GearList[int.Parse(AF.Sys.Gear()[gearID][17 + 2 * i])]);
                yield return new WaitForSeconds(0.5f);
                Instantiate(AF.item.Partical_Shop[1], CA.LeftleftHandWeapon.transform.GetComponentInChildren<SpriteRenderer>().transform.position, Quaternion.identity);
                yield return new WaitForSeconds(1f);
                CA.Animate_start(1, "back");
                AF.MC.PlayAudio(ASfire);
                yield return new WaitForSeconds(2f);
                CA.Animate_start(1, "right");
                yield return new WaitForSeconds(1f);
                CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = false;
                CA.ItemGrabWave(1, true, false, false, AF.item.GearList[gearID]);
                yield return new WaitForSeconds(0.5f);
                Instantiate(AF.item.Partical_Shop[1], CA.LeftHandWeapon.transform.GetComponentInChildren<SpriteRenderer>().transform.position, Quaternion.identity);
                yield return new WaitForSeconds(1f);
                AF.MC.PlayAudio(ASheavy);
                RightObject.GetComponent<Self_resize>().enabled = true;
                yield return new WaitForSeconds(1f);


            }
        }
        // Waiting one frame before restarting stops a gear with no materials from restarting
        // endlessly within the same frame.
        yield return null;
        StartCoroutine(work());

        
    }
}
