/*
 * Resolves the skills numbered 401 to 436 between the current staff member and the current enemy
 * as a coroutine. It picks the caster and target the same way the magic coroutine does. After a
 * 0.5 s delay, an if-else chain on `skillID` plays a particle and then does one of several things:
 * heals, clears statuses, applies statuses through `PutStatusIntoSC` with slots derived from the
 * ID, steals drops into the inventory, deals fixed or HP-based damage, or rolls an instant kill.
 * `OtherSkillsAnimatorEnd` closes every path except skill 410 aimed at a target whose `Staff` flag
 * is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public partial class AdvantureControl
{
    IEnumerator OtherSkills(bool IsStaff, bool hitself, int skillID)
    {
        // Placeholders; both are replaced in every branch below.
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

        // IDs that match no branch reach the animator end after this delay with no other effect.
        yield return new WaitForSeconds(0.5f);
        if (skillID == 401 || skillID == 402 || skillID == 403)
        {
            InstanPartical(AF.item.Partical_Advanture[0], ProvGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            int healnum = 0;
            // Heals 10%, 20% or 30% of `Attribute[0]` for 401, 402 or 403, rounded half up. With
            // 155 and skill 402, 31 + 0.5 truncates to 31.
            healnum = (int)((float)Provider.Attribute[0] * 0.1 * (skillID - 400) + 0.5);
            yield return StartCoroutine(ShowGetHeal(ProvGO, Provider, healnum, false));
        }
        else if (skillID == 404 || skillID == 405)
        {
            InstanPartical(AF.item.Partical_Advanture[57], ProvGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            // 404 clears status 0 unless the caster has skill 293, which shows message 157 and
            // keeps it. 405 clears status 2. If the slot is already zero, nothing happens.
            if (Provider.Status[0] > 0 && skillID == 404)
            {
                if (Provider.skills.Contains(293))
                {
                    yield return StartCoroutine(ShowText(AF.MC.GetString(157)));
                }
                else
                {
                    yield return StartCoroutine(ShowText(Provider.Name + AF.MC.GetString(155)));
                    Provider.Status[0] = 0;
                }
            }
            else if (Provider.Status[2] > 0 && skillID == 405)
            {
                yield return StartCoroutine(ShowText(Provider.Name + AF.MC.GetString(156)));
                Provider.Status[2] = 0;
            }
        }
        else if (skillID == 406 || skillID == 407 || skillID == 408 || skillID == 409)
        {
            InstanPartical(AF.item.Partical_Advanture[52], ProvGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            // Slots 12–15 with value 4 for 406–409; skill 408 sets slot 14.
            yield return StartCoroutine(PutStatusIntoSC(Provider, skillID - 406 + 12, 4));
        }
        else if (skillID == 425 || skillID == 426)
        {
            InstanPartical(AF.item.Partical_Advanture[52], ProvGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            // Slots 16 and 17 with value 5 for 425 and 426.
            yield return StartCoroutine(PutStatusIntoSC(Provider, skillID - 425 + 16, 5));
        }
        else if (skillID == 436)
        {
            InstanPartical(AF.item.Partical_Advanture[58], ReceGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(Receiver, 34, 1));
        }
        else if (skillID == 410 && Provider.Staff)
        {
            // Leaves without calling `OtherSkillsAnimatorEnd`.
            if (Receiver.Staff) yield break;
            InstanPartical(AF.item.Partical_Advanture[58], ReceGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            InstanPartical(AF.item.Partical_Advanture[58], ProvGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            // Each target can be stolen from once; the `steal` flag set below blocks later tries
            // and shows message 159.
            if (!Receiver.steal)
            {
                List<int> dropID = new List<int>();

                // Column 9 of the target's row in the enemy table is the guaranteed item. When
                // `CurrentStaff` has StaffID 10, one more item comes from column 9, 10 or 11, so
                // the same item can appear twice.
                dropID.Add(int.Parse(AF.Sys.Enemy()[Receiver.StaffID][9]));
                if (CurrentStaff.StaffID == 10)
                {
                    dropID.Add(int.Parse(AF.Sys.Enemy()[Receiver.StaffID][9+ Random.Range(0,3)]));
                }
                // The `EnemyAvailable` flags are strings: "0" becomes "1" when an item is
                // revealed. Column 1 goes with the guaranteed drop and columns 2–3 go with the
                // rolled drops.
                if(AF.User.user.EnemyAvailable[Receiver.StaffID][1]== 0.ToString())
                {
                    AF.User.user.EnemyAvailable[Receiver.StaffID][1] = 1.ToString();
                }
                // Rolls for i = 1 and 2, each succeeding with `AF.EnemyDropRate[i]` percent and
                // adding column 9+i.
                for (int i = 1; i < 3; i++)
                {
                    if (Random.Range(0, 100) < AF.EnemyDropRate[i])
                    {
                        dropID.Add(int.Parse(AF.Sys.Enemy()[Receiver.StaffID][9 + i]));
                        if (AF.User.user.EnemyAvailable[Receiver.StaffID][1+i] == 0.ToString())
                        {
                            AF.User.user.EnemyAvailable[Receiver.StaffID][1 + i] = 1.ToString();
                        }
                    }
                }

                // All collected IDs, duplicates included, are added in one call.
                AdditemIntoInventory(dropID);
                yield return new WaitForSeconds(0.5f);
                Receiver.steal = true;
            }
            else
            {
                yield return StartCoroutine(ShowText(AF.MC.GetString(159)));
            }

        }
        else if (skillID == 412)
        {
            InstanPartical(AF.item.Partical_Advanture[59], ProvGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(Provider, 23, 2));
        }
        else if (skillID == 413)
        {
            InstanPartical(AF.item.Partical_Advanture[14], ReceGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(Receiver, 0, Random.Range(4, 6)));
        }
        else if (skillID == 414)
        {
            InstanPartical(AF.item.Partical_Advanture[10], ReceGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(Receiver, 2, Random.Range(4, 6)));
        }
        else if (skillID == 415)
        {
            InstanPartical(AF.item.Partical_Advanture[60], ProvGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(Provider, 24, 1));
            // 415 heals 20% of `Attribute[0]`, truncated; 416 below heals 50%. Both set status 24
            // with value 1 first.
            int healnum = (int)(Provider.Attribute[0] * 0.2f);
            yield return StartCoroutine(ShowGetHeal(ProvGO, Provider, healnum, false));
        }
        else if (skillID == 416)
        {
            InstanPartical(AF.item.Partical_Advanture[60], ProvGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(Provider, 24, 1));
            int healnum = (int)(Provider.Attribute[0] * 0.5f);
            yield return StartCoroutine(ShowGetHeal(ProvGO, Provider, healnum, false));
        }
        else if (skillID == 418)
        {
            InstanPartical(AF.item.Partical_Advanture[61], ReceGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(Receiver, 25, Random.Range(3, 5)));
        }
        else if (skillID == 419 || skillID == 420 || skillID == 421)
        {
            InstanPartical(AF.item.Partical_Advanture[55], ProvGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            // 419–421 map to slots 26–28 with value 1, and 422–424 map to slots 29–31 with value
            // 2.
            yield return StartCoroutine(PutStatusIntoSC(Provider, skillID - 419 + 26, 1));
        }
        else if (skillID == 422 || skillID == 423 || skillID == 424)
        {
            InstanPartical(AF.item.Partical_Advanture[62], ProvGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(Provider, skillID - 422 + 29, 2));
        }
        else if (skillID == 427)
        {
            InstanPartical(AF.item.Partical_Advanture[23], ProvGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(Provider, 32, 1));
        }
        else if (skillID == 428)
        {
            InstanPartical(AF.item.Partical_Advanture[63], ProvGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(PutStatusIntoSC(Provider, 33, 1));
        }
        else if (skillID == 429)
        {
            InstanPartical(AF.item.Partical_Advanture[11], ReceGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            // Status 1 lands 70% of the time; otherwise message 157 is shown.
            if (Random.Range(0, 100) < 70)
            {
                yield return StartCoroutine(PutStatusIntoSC(Receiver, 1, Random.Range(2, 4)));
            }
            else
            {
                yield return StartCoroutine(ShowText(AF.MC.GetString(157)));
            }
        }
        else if (skillID == 430)
        {
            GameObject Im = Instantiate(AF.item.Partical_Advanture[64], ProvGO.transform.position + new Vector3(0, 15, 0), Quaternion.identity);
            Im.transform.parent = UA.transform;
            Prefabs.Add(Im);

            // Flips the effect along z when the enemy casts.
            if (!IsStaff) Im.transform.localScale = new Vector3(1, 1, -1);
            yield return new WaitForSeconds(0.5f);
            // Fixed 99 damage. 431 deals 999, and 432 deals damage equal to the caster's current
            // HP.
            yield return StartCoroutine(ShowGetHurt(ReceGO, Provider, Receiver, false, 99, false));
        }
        else if (skillID == 431)
        {
            InstanPartical(AF.item.Partical_Advanture[65], ReceGO.transform.position);
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(ShowGetHurt(ReceGO, Provider, Receiver, false, 999, false));
        }
        else if (skillID == 432)
        {
            InstanPartical(AF.item.Partical_Advanture[66], ProvGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(ShowGetHurt(ReceGO, Provider, Receiver, false, Provider.HP, false));
        }
        else if (skillID == 433)
        {
            InstanPartical(AF.item.Partical_Advanture[67], ReceGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            // The roll is 0–99. When the staff side targets position 9 and that enemy is a
            // `BigBoss`, or `AdvID` is 32 or more, the roll is forced to 100 so the skill always
            // fails.
            int i = Random.Range(0, 100);
            if(IsStaff)
            {
                if(position==9)
                {
                    if(GOs[9].GetComponent<EnemyAnimator>().BigBoss)
                    {
                        i = 100;
                    }
                    else if(AdvID >=32)
                    {
                        i = 100;
                    }
                }    
            }
            if (i < 60)
            {
                // On a roll below 60, 25% of the target's current HP is dealt, rounded half up: HP
                // 101 gives 25.25 + 0.5, which truncates to 25.
                int damage = (int)(((float)Receiver.HP * 0.25) + 0.5);
                yield return StartCoroutine(InstantKill(ReceGO, Provider, Receiver, false,damage));
            }
            else
            {
                yield return StartCoroutine(ShowText(AF.MC.GetString(157)));
            }
        }
        else if (skillID == 434)
        {
            InstanPartical(AF.item.Partical_Advanture[67], ReceGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            int i = Random.Range(0, 100);
            if (IsStaff)
            {
                if (position == 9)
                {
                    if (GOs[9].GetComponent<EnemyAnimator>().BigBoss)
                    {
                        i = 100;
                    }
                    else if (AdvID >= 32)
                    {
                        i = 100;
                    }
                }
            }
            // Same guard with a 40% chance and half the target's HP: HP 101 gives 50.5 + 0.5,
            // which is 51.
            if (i < 40)
            {
                int damage = (int)(((float)Receiver.HP * 0.5) + 0.5);
                yield return StartCoroutine(InstantKill(ReceGO, Provider, Receiver, false, damage));
            }
            else
            {
                yield return StartCoroutine(ShowText(AF.MC.GetString(157)));
            }
        }
        else if (skillID == 435)
        {
            InstanPartical(AF.item.Partical_Advanture[67], ReceGO.transform.position + new Vector3(0, 15, 0));
            yield return new WaitForSeconds(0.5f);
            int i = Random.Range(0, 100);
            if (IsStaff)
            {
                if (position == 9)
                {
                    if (GOs[9].GetComponent<EnemyAnimator>().BigBoss)
                    {
                        i = 100;
                    }
                    else if (AdvID >= 32)
                    {
                        i = 100;
                    }
                }
            }
            // Same guard with a 20% chance and the target's full current HP.
            if (i < 20)
            {
                int damage = Receiver.HP;
                yield return StartCoroutine(InstantKill(ReceGO, Provider, Receiver, false, damage));
            }
            else
            {
                yield return StartCoroutine(ShowText(AF.MC.GetString(157)));
            }
        }
        // Reached by every branch except the early exit of skill 410.
        OtherSkillsAnimatorEnd(IsStaff, 1);
    }
}
