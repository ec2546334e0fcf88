/*
 * Runs the horse-and-staff exit and return animation for a craft. reset and close each stop
 * whatever coroutine this component is running before starting their own, so work and BacktoPlace
 * never advance together. work sets the craft state on CraftControl, sends the horse and staff
 * outward, then calls AdvantureControl.Reset after two seconds. BacktoPlace snaps the staff to its
 * outward spot and walks both back, then makes the staff draggable again. The staff object is read
 * from CraftControl.staff each time rather than cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HayAnimator : MonoBehaviour
{
    /// <summary>
    /// horse_defult is the horse's home offset from this object, and horse_goout is added on top
    /// for its exit point; with this object at (0,0,0), horse_defult (2,0,0) and horse_goout
    /// (10,0,0), the horse heads to (12,0,0); Stuff_goout is offset from LP's position instead.
    /// </summary>
    public Vector3 horse_defult, horse_goout, Stuff_goout;
    public GameObject horse;
    public AudioSource horse0, horse1;

    public void reset()
    {
        StopAllCoroutines();
        StartCoroutine(work());
    }
    public void close()
    {
        StopAllCoroutines();
        StartCoroutine(BacktoPlace());
    }
    IEnumerator work()
    {
        AF.MC.PlayAudio(horse0);
        // Craft progress is zeroed and the crafting flag raised before anything moves.
        GetComponent<CraftControl>().craft_rate = 0;
        GetComponent<CraftControl>().crafting = true;


        GameObject Stuff = GetComponent<CraftControl>().staff;
        HorseAnimator HA = horse.GetComponent<HorseAnimator>();
        Self_randommove SR = horse.GetComponent<Self_randommove>();

        HA.Horse_act("right");
        Stuff.GetComponent<CharacterAnimator>().Animate_start(1, "right");
        // Dragging stays off for the whole exit and is turned back on only near the end of
        // BacktoPlace.
        Stuff.GetComponent<StuffDrag>().Dragable = false;

        Stuff.GetComponent<Self_randommove>().speed = 1;
        Stuff.GetComponent<Self_randommove>().Move(GetComponent<CraftControl>().LP.transform.position + Stuff_goout);

        SR.speed = 1;
        SR.Move(transform.position + horse_defult + horse_goout);

        // After the two-second walk, control passes to AdvantureControl.Reset and the staff's
        // movement is halted.
        yield return new WaitForSeconds(2);
        GetComponent<AdvantureControl>().Reset();
        Stuff.GetComponent<Self_randommove>().FalseAllMoves();

    }
    IEnumerator BacktoPlace()
    {
        GameObject Stuff = GetComponent<CraftControl>().staff;
        // Outline, parent, sorting layer and tint are undone, and the staff is placed at the
        // outward point, so the return starts from the same place whether or not work had
        // finished.
        Stuff.GetComponent<SpriteOutline>().enabled = false;
        Stuff.transform.parent = null;
        Stuff.GetComponent<CharacterAnimator>().RenewSpritesLayer("players", 1);
        Stuff.GetComponent<SpriteRenderer>().color = Color.white;
        Stuff.transform.position = Stuff_goout + GetComponent<CraftControl>().LP.transform.position;
        HorseAnimator HA = horse.GetComponent<HorseAnimator>();
        Self_randommove SR = horse.GetComponent<Self_randommove>();

        // Unity's Vector3 inequality uses a small tolerance; a horse already home skips the
        // two-second walk and the sound, going straight to idle.
        if (horse.transform.position != transform.position + horse_defult)
        {
            HA.Horse_act("left");
            Stuff.GetComponent<Self_randommove>().speed = 1;
            Stuff.GetComponent<Self_randommove>().Move(GetComponent<CraftControl>().LP.transform.position);

            SR.speed = 1;
            SR.Move(transform.position + horse_defult);

            Stuff.GetComponent<CharacterAnimator>().Animate_start(1, "left");
            yield return new WaitForSeconds(1);
            // The second sound plays halfway through the two-second return.
            AF.MC.PlayAudio(horse1);

            yield return new WaitForSeconds(1);
        }

        Stuff.GetComponent<Self_randommove>().FalseAllMoves();

        Stuff.GetComponent<StuffDrag>().Dragable = true;

        Stuff.GetComponent<CharacterAnimator>().Animate_start(1, "idle"); SR.FalseAllMoves();
        HA.Horse_act("idle");
        // The staff is re-seated through LocateStaff using its Onuse value.
        Stuff.GetComponent<StuffDrag>().LocateStaff(Stuff.GetComponent<StuffDrag>().Onuse);
    }
}
