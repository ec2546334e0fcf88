/*
 * Drives a character's 2D sprite animation by swapping SR.sprite inside coroutines, drawing frames
 * from per-direction and per-emotion sprite lists. Callers pick an animation by name through
 * Animate_start, or run the hand-item sequence through ItemGrabWave. Both first call
 * CloseCurrentCoroutine, which stops every coroutine on this component and hides all four hand
 * objects, so only one animation drives the sprite at a time. Nearly all waits are a
 * caller-supplied speed multiplied by RegulatSpeed. The idle routine restarts itself and can make
 * the character talk through CharacterSpeak, and RenewSpritesLayer re-sorts the character's
 * renderers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAnimator : MonoBehaviour
{

    public StaffClass MySC;

    /// <summary>
    /// Directional and emotion lists use index 1 as the resting frame and 0 and 2 as the alternate
    /// frames; AniIE_regular and the idle routines read up to index 2, so each list used there
    /// needs at least three sprites.
    /// </summary>
    public List<Sprite> Sprite_front;
    public List<Sprite> Sprite_back;
    public List<Sprite> Sprite_left;
    public List<Sprite> Sprite_right;
    public List<Sprite> Sprite_surprise;
    public List<Sprite> Sprite_no;
    public List<Sprite> Sprite_yes;
    public List<Sprite> Sprite_laugh;
    /// <summary>
    /// For a boss, AniIE_Poss_BossTransferBack reads indices 3 down to 0, so this list needs at
    /// least four sprites; otherwise "pose" loops it through AniIE_regular, which needs three.
    /// </summary>
    public List<Sprite> Sprite_poss;


    /// <summary>
    /// Walk cycles played by the *_bat animation names through AniIE_regular, so each needs at
    /// least three sprites.
    /// </summary>
    public List<Sprite> Sprite_Bossbat_front;
    public List<Sprite> Sprite_Bossbat_left;
    public List<Sprite> Sprite_Bossbat_right;
    public List<Sprite> Sprite_Bossbat_back;


    public SpriteRenderer SR;
    /// <summary>
    /// Global multiplier applied to every wait derived from a speed argument; the fixed one-second
    /// waits ignore it.
    /// </summary>
    public float RegulatSpeed;

    /// <summary>
    /// Enumerator last started by Animate_start or ItemGrabWave. It is never cleared, and only
    /// while it is non-null does CloseCurrentCoroutine stop and reset anything.
    /// </summary>
    IEnumerator coroutine;

    /// <summary>
    /// Hand objects used while facing right; the skill animations always use LeftHandWeapon.
    /// </summary>
    public GameObject LeftHandWeapon;
    public GameObject RightHandWeapon;

    /// <summary>
    /// Hand objects AniIE_GrabAndWave uses while facing left.
    /// </summary>
    public GameObject LeftleftHandWeapon;
    public GameObject LeftRightHanfWeapon;

    /// <summary>
    /// Renderers re-sorted together by RenewSpritesLayer.
    /// </summary>
    public List<SpriteRenderer> Sprites;
    /// <summary>
    /// Selects the boss path for "pose" and for the transfer-back animations, and makes idle speech
    /// read the BossID row instead of this object's StuffID row.
    /// </summary>
    public bool boss;

    #region Animation

    /// <summary>
    /// Maps an animation name to a new coroutine and starts it after stopping the current one.
    /// Movement and emotion names loop forever, the *Idle and one-frame names set a still sprite,
    /// and the skill names run a short sequence that shows or hides LeftHandWeapon.
    /// </summary>
    public void Animate_start(float speed, string Animation)
    {
        // Stops the previous animation and hides all hands before the new one begins, so two
        // coroutines never compete for SR.sprite.
        CloseCurrentCoroutine();           

        switch (Animation)
        {
            //move----------------------------------------
            case ("left"):
                coroutine = AniIE_regular(speed, Sprite_left);
                break;
            case ("right"):
                coroutine = AniIE_regular(speed, Sprite_right);
                break;
            case ("front"):
                coroutine = AniIE_regular(speed, Sprite_front);
                break;
            case ("back"):
                coroutine = AniIE_regular(speed, Sprite_back);
                break;
            //emotions----------------------------------------
            case ("surprise"):
                coroutine = AniIE_OneFrame(Sprite_surprise, 0);
                break;
            case ("bad"):
                coroutine = AniIE_regular(speed, Sprite_no);
                break;
            case ("yes"):
                coroutine = AniIE_regular(speed, Sprite_yes);
                break;
            case ("laugh"):
                coroutine = AniIE_regular(speed, Sprite_laugh);
                break;
            //skill----------------------------------------
            case ("skill_start"):
                // All four skill animations use the right-facing frames, whatever direction the
                // character had.
                coroutine = AniIE_skill_attack_start(speed, Sprite_right);
                break;
            case ("skill_end"):
                coroutine = AniIE_skill_attack_end(speed, Sprite_right);
                break;
            case ("magic_start"):
                coroutine = AniIE_skill_magic_start(speed, Sprite_right);
                break;
            case ("magic_end"):
                coroutine = AniIE_skill_magic_end(speed, Sprite_right);
                break;
            //boss.pet change---------------------------------------
            case ("pose"):
                if (boss)
                {
                    coroutine = AniIE_Poss_BossTransfer(speed);
                }
                else
                {
                    coroutine = AniIE_regular(speed, Sprite_poss);
                }
                break;
            case ("BatBack"):
                coroutine = AniIE_Poss_BossTransferBack(speed);
                break;
            case ("BatLookAround"):
                coroutine = AniIE_Poss_BossTransferBack(speed);
                break;
            case("idle"):
                coroutine = AniIE_Idle(speed);
                break;
            case("right_still"):
                // "right_still" and "RightIdle" both show the resting right frame, while
                // "right_hand" shows frame 0.
                coroutine = AniIE_OneFrame(Sprite_right, 1);
                break;
            case ("right_hand"):
                coroutine = AniIE_OneFrame(Sprite_right, 0);
                break;
            case ("PetIdle"):
                coroutine = AniIE_PetsIdle(speed);
                break;

            case ("FrontIdle"):
                coroutine = AniIE_OneFrame(Sprite_front, 1);
                break;
            case ("BackIdle"):
                coroutine = AniIE_OneFrame(Sprite_back, 1);
                break;
            case ("LeftIdle"):
                coroutine = AniIE_OneFrame(Sprite_left, 1);
                break;
            case ("RightIdle"):
                coroutine = AniIE_OneFrame(Sprite_right, 1);
                break;
            /////boss
            case ("left_bat"):
                coroutine = AniIE_regular(speed, Sprite_Bossbat_left);
                break;
            case ("right_bat"):
                coroutine = AniIE_regular(speed, Sprite_Bossbat_right);
                break;
            case ("front_bat"):
                coroutine = AniIE_regular(speed, Sprite_Bossbat_front);
                break;
            case ("back_bat"):
                coroutine = AniIE_regular(speed, Sprite_Bossbat_back);
                break;
        }
        base.StartCoroutine(coroutine);
    }

    /// <summary>
    /// Loops frames 0, 1, 2, 1 forever, holding each for speed * RegulatSpeed seconds. For example,
    /// speed 0.5 and RegulatSpeed 0.2 give 0.1 s per frame and a 0.4 s cycle. It ends only when
    /// CloseCurrentCoroutine stops it.
    /// </summary>
    IEnumerator AniIE_regular(float speed, List<Sprite> Spritelist)
    {
        while (true)
        {

            for (int i = 0; i < 3; i++)
            {
                SR.sprite = Spritelist[i];
                yield return new WaitForSeconds(speed * RegulatSpeed);
            }
            // Returning to frame 1 before the loop restarts makes a ping-pong cycle instead of a
            // jump from frame 2 back to 0.
            SR.sprite = Spritelist[1];
            yield return new WaitForSeconds(speed * RegulatSpeed);
        }
    }
    /// <summary>
    /// Sets one frame and waits a second before finishing; the sprite stays on that frame
    /// afterwards.
    /// </summary>
    IEnumerator AniIE_OneFrame(List<Sprite> Spritelist, int frame)
    {
        SR.sprite = Spritelist[frame];
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Plays the 0, 1, 2, 1 sequence once, scaling each step by its own factor, so frame needs at
    /// least four entries.
    /// </summary>
    IEnumerator AniIE_special(float speed, List<Sprite> Spritelist, List<float> frame)
    {
        for (int i = 0; i < 3; i++)
        {
            SR.sprite = Spritelist[i];
            yield return new WaitForSeconds(speed * RegulatSpeed * frame[i]);
        }
        SR.sprite = Spritelist[1];
        yield return new WaitForSeconds(speed * RegulatSpeed * frame[3]);
    }
    #endregion
    #region skills animation
    /// <summary>
    /// Starts the grab-and-wave sequence in place of any current animation; Item, when given,
    /// replaces the sprite shown in the chosen hand.
    /// </summary>
    public void ItemGrabWave(float speed, bool lefthand, bool leftside, bool wave, Sprite Item = null)
    {
        CloseCurrentCoroutine();
        coroutine = AniIE_GrabAndWave(speed, lefthand, leftside, wave, Item);
        base.StartCoroutine(coroutine);
    }

    /// <summary>
    /// Picks the facing list and one of four hand objects from leftside and lefthand. It then poses
    /// the character, shows the hand, optionally waves it through Weaponwave.act, and returns to
    /// the resting frame with the hand hidden. The sequence lasts 8 units of speed * RegulatSpeed
    /// (1 + 1 + 3 + 3) whether or not wave is set; with speed 1 and RegulatSpeed 0.1 that is 0.8 s.
    /// </summary>
    IEnumerator AniIE_GrabAndWave(float speed, bool lefthand, bool leftside, bool wave, Sprite Item)
    {
        List<Sprite> Spritelist = new List<Sprite>();
        GameObject hand;
        if (leftside)
        {
            Spritelist = Sprite_left;
            if (lefthand)
            {
                hand = LeftleftHandWeapon;
            }
            else
            {
                hand = LeftRightHanfWeapon;
            }
        }
        else
        {
            Spritelist = Sprite_right;
            if (lefthand)
            {
                hand = LeftHandWeapon;
            }
            else
            {
                hand = RightHandWeapon;
            }
        }

        SR.sprite = Spritelist[1];
        yield return new WaitForSeconds(speed * RegulatSpeed);
        // The left hand uses frame 2 and the right hand frame 0 as the reaching pose.
        if (lefthand)
        {
            SR.sprite = Spritelist[2];
        }
        else
        {
            SR.sprite = Spritelist[0];
        }
        yield return new WaitForSeconds(speed * RegulatSpeed);
        hand.SetActive(true);
        if (Item != null)
        {
            // The item sprite sits on a child of the hand object, so the lookup includes children.
            hand.GetComponentInChildren<SpriteRenderer>().sprite = Item;
        }
        // defalt resets the hand as soon as it appears; act, called later only when wave is set,
        // starts the swing.
        hand.GetComponent<Weaponwave>().defalt();
        yield return new WaitForSeconds(speed * RegulatSpeed * 3f);
        if (wave)
        {
            hand.GetComponent<Weaponwave>().act(speed);
            yield return new WaitForSeconds(speed * RegulatSpeed * 3f);
        }
        else
        {
            yield return new WaitForSeconds(speed * RegulatSpeed * 3f);
        }
        SR.sprite = Spritelist[1];
        // Hidden here when the sequence completes; if it is interrupted, CloseCurrentCoroutine
        // hides the hand instead.
        hand.SetActive(false);
    }
    /// <summary>
    /// Raises the weapon over two frames, shows LeftHandWeapon reset by defalt, and one unit later
    /// starts its swing. The weapon stays visible until "skill_end" or another animation hides it.
    /// </summary>
    IEnumerator AniIE_skill_attack_start(float speed, List<Sprite> Spritelist)
    {
        GameObject weapon = LeftHandWeapon;
        SR.sprite = Spritelist[1];
        yield return new WaitForSeconds(speed * RegulatSpeed);
        SR.sprite = Spritelist[2];
        yield return new WaitForSeconds(speed * RegulatSpeed);
        weapon.GetComponent<Weaponwave>().defalt();
        weapon.SetActive(true);
        yield return new WaitForSeconds(speed * RegulatSpeed);
        weapon.GetComponent<Weaponwave>().act(speed);
    }

    /// <summary>
    /// Waits one unit, returns to the resting right frame and hides LeftHandWeapon.
    /// </summary>
    IEnumerator AniIE_skill_attack_end(float speed, List<Sprite> Spritelist)
    {
        GameObject weapon = LeftHandWeapon;
        yield return new WaitForSeconds(speed * RegulatSpeed);
        SR.sprite = Spritelist[1];
        weapon.SetActive(false);
    }
    /// <summary>
    /// Uses the same pose as the attack start but never calls act, so the weapon is shown without a
    /// swing.
    /// </summary>
    IEnumerator AniIE_skill_magic_start(float speed, List<Sprite> Spritelist)
    {
        GameObject weapon = LeftHandWeapon;
        SR.sprite = Spritelist[1];
        yield return new WaitForSeconds(speed * RegulatSpeed);
        SR.sprite = Spritelist[2];
        yield return new WaitForSeconds(speed * RegulatSpeed);
        weapon.SetActive(true);
        weapon.GetComponent<Weaponwave>().defalt();
    }

    IEnumerator AniIE_skill_magic_end(float speed, List<Sprite> Spritelist)
    {
        GameObject weapon = LeftHandWeapon;
        yield return new WaitForSeconds(speed * RegulatSpeed);
        SR.sprite = Spritelist[1];
        weapon.SetActive(false);
    }

    /// <summary>
    /// Plays every Sprite_poss frame once in order and stops on the last one; for a non-boss it
    /// returns at once.
    /// </summary>
    IEnumerator AniIE_Poss_BossTransfer(float speed)
    {
        if (!boss) yield break;

        for (int i = 0; i < Sprite_poss.Count; i++)
        {
            SR.sprite = Sprite_poss[i];
            yield return new WaitForSeconds(speed * RegulatSpeed);
        }
    }

    /// <summary>
    /// Plays Sprite_poss frames 3, 2, 1, 0 and ends on frame 0.
    /// </summary>
    IEnumerator AniIE_Poss_BossTransferBack(float speed)
    {
        if (!boss) yield break;
        for (int i = 3; i >= 0; i--)
        {
            SR.sprite = Sprite_poss[i];
            yield return new WaitForSeconds(speed * RegulatSpeed);
        }
    }

    /// <summary>
    /// Rests on the front frame for a random delay, plays one randomly chosen behaviour, then
    /// starts a fresh copy of itself. The copy is not stored in coroutine, but
    /// CloseCurrentCoroutine still ends it because StopAllCoroutines covers every coroutine on this
    /// component.
    /// </summary>
    IEnumerator AniIE_Idle(float speed)
    {
        SR.sprite = Sprite_front[1];
        // With integer bounds the upper bound is excluded, so Rand is a whole number from 300 to
        // 999; with speed 1 and RegulatSpeed 0.01 the rest lasts 3 to 9.99 s.
        float Rand = Random.Range(300, 1000);
        yield return new WaitForSeconds(speed * RegulatSpeed * Rand);
        // 0 to 4 includes the speaking case. When the stafftalk preference is 0, which GetInt also
        // returns for a missing key, the range drops to 0 to 3 and case 4 is never chosen.
        int ran = Random.Range(0, 5);
        if (PlayerPrefs.GetInt("stafftalk") == 0)
        {
            ran = Random.Range(0, 4);
        }

        switch (ran)
        {
            case (0):
                // Turns front, left, back, right one to four times, holding each facing for four
                // units.
                int randontime = Random.Range(1, 5);
                int delay = 4;
                for (int i = 0; i < randontime; i++)
                {
                    SR.sprite = Sprite_front[1];
                    yield return new WaitForSeconds(speed * RegulatSpeed * delay);
                    SR.sprite = Sprite_left[1];
                    yield return new WaitForSeconds(speed * RegulatSpeed * delay);
                    SR.sprite = Sprite_back[1];
                    yield return new WaitForSeconds(speed * RegulatSpeed * delay);
                    SR.sprite = Sprite_right[1];
                    yield return new WaitForSeconds(speed * RegulatSpeed * delay);
                }
                break;
            case (1):
                // Three to five head shakes at half a unit per frame; only a count of five ends on
                // the surprise frame.
                int time = Random.Range(3, 6);
                for (int i = 0; i < time; i++)
                {
                    SR.sprite = Sprite_no[0];
                    yield return new WaitForSeconds(speed * RegulatSpeed * 0.5f);
                    SR.sprite = Sprite_no[1];
                    yield return new WaitForSeconds(speed * RegulatSpeed * 0.5f);
                    SR.sprite = Sprite_no[2];
                    yield return new WaitForSeconds(speed * RegulatSpeed * 0.5f);
                    SR.sprite = Sprite_no[1];
                    yield return new WaitForSeconds(speed * RegulatSpeed * 0.5f);
                }
                if (time > 4)
                {
                    SR.sprite = Sprite_surprise[0];
                    yield return new WaitForSeconds(speed * RegulatSpeed * 4f);
                }
                break;
            case (2):
                SR.sprite = Sprite_laugh[0];
                yield return new WaitForSeconds(speed * RegulatSpeed * 2f);
                SR.sprite = Sprite_laugh[1];
                yield return new WaitForSeconds(speed * RegulatSpeed * 2f);
                // After two lead-in frames, alternates laugh frames 2 and 1 two to four more
                // times.
                int times = Random.Range(2, 5);
                for (int i = 0; i < times; i++)
                {
                    SR.sprite = Sprite_laugh[2];
                    yield return new WaitForSeconds(speed * RegulatSpeed * 2f);
                    SR.sprite = Sprite_laugh[1];
                    yield return new WaitForSeconds(speed * RegulatSpeed * 2f);
                }
                break;
            case (3):
                // Nods 20 to 39 times at one and a half units per frame.
                int timess = Random.Range(20, 40);
                for (int i = 0; i < timess; i++)
                {
                    SR.sprite = Sprite_yes[0];
                    yield return new WaitForSeconds(speed * RegulatSpeed * 1.5f);
                    SR.sprite = Sprite_yes[1];
                    yield return new WaitForSeconds(speed * RegulatSpeed * 1.5f);
                }
                break;
            case (4):
                if (!AF.EC.Onevent)
                {
                    // The column is LanguageSetting + 4 * talk + 10, so LanguageSetting 1 with
                    // talk 2 reads column 19.
                    int talk = Random.Range(0, 3);
                    string s = null;
                    if (boss)
                    {
                        s = AF.Sys.Staff()[AF.User.user.BossID][AF.LanguageSetting + (4 * talk) + 10];
                    }
                    else
                    {
                        s = AF.Sys.Staff()[GetComponent<StuffDrag>().StuffID][AF.LanguageSetting + (4 * talk) + 10];
                    }
                    // The bubble types at speed 0.5 and removes itself; only the one-second wait
                    // below delays the next idle cycle, not the whole speech.
                    GetComponent<CharacterSpeak>().Speak(s, 0.5f, true);
                    yield return new WaitForSeconds(1f);
                }
                break;
        }
        // Restores the resting front frame so every cycle starts from the same pose.
        SR.sprite = Sprite_front[1];
        base.StartCoroutine(AniIE_Idle(speed));
    }

    /// <summary>
    /// Plays one of six randomly chosen pet behaviours once and then ends, leaving the last sprite
    /// shown; unlike AniIE_Idle it does not restart itself. The integer bounds make Rand a whole
    /// number from 0 to 5, so each branch can be reached.
    /// </summary>
    IEnumerator AniIE_PetsIdle(float speed)
    {
        float Rand = Random.Range(0, 6);
        if (Rand == 0)
        {
            // Fifty cycles of resting frame, frame 0 for half a unit, then frame 2 for two or
            // three units.
            for (int i = 0; i < 50; i++)
            {
                SR.sprite = Sprite_front[1];
                yield return new WaitForSeconds(speed * RegulatSpeed);
                SR.sprite = Sprite_front[0];
                yield return new WaitForSeconds(speed * RegulatSpeed * 0.5f);
                SR.sprite = Sprite_front[2];
                yield return new WaitForSeconds(speed * RegulatSpeed * Random.Range(2, 4));
            }
        }
        else if (Rand == 1)
        {
            for (int i = 0; i < 50; i++)
            {
                SR.sprite = Sprite_front[1];
                yield return new WaitForSeconds(speed * RegulatSpeed);
                SR.sprite = Sprite_left[1];
                yield return new WaitForSeconds(speed * RegulatSpeed);
                SR.sprite = Sprite_back[1];
                yield return new WaitForSeconds(speed * RegulatSpeed);
                SR.sprite = Sprite_right[1];
                yield return new WaitForSeconds(speed * RegulatSpeed);
            }
        }
        else if (Rand == 2)
        {
            // The same fifty-turn loop as above, but in the order back, left, front, right.
            for (int i = 0; i < 50; i++)
            {
                SR.sprite = Sprite_back[1];
                yield return new WaitForSeconds(speed * RegulatSpeed);
                SR.sprite = Sprite_left[1];
                yield return new WaitForSeconds(speed * RegulatSpeed);
                SR.sprite = Sprite_front[1];
                yield return new WaitForSeconds(speed * RegulatSpeed);
                SR.sprite = Sprite_right[1];
                yield return new WaitForSeconds(speed * RegulatSpeed);
            }
        }
        else if (Rand == 3)
        {
            // Ten to fourteen alternations of left frames 0 and 2; the next two branches do the
            // same facing right and facing back, the back one at half-unit steps.
            int times = Random.Range(10, 15);
            for (int i = 0; i < times; i++)
            {
                SR.sprite = Sprite_left[0];
                yield return new WaitForSeconds(speed * RegulatSpeed);
                SR.sprite = Sprite_left[2];
                yield return new WaitForSeconds(speed * RegulatSpeed);
            }
        }
        else if (Rand == 4)
        {
            int times = Random.Range(10, 15);
            for (int i = 0; i < times; i++)
            {
                SR.sprite = Sprite_right[0];
                yield return new WaitForSeconds(speed * RegulatSpeed);
                SR.sprite = Sprite_right[2];
                yield return new WaitForSeconds(speed * RegulatSpeed);
            }
        }
        else if (Rand == 5)
        {
            int times = Random.Range(10, 15);
            for (int i = 0; i < times; i++)
            {
                SR.sprite = Sprite_back[0];
                yield return new WaitForSeconds(speed * RegulatSpeed * 0.5f);
                SR.sprite = Sprite_back[2];
                yield return new WaitForSeconds(speed * RegulatSpeed * 0.5f);
            }
        }
    }

    #endregion

    /// <summary>
    /// Stops every coroutine on this component and deactivates all four hand objects, resetting
    /// LeftHandWeapon's child sprite to white. Nothing happens before the first animation has
    /// started, because coroutine is still null then.
    /// </summary>
    public void CloseCurrentCoroutine()
    {
        if (coroutine != null)
        {
            base.StopAllCoroutines();
            // Any exception is swallowed, so a hand that throws leaves the hands after it
            // untouched.
            try
            {
                LeftHandWeapon.GetComponentInChildren<SpriteRenderer>().color = Color.white;
                LeftHandWeapon.SetActive(false);
                RightHandWeapon.SetActive(false);
                LeftleftHandWeapon.SetActive(false);
                LeftRightHanfWeapon.SetActive(false);


            }
            catch { }
        }
    }
    /// <summary>
    /// Moves every renderer in Sprites to the given sorting layer and order, then sets the renderer
    /// on this GameObject one order lower so it draws behind them. For layerID 5 the listed
    /// renderers get 5 and this one gets 4. Only its order changes here, not its layer name.
    /// </summary>
    public void RenewSpritesLayer(string layername, int layerID)
    {
        foreach (SpriteRenderer i in Sprites)
        {
            i.sortingLayerName = layername;
            i.sortingOrder = layerID;
        }
        gameObject.GetComponent<SpriteRenderer>().sortingOrder = layerID - 1;
    }
}
