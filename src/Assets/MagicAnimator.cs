/*
 * Plays a looping crafting show: a crystal drifts to a centre point, swings between points 16
 * units left and right, and flames appear. A gear sprite, chosen from the user's temporary data by
 * CraftControl.GearID, then swaps sides with the crystal. The crystal then circles while the
 * gear's outline flickers through random colours. Each pass takes about 25 seconds of waits, then
 * work starts itself again, so it repeats until close stops all coroutines and puts the particles,
 * gear, crystal and staff animation back to rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagicAnimator : MonoBehaviour
{
    /// <summary>
    /// Partical0 and Partical1 are switched on one second apart and both off at the end of each
    /// cycle; Crystal is the moving piece whose rest position is MagicDefult.
    /// </summary>
    public GameObject Partical0, Partical1,Crystal;
    public Transform RotateCenter;
    public Transform MagicDefult;
    public GameObject Gear;

    public AudioSource ASdrak, ASice, ASLongDark,ASFire;

    public void reset()
    {
        // Nothing is stopped first, so a running cycle keeps going alongside the new one.
        StartCoroutine(work());

    }
    public void close()
    {
        StopAllCoroutines();
        Partical0.SetActive(false);
        Partical1.SetActive(false);

        Gear.SetActive(false);
        Crystal.GetComponent<Self_randommove>().FalseAllMoves();
        Crystal.transform.position = MagicDefult.position;
        // The staff's tint and idle animation are reset last, inside a catch that swallows any
        // exception, so the cleanup above has already run.
        try
        {
            CharacterAnimator CA = GetComponent<CraftControl>().staff.GetComponent<CharacterAnimator>();
            CA.LeftHandWeapon.GetComponentInChildren<SpriteRenderer>().color = Color.white;
            CA.Animate_start(1, "idle");
        }
        catch { }
    }

    IEnumerator work()
    {
        Gear.SetActive(false);
        Partical0.SetActive(false);
        Partical1.SetActive(false);
        Self_randommove SR = Crystal.GetComponent<Self_randommove>();
        CharacterAnimator CA = GetComponent<CraftControl>().staff.GetComponent<CharacterAnimator>();

        CA.Animate_start(1, "front");
        yield return new WaitForSeconds(1);

        // The crystal's first approach to the centre is slow; the later moves use speed 1.
        SR.speed = .2f;
        SR.Move(RotateCenter.position);
        

        CA.Animate_start(2, "front");

        AF.MC.PlayAudio(ASdrak);
        yield return new WaitForSeconds(4);

        CA.Animate_start(0.8f, "front");
        SR.speed = 1;
        SR.Move(RotateCenter.position + new Vector3(-16, 0, 0));

        yield return new WaitForSeconds(1);

        AF.MC.PlayAudio(ASFire);
        Partical0.SetActive(true);
        SR.speed = 1;
        SR.Move(RotateCenter.position + new Vector3(16, 0, 0));

        yield return new WaitForSeconds(1);
        AF.MC.PlayAudio(ASFire);
        Partical1.SetActive(true);


        yield return new WaitForSeconds(2);

        Gear.SetActive(true);
        AF.MC.PlayAudio(ASice);
        // The gear sprite index comes from parsing the first string in Temp[GearID]; int.Parse
        // throws on a non-numeric entry, which ends this coroutine at that step.
        Gear.GetComponent<SpriteRenderer>().sprite = AF.item.GearList[int.Parse(AF.User.user.Temp[GetComponent<CraftControl>().GearID][0])];
        Gear.GetComponent<SpriteOutline>().enabled = false;
        Self_randommove SRR = Gear.GetComponent<Self_randommove>();
        SRR.FalseAllMoves();
        Gear.transform.position = RotateCenter.position + new Vector3(-16, 0, 0);
        // The same Partical_Shop[1] effect marks both the gear's appearance and, later, its
        // disappearance.
        Instantiate(AF.item.Partical_Shop[1], Gear.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(2);
        
        SR.speed = 1;
        SR.Move(RotateCenter.position + new Vector3(-16, 0, 0));

        SRR.speed = 1;
        SRR.Move(RotateCenter.position + new Vector3(16, 0, 0));

        yield return new WaitForSeconds(2);

        SR.speed = 1;
        SR.Move(RotateCenter.position + new Vector3(16, 0, 0));

        SRR.speed = 1;
        SRR.Move(RotateCenter.position + new Vector3(-16, 0, 0));

        yield return new WaitForSeconds(2);


        // Each circling phase doubles the turn rate (-65, -130, then -260 degrees per second), and
        // the outline recolours every 1 s, then every 0.5 s.
        SR.degreesPerSecond = -65;
        SR.MoveCircle();

        SRR.speed = 1;
        SRR.Move(RotateCenter.position);

        yield return new WaitForSeconds(1);

        AF.MC.PlayAudio(ASLongDark);
        Gear.GetComponent<SpriteOutline>().enabled = true;
        Gear.GetComponent<SpriteOutline>().color = RandomColor();

        yield return new WaitForSeconds(1); Gear.GetComponent<SpriteOutline>().color = RandomColor();
        yield return new WaitForSeconds(1); Gear.GetComponent<SpriteOutline>().color = RandomColor();
        yield return new WaitForSeconds(1); Gear.GetComponent<SpriteOutline>().color = RandomColor();

        // The first argument to Animate_start drops from 1 to 0.8, 0.5 and 0.25 as the spin speeds
        // up.
        CA.Animate_start(.5f, "front");
        SR.degreesPerSecond = -130;
        SR.MoveCircle();

        AF.MC.PlayAudio(ASLongDark);

        yield return new WaitForSeconds(.5f); Gear.GetComponent<SpriteOutline>().color = RandomColor();
        yield return new WaitForSeconds(.5f); Gear.GetComponent<SpriteOutline>().color = RandomColor();
        yield return new WaitForSeconds(.5f); Gear.GetComponent<SpriteOutline>().color = RandomColor();
        yield return new WaitForSeconds(.5f); Gear.GetComponent<SpriteOutline>().color = RandomColor();
        
        CA.Animate_start(.25f, "front");
        SR.degreesPerSecond = -260;
        SR.MoveCircle();
        AF.MC.PlayAudio(ASLongDark);


        yield return new WaitForSeconds(.5f); Gear.GetComponent<SpriteOutline>().color = RandomColor();
        yield return new WaitForSeconds(.5f); Gear.GetComponent<SpriteOutline>().color = RandomColor();
        yield return new WaitForSeconds(.5f); Gear.GetComponent<SpriteOutline>().color = RandomColor();
        yield return new WaitForSeconds(.5f); Gear.GetComponent<SpriteOutline>().color = RandomColor();
        Instantiate(AF.item.Partical_Shop[1],Gear.transform.position, Quaternion.identity);
        Gear.SetActive(false);
        SR.speed = 1;
        SR.Move(MagicDefult.position);
        CA.Animate_start(1, "front");
        Partical0.SetActive(false);
        Partical1.SetActive(false);
        yield return new WaitForSeconds(2);

        // Restarting here makes the show endless; the waits above add up to 25 seconds per cycle.
        StartCoroutine(work());
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper one, so one of entries 0 to 5 is picked;
    /// dividing by 255 maps 0–255 components, alpha included, to Unity's 0–1 range, so 255 becomes
    /// 1.
    /// </summary>
    Color RandomColor()
    {
        int index = Random.Range(0, 6);
        return AF.MagicColor[index] / 255f;
    }
}
