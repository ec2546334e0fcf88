/*
 * Plays the looping forge animation for the staff of the sibling CraftControl while GearID is
 * crafted: a three-strike hammering sequence, then the finished item shown glowing red, repeated
 * until close. reset starts the loop, and close stops it and restores the idle pose. Update drives
 * a heat sprite whose alpha pulses between 1 and 0 while the loop runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ForgeAnimator : MonoBehaviour
{
    public Vector3 Partical0;
    public Vector3 Partical1;
    public GameObject heat;
    public Sprite harmer;
    public GameObject CraftGear;

    bool cold;
    bool overheat;
    float heatvalue;
    public AudioSource Forge;
    public AudioSource Smoke;


    public void reset()
    {
        StartCoroutine(work());
    }
    private void Update()
    {
        if(cold)
        {
            // At 0.3 per second, each half of the pulse takes about 3.3 s; when neither flag is
            // set, the alpha holds its current value.
            heatvalue-= 0.3f*Time.deltaTime;
            if(heatvalue <= 0)
            {
                heatvalue = 0;
                cold = false;
                overheat = true;
            }
        }
        else if(overheat)
        {
            heatvalue += 0.3f*Time.deltaTime;
            if (heatvalue >= 1)
            {
                cold = true;
                overheat = false;
                heatvalue = 1;
            }
        }
        heat.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, heatvalue);
    }

    /// <summary>
    /// Sets heatvalue to 1, so the heat sprite stays fully opaque after stopping; any failure
    /// reaching the staff's animator is swallowed.
    /// </summary>
    public void close()
    {
        cold=false;
        overheat=false;
        heatvalue = 1;
        StopAllCoroutines();
        CraftGear.SetActive(false);
        try
        {
            CharacterAnimator CA = this.GetComponent<CraftControl>().staff.GetComponent<CharacterAnimator>();
            CA.LeftHandWeapon.GetComponentInChildren<SpriteRenderer>().color = Color.white;
            CA.Animate_start(1, "idle");
        }
        catch
        {

        }
    }
    IEnumerator work()
    {
        heatvalue = 1;
        cold=true;
        CharacterAnimator CA = this.GetComponent<CraftControl>().staff.GetComponent<CharacterAnimator>();
        int gearID = this.GetComponent<CraftControl>().GearID;
        CraftGear.GetComponent<SpriteRenderer>().sprite = AF.item.GearList[gearID];
        
        
        CraftGear.SetActive(false);

        CA.Animate_start(1, "front");
        yield return new WaitForSeconds(1);

        CA.Animate_start(1, "left");
        CraftGear.SetActive(true);
        
        // Raises the held-hammer layer to order 5 for the strikes, then puts it back to the
        // character's own order.
        CA.LeftleftHandWeapon.GetComponentInChildren<SpriteRenderer>().sortingOrder = 5;
        
        // Three strikes of 2 s each; one full loop lasts 12 s.
        for (int i=0;i<3;i++)
        {
            CA.ItemGrabWave(1, true, true, true, harmer);
            yield return new WaitForSeconds(1f);
            AF.MC.PlayAudio(Forge);
            Instantiate(AF.item.Partical_Shop[3],Partical0+this.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(1f);
        }
        CA.LeftleftHandWeapon.GetComponentInChildren<SpriteRenderer>().sortingOrder = CA.GetComponent<SpriteRenderer>().sortingOrder;
        CraftGear.SetActive(false);
        CA.Animate_start(1, "front");
       
        yield return new WaitForSeconds(2f);

        CA.Animate_start(1, "right");
        yield return new WaitForSeconds(1f);
        CA.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = false;
        CA.ItemGrabWave(1, true, false, true, AF.item.GearList[gearID]);
        // The red tint stays on until close resets it to white.
        CA.LeftHandWeapon.GetComponentInChildren<SpriteRenderer>().color = Color.red;
        yield return new WaitForSeconds(1f);
        Instantiate(AF.item.Partical_Shop[4],Partical1+ this.transform.position, Quaternion.identity);
        AF.MC.PlayAudio(Smoke);
        yield return new WaitForSeconds(1f);

        // Starts a fresh copy of this coroutine so the loop never ends on its own;
        // StopAllCoroutines in close stops it.
        StartCoroutine(work());
    }
}
