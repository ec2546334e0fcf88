/*
 * Resolves one magic skill between the current staff member and the current enemy as a coroutine.
 * `IsStaff` and `hitself` pick the caster and target, and their objects are `Staff` and
 * `GOs[position]`. A target with status slot 22 above zero can bounce an attack or disturb skill
 * back through a recursive call with the sides swapped, unless the caster has skill 349, which
 * doubles the damage instead. A switch on `skillID` then plays particles and either sends a damage
 * or heal value to `MagicAttackHitResult`, applies statuses through `PutStatusIntoSC`, or rewrites
 * magic fields. Afterwards it ends the animation, handles skill 269 and knockouts, and may start a
 * counter through `FightAct`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public partial class AdvantureControl
{
    IEnumerator MagicSkills(bool IsStaff, bool hitself, int ReflectNum, int skillID,bool conter)
    {
        // Damage multiplier for the offensive cases; it is raised to 2 only by skill 349. Heals
        // and statuses never read it.
        float rate = 1.0f;
        // These fresh instances are placeholders; every branch below replaces both with
        // `CurrentStaff` or `CurrentEnemy`.
        StaffClass Provider = new StaffClass();
        StaffClass Receiver = new StaffClass();
        GameObject ProvGO;
        GameObject ReceGO;
        if (IsStaff)//主戰方施展技能
        {
            Provider = CurrentStaff;
            ProvGO = Staff;
            if (hitself)//對自己施展技能
            {
                Receiver = Provider;
                ReceGO = ProvGO;
            }
            else//對敵方施展技能
            {
                Receiver = CurrentEnemy;
                // The enemy's scene object is the entry of `GOs` at the current `position`, both
                // here and in the enemy branch.
                ReceGO = GOs[position];
            }

        }
        else//非戰鬥主體施展技能
        {
            Provider = CurrentEnemy;
            ProvGO = GOs[position];
            if (hitself)//對自己施展技能
            {
                Receiver = Provider;
                ReceGO = ProvGO;
            }
            else//對敵方施展技能
            {
                Receiver = CurrentStaff;
                ReceGO = Staff;
            }
        }

        yield return new WaitForSeconds(0.5f);

        // Reflection check: it applies only to IDs 101–107 and 118–120, and only when this call is
        // not a counter. Skill 117 is the case below that puts status 22 on its caster.
        if (Receiver.Status[22] > 0)
        {
            if ((skillID >= 101 && skillID <= 107) || (skillID >= 118 && skillID <= 120))
            {
                if (!conter)
                {
                    // Skill 349 is tested before `ReflectNum`, so the doubling applies even when
                    // no reflections are left.
                    if (Provider.skills.Contains(349))//靈魂的吶喊
                    {
                        InstanPartical(AF.item.Partical_Advanture[21], ReceGO.transform.position + new Vector3(0, 15, 0));
                        yield return StartCoroutine(ShowSkill(349, Provider,ProvGO));
                         rate = 2.0f;
                    }
                    else if (ReflectNum>0)
                    {
                        // The localized name comes from the skill table row for `skillID`, at the
                        // column given by `AF.LanguageSetting`, wrapped in a rich-text color tag.
                        string skillname = "<color=#ffa500ff>" + AF.Sys.Skill()[skillID][AF.LanguageSetting] + "</color>";
                        InstanPartical(AF.item.Partical_Advanture[21], ReceGO.transform.position + new Vector3(0, 15, 0));
                        yield return StartCoroutine(ShowText(Receiver.Name+AF.MC.GetString(140) +skillname));
                        ReflectNum--;
                        // The recursion swaps the caster side, keeps `hitself`, and passes
                        // `conter` as false. It repeats while the new target also has status 22.
                        // For example, `ReflectNum` 2 can bounce to 1 and then to 0, after which
                        // the skill lands.
                        yield return StartCoroutine(MagicSkills(!IsStaff,hitself,ReflectNum,skillID,false));
                        // Stops this level so the animation end, knockout checks and counter run
                        // only once, inside the recursive call.
                        yield break;
                    }
                }
               
            }
        }

        switch (skillID)
        {
            #region 攻擊型魔法
            case 101://Fire
            case 102://FireBall
            case 103://Inferno
                // 101 spawns one burst. 102 spawns three and 103 spawns five, each at an integer
                // offset of -10 to 9 on x and y, 0.2 s apart.
                if (skillID == 101) InstanPartical(AF.item.Partical_Advanture[20], ReceGO.transform.position + new Vector3(0, 15, 0));
                else if (skillID == 102) { for (int i = 0; i < 3; i++) { InstanPartical(AF.item.Partical_Advanture[20], ReceGO.transform.position + new Vector3(0, 15, 0) + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0)); yield return new WaitForSeconds(0.2f); } }
                else { for (int i = 0; i < 5; i++) { InstanPartical(AF.item.Partical_Advanture[20], ReceGO.transform.position + new Vector3(0, 15, 0) + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0)); yield return new WaitForSeconds(0.2f); } }
                int damage = 0;
                // Fixed damage scaled by `rate` and truncated: a FireBall doubled by skill 349
                // sends 200.
                if (skillID == 101) damage = 20;
                else if (skillID == 102) damage = 100;
                else damage = 500;
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(MagicAttackHitResult(ReceGO, ProvGO, Provider, Receiver, (int)(damage* rate), skillID,  ReflectNum));
                break;
            #endregion
            case 104://fire in stick
            case 105://FB in stick
            case 106://In in stick
                // With `magic0` at 0 the plain fire visuals play. Otherwise the prefab index is 21
                // + magic0*3, plus 0, 1 or 2 for skill 104, 105 or 106. For example, magic0 2 with
                // skill 105 uses index 28.
                if (Provider.magic0 == 0)
                {
                    if (skillID == 104) InstanPartical(AF.item.Partical_Advanture[20], ReceGO.transform.position + new Vector3(0, 15, 0));
                    else if (skillID == 105) { for (int i = 0; i < 3; i++) { InstanPartical(AF.item.Partical_Advanture[20], ReceGO.transform.position + new Vector3(0, 15, 0) + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0)); yield return new WaitForSeconds(0.2f); } }
                    else { for (int i = 0; i < 5; i++) { InstanPartical(AF.item.Partical_Advanture[20], ReceGO.transform.position + new Vector3(0, 15, 0) + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0)); yield return new WaitForSeconds(0.2f); } }
                }
                else
                {
                    if (skillID == 104)
                    {
                        if (IsStaff)
                        {
                            GameObject fire;
                            // The staff side spawns 15 units to its right. The enemy side spawns
                            // 15 units to its left and is turned 180° about y, so the effect
                            // points at the opponent.
                            fire = Instantiate(AF.item.Partical_Advanture[21 + (Provider.magic0 * 3)], ProvGO.transform.position + new Vector3(15, 15, 0), Quaternion.identity);
                            // Parented under `UA` and recorded in `Prefabs` with the other spawned
                            // effects.
                            fire.transform.parent = UA.transform;
                            Prefabs.Add(fire);
                        }
                        else
                        {
                            GameObject fire;
                            fire = Instantiate(AF.item.Partical_Advanture[21 + (Provider.magic0 * 3)], ProvGO.transform.position + new Vector3(-15, 15, 0), Quaternion.identity);
                            fire.transform.parent = UA.transform;
                            Prefabs.Add(fire);
                            fire.transform.rotation = Quaternion.Euler(0, 180, 0);
                        }

                    }
                    else if (skillID == 105)
                    {
                        if (IsStaff)
                        {
                            GameObject FB;
                            FB = Instantiate(AF.item.Partical_Advanture[21 + (Provider.magic0 * 3)+1], ProvGO.transform.position + new Vector3(15, 15, 0), Quaternion.identity);
                            FB.transform.parent = UA.transform;
                            Prefabs.Add(FB);
                        }
                        else
                        {
                            GameObject FB;
                            FB = Instantiate(AF.item.Partical_Advanture[21 + (Provider.magic0 * 3) + 1], ProvGO.transform.position + new Vector3(-15, 15, 0), Quaternion.identity);
                            FB.transform.parent = UA.transform;
                            Prefabs.Add(FB);
                            FB.transform.rotation = Quaternion.Euler(0, 180, 0);
                        }

                    }
                    else
                    {
                        GameObject In;
                        // Inferno spawns on the target itself, so it needs no side offset or flip.
                        In = Instantiate(AF.item.Partical_Advanture[21 + (Provider.magic0 * 3)+2], ReceGO.transform.position, Quaternion.identity);
                        In.transform.parent = UA.transform;
                        Prefabs.Add(In);
                    }
                }

                damage = 0;
                // Base power is 40, 100 or 200 plus an integer from `MATKmin0` up to but not
                // including `MATKmax0`. With MATK 10–20, skill 105 passes 110–119 along with the
                // caster's `magic0` element.
                if (skillID == 104) damage = AF.fomula.MagicDamageCalculat(Provider, Receiver, Provider.magic0, 40 + Random.Range(Provider.MATKmin0, Provider.MATKmax0));
                else if (skillID == 105) damage = AF.fomula.MagicDamageCalculat(Provider, Receiver, Provider.magic0, 100 + Random.Range(Provider.MATKmin0, Provider.MATKmax0));
                else damage = AF.fomula.MagicDamageCalculat(Provider, Receiver, Provider.magic0, 200 + Random.Range(Provider.MATKmin0, Provider.MATKmax0));
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(MagicAttackHitResult(ReceGO, ProvGO, Provider, Receiver, (int)(damage * rate), skillID,  ReflectNum));
                break;
            #region 特攻型魔法
            case 107://MH
                InstanPartical(AF.item.Partical_Advanture[42], ReceGO.transform.position);
                yield return new WaitForSeconds(0.5f);
                for (int i = 0; i < 5; i++) { InstanPartical(AF.item.Partical_Advanture[43], ReceGO.transform.position + new Vector3(0, 15, 0) + new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0)); yield return new WaitForSeconds(0.4f); }
                damage = 0;
                // MH passes element 0 and a base of 500 plus the same attack roll.
                damage = AF.fomula.MagicDamageCalculat(Provider, Receiver, 0, 500 + Random.Range(Provider.MATKmin0, Provider.MATKmax0));
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(MagicAttackHitResult(ReceGO, ProvGO, Provider, Receiver, (int)(damage * rate), skillID,  ReflectNum));
                break;
            #endregion
            #region 治療術
            case 108://cureI
            case 109://cureII
            case 110://cureIII
            case 111://cureIV
            case 112://cureV
                // Heals always use the caster as both sides, whatever `hitself` says, and ignore
                // `rate`.
                if (skillID == 108 || skillID == 109 || skillID == 110) InstanPartical(AF.item.Partical_Advanture[44], ProvGO.transform.position + new Vector3(0, 15, 0));
                else InstanPartical(AF.item.Partical_Advanture[45], ProvGO.transform.position + new Vector3(0, 15, 0));
                damage = 0;
                if (skillID == 108) damage = 50;
                else if (skillID == 109) damage = 200;
                else if (skillID == 110) damage = 600;
                else if (skillID == 111) damage = (int)(Provider.Attribute[0] * 0.5f + 0.5f);
                else damage = Provider.Attribute[0];
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(MagicAttackHitResult(ProvGO, ProvGO, Provider, Provider, damage, skillID, ReflectNum));
                break;
            #endregion
            #region 狀態型黑魔
            case 113://curse
            case 114://cursena
            case 115://blind
            case 116://slow
            case 117://depress
                // Every curse-type spell here lands on the caster, `Provider`. The status slots
                // are 113→18, 114→19, 115→20, 116→21 and 117→22, each with a third argument of 3.
                if (skillID == 113 || skillID == 115) InstanPartical(AF.item.Partical_Advanture[23], ProvGO.transform.position + new Vector3(0, 15, 0));
                else if (skillID == 117) InstanPartical(AF.item.Partical_Advanture[21], ProvGO.transform.position + new Vector3(0, 15, 0));
                else InstanPartical(AF.item.Partical_Advanture[22], ProvGO.transform.position + new Vector3(0, 15, 0));

                yield return new WaitForSeconds(0.5f);
                if (skillID == 113) yield return StartCoroutine(PutStatusIntoSC(Provider, 18, 3));
                else if (skillID == 115) yield return StartCoroutine(PutStatusIntoSC(Provider, 20, 3));
                else if (skillID == 114) yield return StartCoroutine(PutStatusIntoSC(Provider, 19, 3));
                else if (skillID == 116) yield return StartCoroutine(PutStatusIntoSC(Provider, 21, 3));
                else yield return StartCoroutine(PutStatusIntoSC(Provider, 22, 3));
                break;
            #endregion
            #region 狀態型機為
            case 118://disturb
                InstanPartical(AF.item.Partical_Advanture[47], ReceGO.transform.position + new Vector3(0, 15, 0));
                yield return new WaitForSeconds(0.5f);
                // The integer `Random.Range` excludes its maximum, so the third argument is 2, 3
                // or 4.
                yield return StartCoroutine(PutStatusIntoSC(Receiver, 3, Random.Range(2, 5)));
                break;
            case 119://blur
                InstanPartical(AF.item.Partical_Advanture[46], ReceGO.transform.position + new Vector3(0, 15, 0));
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(PutStatusIntoSC(Receiver, 7, 10));
                break;
            case 120://W-MU
                // W-MU is spawned at the caster like the side-dependent effects above. It is
                // flipped only when the enemy casts.
                GameObject w_mu = Instantiate(AF.item.Partical_Advanture[48], ProvGO.transform.position + new Vector3(0, 15, 0), Quaternion.identity);
                w_mu.transform.parent = UA.transform;
                Prefabs.Add(w_mu);
                if (!IsStaff) w_mu.transform.rotation = Quaternion.Euler(0, 180, 0);
                yield return new WaitForSeconds(0.5f);
                // Fourteen rolls, i = 0 to 13, each hitting at 15%, so about 2.1 statuses land on
                // average. i 7 uses slot 7 with 10, like blur. i 1 uses slot 1 with 1–2. i 0, 2–6
                // and 8–11 use slot i with 2–3. i 12 and 13 map to slots 16 and 17.
                for (int i = 0; i <= 13; i++)
                {
                    if (Random.Range(0, 100) < 15)
                    {
                        if (i == 7) yield return StartCoroutine(PutStatusIntoSC(Receiver, 7, 10));
                        else if (i == 1) yield return StartCoroutine(PutStatusIntoSC(Receiver, i, Random.Range(1, 3)));
                        else if (i <= 11) yield return StartCoroutine(PutStatusIntoSC(Receiver, i, Random.Range(2, 4)));
                        else yield return StartCoroutine(PutStatusIntoSC(Receiver, i + 4, Random.Range(2, 4)));

                    }
                }
                break;
            #endregion
            #region 狀態型白魔
            case 121:
            case 122://綠玉、太陽玉
                InstanPartical(AF.item.Partical_Advanture[49], ProvGO.transform.position + new Vector3(0, 15, 0));
                yield return new WaitForSeconds(0.5f);
                // Reads the target's `magic0`, while the changes below go to the caster. `num`
                // swaps it with its pair: even values step down and odd values step up, so 3→4 and
                // 4→3.
                int staffvalue = Receiver.magic0;
                int num = 0;
                if(Receiver.magic0 % 2 == 0)
                {
                    num = staffvalue-1;
                }
                else
                {
                    num = staffvalue +1;
                }

                // A value of 0 only shows message 146. Neither spell changes anything then.
                if (staffvalue == 0)
                {
                    yield return StartCoroutine(ShowText(AF.MC.GetString(146)));
                }
                else if (skillID == 121)
                {
                    // Only non-zero magic fields of the caster are replaced with `num`. If both
                    // were zero, message 144 is shown instead of the new element name, which is
                    // string 4+num.
                    for (int i = 0; i < 1; i++)
                    {
                        if (Provider.magic0 != 0) Provider.magic0 = num;
                        if (Provider.magic1 != 0) Provider.magic1 = num;
                        if (Provider.magic0 == 0 && Provider.magic1 == 0)
                        {
                            yield return StartCoroutine(ShowText(AF.MC.GetString(144)));
                        }
                        else
                        {
                            yield return StartCoroutine(ShowText(Provider.Name + AF.MC.GetString(145) + AF.MC.GetString(4 + num)));
                        }
                    }
                }
                else if(skillID == 122)
                {
                    // Folds the caster's other five MDEF slots into index staffvalue-1 without
                    // clearing them. For example, staffvalue 2 adds indices 0, 2, 3, 4 and 5 into
                    // index 1, for both min and max.
                    for (int i = 0; i < 6; i++)
                    {

                        if (i != staffvalue - 1)
                        {
                            Provider.MDEFmin[staffvalue - 1] += Provider.MDEFmin[i];
                            Provider.MDEFmax[staffvalue - 1] += Provider.MDEFmax[i];
                        }

                    }
                    yield return StartCoroutine(ShowText(Provider.Name + AF.MC.GetString(147) + AF.MC.GetString(4+staffvalue)));
                }
                break;
                #endregion

        }


        // Runs after every switch case, including unknown IDs, which only get the 0.5 s delay.
        MagicSkillsAnimatorEnd(IsStaff, 1);
        // The staff side is checked first. If it is still at 0 HP after skill 269, the enemy check
        // and any counter are skipped.
        if (CurrentStaff.HP <= 0 && CurrentStaff.skills.Contains(269))
        {
            yield return StartCoroutine(CheckSkill269(CurrentStaff, Staff));
        }
        if (CurrentStaff.HP <= 0)
        {
            yield break;
        }
        if (CurrentEnemy.HP <= 0 && CurrentEnemy.skills.Contains(269))
        {
            if (CurrentEnemy.HP <= 0 && CurrentEnemy.skills.Contains(269)) yield return StartCoroutine(CheckSkill269(CurrentEnemy, GOs[position]));
        }
        if (CurrentEnemy.HP <= 0)
        {
            yield break;
        }
        // A counter needs a non-counter call aimed at the other side, in the offensive ID range,
        // with `ReflectNum` still 2. The target must know skill 241 or 242, and 241 is shown when
        // it knows both.
        if (!conter && !hitself && ReflectNum == 2)
        {
            if ((skillID >= 101 && skillID <= 107) || (skillID >= 118 && skillID <= 120))
            {
                if (Receiver.skills.Contains(241)||Receiver.skills.Contains(242))
                {
                    if (Receiver.skills.Contains(241))
                    {
                        yield return StartCoroutine(ShowSkill(241, Receiver,ReceGO));
                    }
                    else
                    {
                        yield return StartCoroutine(ShowSkill(242, Receiver, ReceGO));
                    }

                    // The target's side acts with the same `skillID` and `true`, which is the
                    // `conter` flag route that blocks reflection and further counters here.
                    yield return StartCoroutine(FightAct(!IsStaff, skillID, true));
                }
               
            }
        }
    }
}
