/*
 * Plays a looping crafting scene for the staff of the CraftControl on the same object. reset
 * starts the work coroutine, and close stops all coroutines and returns the staff to idle,
 * ignoring any exception the lookup throws. Each round goes through the gear row's ingredient
 * columns 17, 19 and 21 and skips the null ones. For each ingredient it plays a grab, three saw
 * strokes and a bottle pour with sounds and particles, taking about ten seconds of waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CraftTableAnimator : MonoBehaviour
{

    public GameObject Saw;
    public Sprite Saw_prefab;
	
    public GameObject Wood;
    public GameObject Box;
    public GameObject Bottle;
	
    public Sprite Bottle_prefab;
	
	public AudioSource ASWood;
	public AudioSource ASGrab;
	public AudioSource ASBuble;
	
    public void reset()
    {
        StartCoroutine(work());
    }
    public void close()
    {
        StopAllCoroutines();
        try{
            GetComponent<CraftControl>().staff.GetComponent<CharacterAnimator>().Animate_start(1f, "idle");
        }catch
        {
        }
    }
    /// <summary>
    /// The staff and GearID are read once per round, so a change to CraftControl takes effect when
    /// the loop restarts.
    /// </summary>
    IEnumerator work()
    {
        CharacterAnimator CA = this.GetComponent<CraftControl>().staff.GetComponent<CharacterAnimator>();
        int gearID = this.GetComponent<CraftControl>().GearID;

        for (int i = 0; i < 3; i++)
        {
            if (AF.Sys.Gear()[gearID][17 + i * 2] != null)
            {
                CA.Animate_start(1f,"front");
                yield return new WaitForSeconds(1f);
                Box.GetComponent<Self_resize>().enabled = true;
				AF.MC.PlayAudio(ASGrab);
                yield return new WaitForSeconds(1f);
                CA.ItemGrabWave(1f, true, true, false, AF.item.GearList[int.Parse(AF.Sys.Gear()[gearID][17 + i * 2])]);
                yield return new WaitForSeconds(0.5f);
                // 加入粒子較果
                Instantiate(AF.item.Partical_Shop[1], CA.LeftleftHandWeapon.transform.GetComponentInChildren<SpriteRenderer>().transform.position, Quaternion.identity);

                yield return new WaitForSeconds(1f);
                CA.Animate_start(1f, "left");
                yield return new WaitForSeconds(1f);
                // The table saw is hidden while the staff swings the saw sprite and is shown again
                // after the three strokes.
                Saw.SetActive(false);
                for(int j=0;j<3;j++)
                { 
                    AF.MC.PlayAudio(ASWood);
                	CA.ItemGrabWave(0.5f, true, true, true, Saw_prefab);
                	Instantiate(AF.item.Partical_Shop[6], Wood.transform.position, Quaternion.identity);
                	yield return new WaitForSeconds(1f);
                }
                Saw.SetActive(true);
                CA.Animate_start(1f, "right");
                Bottle.GetComponent<Self_resize>().enabled = true;
                yield return new WaitForSeconds(1f);
                CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = false;
                CA.ItemGrabWave(1f, true, false, false, Bottle_prefab);
				AF.MC.PlayAudio(ASBuble);
                Instantiate(AF.item.Partical_Shop[5], CA.LeftHandWeapon.transform.GetComponentInChildren<SpriteRenderer>().transform.position, Quaternion.identity);


                yield return new WaitForSeconds(1.5f);
            }
        }
        // Waiting one frame before restarting stops a gear with no ingredients from restarting
        // itself endlessly within a single frame.
        yield return null;
        StartCoroutine(work());
    }
}
