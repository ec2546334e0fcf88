/*
 * Resolves what happens when the party's current staff member meets the object at GOs[position] on
 * an adventure: a defeated enemy, a mine, a tree, a chest or food. Combat feedback goes through
 * ShowGetHurt, InstantKill and ShowGetHeal, which all change HP through ChangeSCHP, and ChangeSCHP
 * redraws the bars through RenewHPbar. The coroutines yield on one another and on ShowText, so
 * messages, effects and state changes happen in a fixed order. Spawned effects are added to the
 * shared Prefabs list and parented under the UA objects for the current itemID. Loot and per-enemy
 * progress are written into AF.User.user, whose counters and flags are stored as strings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class AdvantureControl : MonoBehaviour
{
    /// <summary>
    /// Runs after an enemy reaches zero HP. It records the kill, plays the death messages, removes
    /// the enemy object, rolls loot and checks achievements and the tutorial, in that order.
    /// </summary>
    IEnumerator DestroyEnemy()
    {
        // The ID is read before Destroy further down, because GOs[position] can't be queried after
        // that.
        int enemyID = GOs[position].GetComponent<EnemyAnimator>().EnemyID;
        //update Availibility Got/New
        if (AF.User.user.EnemyAvailable[enemyID][0] == 0.ToString())
        {
            // Flag 0 only moves from "0" to "1", so later kills leave it as it is.
            AF.User.user.EnemyAvailable[enemyID][0] = 1.ToString();
        }
        // The per-staff kill count is stored as a string, so it is parsed, increased and formatted
        // back. A value that can't be parsed throws here.
        AF.User.user.StuffEnemy[enemyID][staffID] = (1 + int.Parse(AF.User.user.StuffEnemy[enemyID][staffID])).ToString();
        // JP comes from column 8 of the enemy's row in the system enemy table and is added once
        // per kill.
        GOs[position].GetComponent<Self_shaking>().act(0.03f, 50);
        //update JP
        JP += int.Parse(AF.Sys.Enemy()[GOs[position].GetComponent<EnemyAnimator>().EnemyID][8]);
        // RenewInfo receives PlainName rather than Name, unlike the on-screen message.
        yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(70) + CurrentEnemy.Name));
        AF.MC.RenewInfo(CurrentStaff.PlainName + AF.MC.GetString(276) + CurrentEnemy.Name);
        // The object is destroyed only after the first message has finished, so the shake above
        // stays visible while it shows.
        Destroy(GOs[position]);
        yield return StartCoroutine(ShowText(CurrentEnemy.Name + AF.MC.GetString(71)));
        //get items
        PutEnemyIntoInventory(enemyID);
        // Tutorial step 9 moves on to 10 only for enemy 2, and only once the count at
        // StuffEnemy[2][2] reaches 3.
        CheckEnemyAchievement(enemyID);
        //check tutorial
        if (enemyID == 2 && AF.User.user.tutorial == 9 && int.Parse(AF.User.user.StuffEnemy[2][2]) >= 3)
        {
            AF.User.user.tutorial = 10;
            AF.MC.StopShowingTutor();
            AF.MC.SetTutorUI(32);
            AF.UI_s.tutorial(3);
        }
    }
    /// <summary>
    /// Spawns a particle effect under the adventure object for itemID. It does nothing when the
    /// adventure page isn't open, so coroutines that keep running off-page spawn nothing.
    /// </summary>
    void InstanPartical(GameObject P, Vector3 Position)
    {
        if (!AF.OnAdvanturePage)
        {
            return;
        }
        var part = Instantiate(P, Position, Quaternion.identity);
        part.transform.SetParent(UA.Advanture[itemID].transform);
        Prefabs.Add(part);
    }

    /// <summary>
    /// Sizes and colours both HP bars from the HP fraction of CurrentStaff and CurrentEnemy.
    /// Negative fractions are clamped to 0.
    /// </summary>
    void RenewHPbar()
    {
        // Attribute[0] is the maximum HP. For example, HP 30 of 100 gives 0.3, which falls in the
        // yellow band of the checks below.
        float hpbar0 = ((float)CurrentStaff.HP) / ((float)CurrentStaff.Attribute[0]);
        float hpbar1 = ((float)CurrentEnemy.HP) / ((float)CurrentEnemy.Attribute[0]);
        if (hpbar0 < 0)
        {
            hpbar0 = 0;
        }
        if (hpbar1 < 0)
        {
            hpbar1 = 0;
        }
        //staff
        if (hpbar0 == 1)
        {
            // The staff bar is hidden only at exactly full HP and shown for any lower value.
            UA.HPbar0[itemID].transform.parent.gameObject.SetActive(false);
        }
        else
        {
            UA.HPbar0[itemID].transform.parent.gameObject.SetActive(true);
            UA.HPbar0[itemID].transform.parent.transform.position = UA.AdvantureBase[itemID].transform.position + StaffPosition_normal + ScreenPosition + new Vector3(0, -5, 0);
            UA.HPbar0[itemID].transform.localScale = new Vector3(hpbar0, 1, 1);
            // The CraftControl bar1_rate mirrors the staff bar's scale and colour, so the two
            // always match.
            GetComponent<CraftControl>().bar1_rate.transform.localScale = new Vector3(hpbar0, 1, 1);
            // 0.25 and below is red, above 0.25 up to 0.5 is yellow, and anything higher is green.
            if (hpbar0 <= 0.25)
            {
                UA.HPbar0[itemID].GetComponent<SpriteRenderer>().color = Color.red;
                GetComponent<CraftControl>().bar1_rate.GetComponent<SpriteRenderer>().color = Color.red;
            }
            else if (hpbar0 <= 0.5)
            {
                UA.HPbar0[itemID].GetComponent<SpriteRenderer>().color = Color.yellow;
                GetComponent<CraftControl>().bar1_rate.GetComponent<SpriteRenderer>().color = Color.yellow;
            }
            else
            {
                UA.HPbar0[itemID].GetComponent<SpriteRenderer>().color = Color.green;
                GetComponent<CraftControl>().bar1_rate.GetComponent<SpriteRenderer>().color = Color.green;
            }
        }
        //enemy
        if (hpbar1 == 0)
        {
            // At zero the enemy bar is not hidden at once: HPbar1delay empties it and hides it
            // half a second later.
            StartCoroutine(HPbar1delay());
        }
        else
        {
            UA.HPbar1[itemID].transform.parent.gameObject.SetActive(true);
            // The enemy bar is placed from ItemLocations[2], while the staff bar above uses
            // StaffPosition_normal. Both get the same screen offset and are shifted 5 units down.
            UA.HPbar1[itemID].transform.parent.transform.position = UA.AdvantureBase[itemID].transform.position + ItemLocations[2] + ScreenPosition + new Vector3(0, -5, 0);
            UA.HPbar1[itemID].transform.localScale = new Vector3(hpbar1, 1, 1);
            if (hpbar1 <= 0.25)
            {
                UA.HPbar1[itemID].GetComponent<SpriteRenderer>().color = Color.red;
            }
            else if (hpbar1 <= 0.5)
            {
                UA.HPbar1[itemID].GetComponent<SpriteRenderer>().color = Color.yellow;
            }
            else
            {
                UA.HPbar1[itemID].GetComponent<SpriteRenderer>().color = Color.green;
            }
        }
    }

    /// <summary>
    /// Spawns hit effects 0.2 seconds apart, two normally and four on a critical hit. Each one is
    /// jittered by an integer offset from -5 to 4 on each axis.
    /// </summary>
    IEnumerator ShowHits(GameObject receiver, bool critical)
    {
        int hits = 2;
        if (critical)
        {
            hits = 4;
        }
        for (int i = 0; i < hits; i++)
        {
            var hit = Instantiate(AF.item.Hit, receiver.transform.position + new Vector3(0, 15, 0) + new Vector3(Random.Range(-5, 5), Random.Range(-5, 5), 0), Quaternion.identity);
            Prefabs.Add(hit);
            hit.transform.parent = UA.AdvantureBase[itemID].transform;
            yield return new WaitForSeconds(0.2f);
        }
    }
    /// <summary>
    /// Shows the skill icon over the user and announces the skill. The text uses the skill name in
    /// the current language, wrapped in a rich-text colour tag.
    /// </summary>
    IEnumerator ShowSkill(int skillID, StaffClass User, GameObject UserGO)
    {
        // The name is built before the remap below, so skills 104 to 106 show their own name but a
        // sprite picked by the user's magic0.
        string sk = "<color=#ffa500ff>" + AF.Sys.Skill()[skillID][AF.LanguageSetting] + "</color>";
        var showskill = Instantiate(AF.item.Status_prefab, UserGO.transform.position + new Vector3(0, 15, 0), Quaternion.identity);
        Prefabs.Add(showskill);
        //skill change
        if (skillID == 104 || skillID == 105 || skillID == 106)
        {
            int m0 = User.magic0;
            if (m0 == 0)
            {
                // With magic0 of 0, skills 104, 105 and 106 map to sprites 101, 102 and 103.
                skillID = skillID - 104 + 101;
            }
            else
            {
                // Otherwise each magic0 value above 0 takes a block of three sprites starting at
                // 150. For example, skill 105 with magic0 2 gives 1 + 3 + 150 = 154.
                skillID = skillID - 104 + ((m0 - 1) * 3) + 150;
            }
        }
        showskill.GetComponent<SpriteRenderer>().sprite = AF.item.Skills[skillID];
        showskill.GetComponent<Self_SizeUpFade>().act();
        yield return StartCoroutine(ShowText(User.Name + AF.MC.GetString(126) + sk));
    }

    /// <summary>
    /// Waits half a second, then floats a miss marker upward by 10 units and shows one of the
    /// messages 134 to 137, chosen at random. The receiver shakes only after that text finishes.
    /// </summary>
    IEnumerator ShowMiss(GameObject receiver, string RecvName)
    {
        yield return new WaitForSeconds(0.5f);
        var miss = Instantiate(AF.item.Miss, receiver.transform.position + new Vector3(0, 15, 0), Quaternion.identity);
        Prefabs.Add(miss);
        miss.transform.SetParent(UA.AdvantureBase[itemID].transform);
        miss.GetComponent<Self_moveLerp>().act(receiver.transform.position + new Vector3(0, 15, 0), receiver.transform.position + new Vector3(0, 25, 0), 1);
        yield return StartCoroutine(ShowText(RecvName + AF.MC.GetString(Random.Range(134, 138))));
        receiver.GetComponent<Self_shaking>().act(0.5f, 1);
    }
    /// <summary>
    /// Applies and displays damage. It changes the damage for certain staff IDs and caps it, may
    /// block a lethal hit, then lowers HP through ChangeSCHP and reports the result.
    /// </summary>
    IEnumerator ShowGetHurt(GameObject receiver, StaffClass ProvSC, StaffClass ReceSC, bool critical, int damage, bool reversed)
    {
        // While status 34 is active, damage is turned into healing. The reversed flag passed on
        // keeps ShowGetHeal from sending it back here, and ShowGetHeal uses the same flag on its
        // way here, so the two can't loop.
        if(ReceSC.Status[34] > 0 && !reversed)
        {
            yield return StartCoroutine(ShowGetHeal(receiver, ReceSC, damage, true));
            yield break;
        }
        if (ProvSC.Staff && !ReceSC.Staff)
        {
            if (ProvSC.StaffID == 45)
            {
                if (ReceSC.BOSS)
                {
                    // Adding 0.5 before the int cast rounds the result for positive damage. For
                    // example, 55 × 1.1 = 60.5, plus 0.5 gives 61.
                    damage = (int)((((float)damage) * 0.9f) + 0.5f);
                }
                else
                {
                    damage = (int)((((float)damage) * 1.1f) + 0.5f);
                }
            }
        }
        else if (ReceSC.Staff && !ProvSC.Staff && ReceSC.StaffID == 19)
        {
            // This reduction applies only when a non-staff attacker hits a staff member with
            // StaffID 19.
            damage = (int)((((float)damage) * 0.9f) + 0.5f);
        }
        // The 999 cap is skipped only when the attacker has skill 205.
        if (damage > 999 && !ProvSC.skills.Contains(205))
        {
            damage = 999;
        }
        // The number is parented under the Info object's parent, so it is drawn on the UI canvas
        // rather than in the world.
        var damagegt = Instantiate(AF.item.Damage, receiver.transform.position + new Vector3(0, 25, 0), Quaternion.identity);
        Prefabs.Add(damagegt);
        damagegt.transform.SetParent(UA.Info[itemID].transform.parent.transform);
        damagegt.GetComponent<Text>().text = damage.ToString();
        if (critical)
        {
            damagegt.GetComponent<Text>().fontSize = 25;
            damagegt.GetComponent<Outline>().effectColor = Color.red;
        }
        else
        {
            damagegt.GetComponent<Text>().fontSize = 14;
            damagegt.GetComponent<Outline>().effectColor = Color.black;        
        }
        damagegt.GetComponent<Self_moveLerp>().act(receiver.transform.position + new Vector3(0, 25, 0), receiver.transform.position + new Vector3(0, 10, 0), 1);
        //151, you blocked the attack
        if (damage >= ReceSC.HP)
        {
            // A block is possible only when this hit would bring HP to zero or below, the receiver
            // has skill 260 and holds a shield in either hand. Random.Range(0, 100) returns 0 to
            // 99, so the chance is 30%.
            if (ReceSC.skills.Contains(260))
            {
                if (ReceSC.LeftShield || ReceSC.RightShield)
                {
                    if (Random.Range(0, 100) < 30)
                    {
                        if (ReceSC.LeftShield)
                        {
                            // A blocked hit exits before ChangeSCHP, so no HP is lost and no
                            // damage is recorded for the achievement.
                            yield return StartCoroutine(ShowSkill(260, ReceSC, receiver));
                            yield return new WaitForSeconds(0.5f);
                            InstanPartical(AF.item.Partical_Advanture[55], receiver.transform.position + new Vector3(0, 15, 0));
                            yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(151)));
                            yield break;
                        }
                        else if(ReceSC.RightShield)
                        {
                            yield return StartCoroutine(ShowSkill(260, ReceSC, receiver));
                            yield return new WaitForSeconds(0.5f);
                            InstanPartical(AF.item.Partical_Advanture[55], receiver.transform.position + new Vector3(0, 15, 0));
                            yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(151)));
                            yield break;
                        }
                    }
                }
            }
        }
        // The damage counted for the achievement is the value after the multipliers and the cap,
        // and it is counted even when ChangeSCHP ends with a revive.
        yield return StartCoroutine(ChangeSCHP(ReceSC, -damage, receiver));
        //achievement
        AF.ach.SetDamage(damage);
        receiver.GetComponent<Self_shaking>().act(0.03f, 3); ;
        if (damage == 0)
        {
            // A self-hit, with the same name and StaffID, gets the short message. Otherwise it is
            // followed by one of the messages 130 to 133, chosen at random.
            if (ProvSC.Name == ReceSC.Name && ProvSC.StaffID == ReceSC.StaffID)
            {
                yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(129)));
            }
            else
            {
                yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(129) + "," + ReceSC.Name + AF.MC.GetString(Random.Range(130, 134))));
            }           
        }
        else if (!critical)
        {
            yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(83) + damage.ToString() + AF.MC.GetString(84)));
        }
        else
        {
            yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(83) + damage.ToString() + AF.MC.GetString(85)));
        }
        //set back sprite/ color
        try
        {
            // Receivers without a SpriteRenderer throw here, and the catch resets their UI Image
            // instead. This covers both world-sprite and UI receivers.
            receiver.GetComponent<SpriteRenderer>().color = Color.white;
        }
        catch
        {
            receiver.GetComponent<Image>().color = Color.white;
        }
        damage = 0;
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Like ShowGetHurt, but without the status-34 reversal, the staff multipliers, the 999 cap or
    /// the achievement update. It also shows a larger critical number and tints the receiver red
    /// while the message shows.
    /// </summary>
    IEnumerator InstantKill(GameObject receiver, StaffClass ProvSC, StaffClass ReceSC, bool critical, int damage)
    {
        var damagegt = Instantiate(AF.item.Damage, receiver.transform.position + new Vector3(0, 25, 0), Quaternion.identity);
        Prefabs.Add(damagegt);
        damagegt.transform.SetParent(UA.Info[itemID].transform.parent.transform);
        damagegt.GetComponent<Text>().text = damage.ToString();
        if (critical)
        {
            damagegt.GetComponent<Text>().fontSize = 30;
            damagegt.GetComponent<Outline>().effectColor = Color.red;
        }
        else
        {
            damagegt.GetComponent<Text>().fontSize = 14;
            damagegt.GetComponent<Outline>().effectColor = Color.black;
        }

        damagegt.GetComponent<Self_moveLerp>().act(receiver.transform.position + new Vector3(0, 25, 0), receiver.transform.position + new Vector3(0, 10, 0), 1);
        //151, you blocked the attack
        if (damage >= ReceSC.HP)
        {
            if (ReceSC.skills.Contains(260))
            {
                if (ReceSC.LeftShield || ReceSC.RightShield)
                {
                    // There is a single shield branch here: either hand gives the same 30% block
                    // and skips the HP change.
                    if (Random.Range(0, 100) < 30)
                    {
                        yield return StartCoroutine(ShowSkill(260, ReceSC, receiver));
                        yield return new WaitForSeconds(0.5f);
                        InstanPartical(AF.item.Partical_Advanture[55], receiver.transform.position + new Vector3(0, 15, 0));
                        yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(151)));
                        yield break;
                    }
                }
            }
        }
        yield return StartCoroutine(ChangeSCHP(ReceSC, -damage, receiver));
        receiver.GetComponent<Self_shaking>().act(0.03f, 3); ;
        //set red
        try
        {
            // The tint is applied after the HP change and shake, and is reset to white once the
            // message finishes.
            receiver.GetComponent<SpriteRenderer>().color = new Color(1, 0.5f, 0.5f, 1);
        }
        catch
        {
            receiver.GetComponent<Image>().color = new Color(1, 0.5f, 0.5f, 1);
        }
        if (damage == 0)
        {
            if (ProvSC.Name == ReceSC.Name && ProvSC.StaffID == ReceSC.StaffID)
            {
                yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(129)));
            }
            else
            {
                yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(129) + "," + ReceSC.Name + AF.MC.GetString(Random.Range(130, 134))));
            }
        }
        else if (!critical)
        {
            yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(83) + damage.ToString() + AF.MC.GetString(84)));
        }
        else
        {
            yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(83) + damage.ToString() + AF.MC.GetString(85)));
        }
        //set back sprite/ color
        try
        {
            receiver.GetComponent<SpriteRenderer>().color = Color.white;
        }
        catch
        {
            receiver.GetComponent<Image>().color = Color.white;
        }
        damage = 0;
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Shows a green heal number rising from the receiver, raises HP through ChangeSCHP and tints
    /// the receiver dark green until the message is done. Under status 34 without reversed, it
    /// redirects to ShowGetHurt with the receiver as its own attacker, so the self-hit message is
    /// used when the amount is 0.
    /// </summary>
    IEnumerator ShowGetHeal(GameObject receiver, StaffClass ReceSC, int heal, bool reversed)
    {
        if(ReceSC.Status[34] > 0 && !reversed)
        {
            yield return StartCoroutine(ShowGetHurt(receiver, ReceSC, ReceSC, false, heal, true));
            yield break;
        }
        var damagegt = Instantiate(AF.item.Damage, receiver.transform.position + new Vector3(0, 10, 0), Quaternion.identity);
        Prefabs.Add(damagegt);
        damagegt.transform.SetParent(UA.Info[itemID].transform.parent.transform);
        damagegt.GetComponent<Text>().text = heal.ToString();
        damagegt.GetComponent<Text>().fontSize = 14;
        damagegt.GetComponent<Outline>().effectColor = Color.green;
        damagegt.GetComponent<Self_moveLerp>().act(receiver.transform.position + new Vector3(0, 10, 0), receiver.transform.position + new Vector3(0, 15, 0), 1);
        // HP is added before the message, so the bars already show the new value while the text
        // plays.
        yield return StartCoroutine(ChangeSCHP(ReceSC, heal, receiver)); 
        try
        {
            receiver.GetComponent<SpriteRenderer>().color = new Color(0, 0.5f, 0, 1);
        }
        catch
        {
            receiver.GetComponent<Image>().color = new Color(0, 0.5f, 0, 1);
        }
        yield return StartCoroutine(ShowText(ReceSC.Name + AF.MC.GetString(127) + heal.ToString() + " " + AF.MC.GetString(314) + "!"));
        try
        {
            receiver.GetComponent<SpriteRenderer>().color = Color.white;
        }
        catch
        {
            receiver.GetComponent<Image>().color = Color.white;
        }
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Applies a status through AF.RS, passing the class by ref, then announces it with the status
    /// name in the current language.
    /// </summary>
    IEnumerator PutStatusIntoSC(StaffClass SC, int statusCode, int Last)
    {
        AF.RS.PutStatusIntoStuffClass(ref SC, statusCode, Last);
        yield return StartCoroutine(ShowText(SC.Name + AF.MC.GetString(141) + AF.Sys.Status()[statusCode][AF.LanguageSetting] + AF.MC.GetString(142)));
    }
    /// <summary>
    /// Changes HP by a signed amount and keeps the result between 0 and Attribute[0]. It then
    /// redraws both bars and may revive a holder of skill 268.
    /// </summary>
    IEnumerator ChangeSCHP(StaffClass SC, int HP, GameObject SCGO)
    {
        //Wood
        if (SC.skills.Contains(236) || SC.skills.Contains(237))
        {
            // hpafter repeats the clamp below, because the attribute scaling needs the new HP
            // before SC.HP is overwritten.
            int hpafter = 0;
            if (SC.HP + HP <= 0)
            {
                hpafter = 0;
            }
            else if (SC.HP + HP > SC.Attribute[0])
            {
                hpafter = SC.Attribute[0];
            }
            else
            {
                hpafter = SC.HP + HP;
            }
            // These hold the missing-HP fraction: 0 at full HP and 1 at zero.
            float hpratebefore = 1 - ((float)SC.HP) / ((float)SC.Attribute[0]);
            float hprateafter = 1 - ((float)hpafter) / ((float)SC.Attribute[0]);
            //elf
            if (SC.skills.Contains(236))
            {
                // The old multiplier (1 + 3 × missing) is divided out to get the base value, then
                // the new multiplier is applied, rounding at each step. For example, Attribute[1]
                // 20 at full HP that drops to half of max: 20 / 1 = 20, then 20 × 2.5 = 50.
                SC.Attribute[1] = (int)((int)((float)SC.Attribute[1] / ((1 + 3 * hpratebefore)) + 0.5f) * (1 + 3 * hprateafter) + 0.5f);
            }
            //phoenix
            if (SC.skills.Contains(237))
            {
                // Same method for Attribute[4] with the multiplier (1 + missing), which reaches at
                // most double at zero HP.
                SC.Attribute[4] = (int)((int)((float)SC.Attribute[4] / (1 + 1 * hpratebefore) + 0.5f) * (1 + 1 * hprateafter) + 0.5f);
            }
        }
        // The clamp means overhealing stops at max and overkill stops at 0, with no negative HP.
        if (SC.HP + HP <= 0)
        {
            SC.HP = 0;
        }
        else if (SC.HP + HP > SC.Attribute[0])
        {
            SC.HP = SC.Attribute[0];
        }
        else
        {
            SC.HP += HP;
        }
        RenewHPbar();
        if (SC.HP == 0)
        {
            if (SC.skills.Contains(268))
            {
                // A 50% chance, from Random.Range(0, 100) < 50, to survive at 1 HP. The bars are
                // redrawn again so they show the revived value.
                if (Random.Range(0, 100) < 50)
                {
                    yield return StartCoroutine(ShowSkill(268, SC, SCGO));
                    InstanPartical(AF.item.Partical_Advanture[53], SCGO.transform.position + new Vector3(0, 15, 0));
                    SC.HP = 1;
                    RenewHPbar();
                }
            }
        }
    }

    /// <summary>
    /// Empties the enemy bar at once and hides it 0.5 seconds later, so the empty bar is visible
    /// briefly.
    /// </summary>
    IEnumerator HPbar1delay()
    {
        UA.HPbar1[itemID].transform.localScale = new Vector3(0, 1, 1);
        yield return new WaitForSeconds(0.5f);
        UA.HPbar1[itemID].transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Mines the current node, growing the total delay with the node's sprite count, then may grant
    /// random stat points and hands out loot.
    /// </summary>
    IEnumerator mineAct()
    {
        if (MoveBack)
        {
            // StopAllCoroutines also stops any coroutine of this component that is waiting on this
            // one, so the move-back flow takes over completely.
            StopAllCoroutines();
            StartCoroutine(MoveBackCoroutine());
            yield break;
        }
        yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(67) + AF.MC.GetString(78)));
        // There is one stage per sprite after the first. Each stage is three swings followed by
        // MineAndTree.act(), so 4 sprites give 3 stages and 9 swings.
        for (int i0 = 0; i0 < GOs[position].GetComponent<MineAndTree>().Sprites.Count - 1; i0++)
        {
            for (int i1 = 0; i1 < 3; i1 ++)
            {
                //waving
                yield return new WaitForSeconds(0.5f);
                characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = false;
                characterAnimator.LeftHandWeapon.GetComponentInChildren<Weaponwave>().shield = false;
                Sprite pic;
                // The assist item decides which tool sprite is swung. Any value other than 738 or
                // 739 uses 737.
                if (assistItem == 738)
                {
                    pic = AF.item.GearList[738];
                }
                else if (assistItem == 739)
                {
                    pic = AF.item.GearList[739];
                }
                else
                {
                    pic = AF.item.GearList[737];
                }
                characterAnimator.ItemGrabWave(0.4f, true, false, true, pic);
                //audio
                yield return new WaitForSeconds(0.2f);
                // The sound starts 0.2 seconds into the swing and the node shakes at the same
                // time, so the hit lines up with the animation.
                var a = Instantiate(AF.item.AudioAdvanture[3], Staff.transform.position, Quaternion.identity);
                AF.MC.PlayAudioAdvanture(a.GetComponent<AudioSource>());
                GOs[position].GetComponent<Self_shaking>().act(0.03f, 3);
            }
            yield return new WaitForSeconds(0.5f);
            GOs[position].GetComponent<MineAndTree>().act();
        }
        //wolf:
        if (CurrentStaff.skills.Contains(267))
        {
            string sk = null;
            int[] showinfo = new int[5];
            // Each of the 25 points goes to a random one of Attribute[1] to Attribute[5], since
            // Random.Range(1, 6) returns 1 to 5. showinfo keeps the counts with index shifted down
            // by one for the message.
            for (int i = 0; i < 25; i++)
            {
                int randompoint = Random.Range(1, 6);
                CurrentStaff.Attribute[randompoint]++;
                showinfo[randompoint - 1] += 1;
            }
            for (int x = 0; x < 5; x++)
            {
                if (showinfo[x] > 0)
                {
                    // The label for attribute x + 1 is string 315 + x. sk starts as null, and
                    // concatenation treats null as empty, so the message lists only the attributes
                    // that gained points.
                    sk = sk + AF.MC.GetString(314 + 1 + x) + "+" + showinfo[x].ToString() + " ";
                }
            }
            yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(121) + sk));
        }

        PutTreeMineChestIntoInventory("mine");
        yield return new WaitForSeconds(0.5f);
    }
    /// <summary>
    /// Same sequence as mineAct, with a different message, tool sprites 740 to 742 and sound 4, and
    /// it passes "tree" to the loot step.
    /// </summary>
    IEnumerator treeAct()
    {
        if (MoveBack)
        {
            StopAllCoroutines();
            StartCoroutine(MoveBackCoroutine());
            yield break;
        }
        yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(67) + AF.MC.GetString(79)));
        for (int i0 = 0; i0 < GOs[position].GetComponent<MineAndTree>().Sprites.Count - 1; i0++)
        {
            for (int i1 = 0; i1 < 3; i1++)
            {
                //waving
                yield return new WaitForSeconds(0.5f);
                characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = false;
                characterAnimator.LeftHandWeapon.GetComponentInChildren<Weaponwave>().shield = false;
                Sprite pic;
                // Any assist item other than 741 or 742 uses the default sprite 740.
                if (assistItem == 741)
                {
                    pic = AF.item.GearList[741];
                }
                else if (assistItem == 742)
                {
                    pic = AF.item.GearList[742];
                }
                else
                {
                    pic = AF.item.GearList[740];
                }
                characterAnimator.ItemGrabWave(0.4f, true, false, true, pic);
                //audio
                yield return new WaitForSeconds(0.2f);
                var a = Instantiate(AF.item.AudioAdvanture[4], Staff.transform.position, Quaternion.identity);
                AF.MC.PlayAudioAdvanture(a.GetComponent<AudioSource>());
                GOs[position].GetComponent<Self_shaking>().act(0.03f, 3);
            }
            yield return new WaitForSeconds(0.5f);
            GOs[position].GetComponent<MineAndTree>().act();
        }
        //wolf:
        if (CurrentStaff.skills.Contains(267))
        {
            string sk = null;
            int[] showinfo = new int[5];
            for (int i = 0; i < 25; i++)
            {
                // Same 25-point spread over Attribute[1] to Attribute[5] as in mineAct.
                int randompoint = Random.Range(1, 6);
                CurrentStaff.Attribute[randompoint]++;
                showinfo[randompoint - 1] += 1;
            }
            for (int x = 0; x < 5; x++)
            {
                if (showinfo[x] > 0)
                {
                    sk = sk + AF.MC.GetString(314 + 1 + x) + "+" + showinfo[x].ToString() + " ";
                }
            }
            yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(121) + sk));
        }
        PutTreeMineChestIntoInventory("tree");
        yield return new WaitForSeconds(0.5f);
    }
    /// <summary>
    /// Opens a chest: a hand animation plus the chest's own act(), a 2-second wait, a laugh
    /// animation, then loot and a 1-second pause.
    /// </summary>
    IEnumerator chestAct()
    {
        if (MoveBack)
        {
            StopAllCoroutines();
            StartCoroutine(MoveBackCoroutine());
            yield break;
        }
        yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(67) + AF.MC.GetString(80)));
        //show text
        AF.MC.RenewInfo(CurrentStaff.PlainName + AF.MC.GetString(67) + AF.MC.GetString(80));
        //break chest
        characterAnimator.Animate_start(1, "right_hand");
        // The loot step waits until the chest animation has had 2 seconds to play.
        GOs[position].GetComponent<Chest_Adv>().act();
        yield return new WaitForSeconds(2f);
        characterAnimator.Animate_start(1, "laugh");

        PutTreeMineChestIntoInventory("chest");
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Eats the food object. The food name is looked up by its FoodID in the current language.
    /// </summary>
    IEnumerator foodAct()
    {
        if (MoveBack)
        {
            StopAllCoroutines();
            StartCoroutine(MoveBackCoroutine());
            yield break;
        }
        yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(67) + AF.MC.GetString(81) + AF.Sys.Food()[GOs[position].GetComponent<FoodID>().ID][AF.LanguageSetting]));
        //vege skill
        if (CurrentStaff.skills.Contains(261))
        {
            // With skill 261 the coroutine ends after this message, without eating. The food
            // object is not destroyed and stays in place.
            yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(106)));
            yield break;
        }
        //chef skill 1/2 times
        int times = 1;
        // Skill 262 repeats the whole eat pass, including the food effect and the skill 265 bonus.
        if (CurrentStaff.skills.Contains(262))
        {
            times = 2;
        }
        for (int i = 1; i <= times; i++)
        {
            //animation
            characterAnimator.Animate_start(1, "right_hand");
            // The food is drawn at sorting order 3 and moved next to the held weapon, offset by
            // (4, -5), so it shows in the character's hand.
            GOs[position].GetComponent<SpriteRenderer>().sortingOrder = 3;
            GOs[position].transform.position = characterAnimator.LeftHandWeapon.transform.position + new Vector3(4, -5f, 0);
            GOs[position].GetComponent<Self_shaking>().act(0.5f, 3);

            //audio
            var a = Instantiate(AF.item.AudioAdvanture[5], Staff.transform.position, Quaternion.identity);
            AF.MC.PlayAudioAdvanture(a.GetComponent<AudioSource>());
            yield return new WaitForSeconds(0.5f);
            //act
            yield return StartCoroutine(PutFoodAffectToStaff());
            //pig skill
            if (CurrentStaff.skills.Contains(265))
            {
                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(105)));
                for (int i0 = 1; i0 < 6; i0++)
                {
                    // Attribute[1] to Attribute[5] each grow by 10%, truncated. For example, 47 ×
                    // 1.1 = 51.7 becomes 51, and values of 9 or less don't change.
                    CurrentStaff.Attribute[i0] = (int)(((float)CurrentStaff.Attribute[i0]) * 1.1f);
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
        characterAnimator.Animate_start(1, "right_still");
        // The food object is removed only after every pass, and only when skill 261 didn't end the
        // coroutine early.
        Destroy(GOs[position]);
    }

    /// <summary>
    /// Rolls the drops for a defeated enemy from three item columns in its table row. It marks each
    /// tier as discovered the first time it drops and adds all the items in one call.
    /// </summary>
    void PutEnemyIntoInventory(int EnemyID)
    {
        List<int> items = new List<int>();
        // The drop rates are copied, so the assist-item bonus below doesn't change the shared
        // AF.EnemyDropRate.
        List<int> droprate = new List<int>(AF.EnemyDropRate);
        int rolltimes = 3;
        //assis item
        if (assistItem == 746)
        {
            rolltimes = 4;
        }
        else if (assistItem == 747)
        {
            rolltimes = 5;
        }
        else if (assistItem == 748)
        {
            // Assist item 748 adds 25 points to both better tiers instead of adding rolls. Only
            // one of 746, 747 and 748 can apply.
            droprate[2] += 25;
            droprate[1] += 25;
        }
        //TutorialA
        if (AdvID == 29 && AF.User.user.tutorial == 99 && EnemyID == 77)
        {
            // In this tutorial case the column-11 item is added outside the rolls, so it always
            // drops.
            items.Add(int.Parse(AF.Sys.Enemy()[EnemyID][11]));
            if (AF.User.user.EnemyAvailable[EnemyID][3] == 0.ToString())
            {
                AF.User.user.EnemyAvailable[EnemyID][3] = 1.ToString();
            }
        }
        for (int i = 0; i < rolltimes; i++)
        {
            // rolldice is 0 to 99. Attribute[4] / 500 is integer division, so the multiplier is 1
            // below 500, 2 from 500 to 999, and so on.
            int rolldice = Random.Range(0, 100);
            // For example, with rates of 5 and 20 and Attribute[4] at 600, the multiplier is 2. A
            // roll under 10 gives column 11, under 50 gives column 10, and anything else gives
            // column 9.
            if (rolldice < droprate[2] * (CurrentStaff.Attribute[4] / 500 + 1))
            {
                items.Add(int.Parse(AF.Sys.Enemy()[EnemyID][11]));
                if (AF.User.user.EnemyAvailable[EnemyID][3] == 0.ToString())
                {
                    AF.User.user.EnemyAvailable[EnemyID][3] = 1.ToString();
                }
            }
            else if (rolldice < (droprate[2] + droprate[1]) * (CurrentStaff.Attribute[4] / 500 + 1))
            {
                items.Add(int.Parse(AF.Sys.Enemy()[EnemyID][10]));
                if (AF.User.user.EnemyAvailable[EnemyID][2] == 0.ToString())
                {
                    AF.User.user.EnemyAvailable[EnemyID][2] = 1.ToString();
                }
            }
            else
            {
                // The column-9 item is the fallback, so every roll adds exactly one item.
                items.Add(int.Parse(AF.Sys.Enemy()[EnemyID][9]));
                if (AF.User.user.EnemyAvailable[EnemyID][1] == 0.ToString())
                {
                    AF.User.user.EnemyAvailable[EnemyID][1] = 1.ToString();
                }
            }
        }
        // The items are added in one batch after all the rolls. The tutorial drop makes that batch
        // one item larger.
        AdditemIntoInventory(items);
    }


}
