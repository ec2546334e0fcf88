/*
 * Runs one duel between CurrentStaff and CurrentEnemy as a chain of Unity coroutines. FightNewTurn
 * rolls a skill for each side, decides who moves first, runs FightAct for each side in that order,
 * and checks HP (with the skill 269 check) after every action to end in Failed or DestroyEnemy.
 * FightAct works through statuses, assist items and skill substitution before handing off to
 * MeleeAttack, MeleeSkills, MagicSkills or OtherSkills, chosen by the ranges in AF.SkillCode. The
 * coroutines share the fighter objects, Staff, GOs[position], assistItem, StaffAct and MoveBack.
 * MoveBack is polled at the start of each turn and each action so the fight can stop and hand over
 * to MoveBackCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class AdvantureControl : MonoBehaviour
{
    /// <summary>
    /// A turn that leaves both fighters alive ends by starting and awaiting a new FightNewTurn. The
    /// fight therefore ends only through Failed, a victory path, or MoveBack.
    /// </summary>
    IEnumerator FightNewTurn()//回合制戰鬥
    {
        Vector3 enemyPosition = GOs[position].transform.position - UA.AdvantureBase[itemID].transform.position;
        Vector3 StaffPosition = Staff.transform.position - UA.AdvantureBase[itemID].transform.position;

        // StopAllCoroutines halts every coroutine on this component, including the awaiting turn
        // chain. The retreat is started only after that call so it is not stopped itself, and
        // yield break stops this iterator from running on.
        if (MoveBack)
        {
            StopAllCoroutines();
            StartCoroutine(MoveBackCoroutine());
            yield break;
        }

        // Both skills are rolled before the order is decided, so the first-strike and 16/17 rules
        // below can inspect them. Each rolled id is later passed to FightAct unchanged.
        int skillStaff = rollSkills(CurrentStaff);
        int skillEnemy = rollSkills(CurrentEnemy);

        bool attackFirst;
        // When either side rolled one of these ids, the staff goes first exactly when its own roll
        // is in the list. If both sides rolled one, the staff wins the tie. Example: staff 16,
        // enemy 419 gives attackFirst false.
        if (skillStaff == 415 || skillStaff == 416 || skillEnemy == 415 || skillEnemy == 416 
            || skillStaff == 419 || skillStaff == 420 || skillStaff == 421 || skillEnemy == 419 || skillEnemy == 420 || skillEnemy == 421
            || skillEnemy == 427 || skillStaff == 427 || skillEnemy == 428 || skillStaff == 428
            || skillStaff == 436 || skillEnemy == 436) //如果技能是先手技能
        {
            if (skillStaff == 415 || skillStaff == 416 || skillStaff == 419 || skillStaff == 420 || skillStaff == 421 || skillStaff == 427 || skillStaff == 428 || skillStaff == 436)
            {
                attackFirst = true;
            }
            else
            {
                attackFirst = false;
            }
        }
        else if (skillStaff == 16 || skillStaff == 17 || skillEnemy == 16 || skillEnemy == 17) //如果技能是靈魂打擊/噤聲
        {
            StaffClass A = new StaffClass();
            StaffClass B = new StaffClass();

            AF.StaffDB.PutSCinSC(ref A, CurrentStaff);
            AF.StaffDB.PutSCinSC(ref B, CurrentEnemy);
            if(skillStaff == 16)
            {
                // Halving rounds halves up. Attribute[2] = 7 gives (int)(3.5 + 0.5) = 4, while 6
                // gives (int)(3.0 + 0.5) = 3.
                A.Attribute[2] = (int)(A.Attribute[2] * 0.5f + 0.5f);
            }
            else if(skillStaff == 17)
            {
                A.Attribute[2] = 0;
            }

            if (skillEnemy == 16)
            {
                B.Attribute[2] = (int)(B.Attribute[2] * 0.5f + 0.5f);
            }
            else if (skillEnemy == 17)
            {
                B.Attribute[2] = 0;
            }

            attackFirst = AF.fomula.AttackFirst(A, B);
        }
        else
        {
            attackFirst = AF.fomula.AttackFirst(CurrentStaff, CurrentEnemy);
        }

        // This check runs after every rule above, so skill 206 puts the staff first even against
        // an enemy first-strike roll.
        if(CurrentStaff.skills.Contains(206)) //如果戰鬥隊員有潛水技能則會先手制敵
        {
            attackFirst = true;
        }

        // The two branches mirror each other. After every single action, both fighters' HP is
        // checked, because a self-hit, a heal or a counter can change either side. The staff is
        // checked before the enemy, so if both reach 0 in one action the fight counts as failed.
        if (attackFirst)
        {
            yield return StartCoroutine(FightAct(true, skillStaff, false)); //隊員攻擊

            // HP is read again after CheckSkill269, so the outcome depends on the HP it leaves
            // behind.
            if (CurrentStaff.HP <= 0 && CurrentStaff.skills.Contains(269)) //檢查殘存執念技能
            {
                yield return StartCoroutine(CheckSkill269(CurrentStaff, Staff));
            }

            if (CurrentStaff.HP <= 0)
            {
                Failed(); //戰鬥失敗
                yield break;
            }

            if (CurrentEnemy.HP <= 0 && CurrentEnemy.skills.Contains(269)) //檢查殘存執念技能
            {
                yield return StartCoroutine(CheckSkill269(CurrentEnemy, GOs[position]));
            }

            if (CurrentEnemy.HP <= 0)
            {
                // On victory, only the staff gets its status refresh and its CheckSkill270. The
                // following yield break ends the turn chain without starting a new turn.
                yield return StartCoroutine(DestroyEnemy()); //如果敵人死亡則戰鬥獲勝
                AF.RS.RenewStatusInStuffClass(ref CurrentStaff);
                MyStaffStatus.GetComponent<Self_showstatus>().Renew();

                yield return StartCoroutine(CheckSkill270(CurrentStaff, Staff)); //異常狀態檢查
                yield break;
            }

            // The enemy acts only if both fighters survived the staff's action.
            yield return StartCoroutine(FightAct(false, skillEnemy, false)); //敵人攻擊

            if (CurrentStaff.HP <= 0 && CurrentStaff.skills.Contains(269)) //檢查殘存執念技能
            {
                yield return StartCoroutine(CheckSkill269(CurrentStaff, Staff));
            }

            if (CurrentStaff.HP <= 0)
            {
                Failed();
                yield break;
            }

            if (CurrentEnemy.HP <= 0 && CurrentEnemy.skills.Contains(269)) //檢查殘存執念技能
            {
                yield return StartCoroutine(CheckSkill269(CurrentEnemy, GOs[position]));
            }

            if (CurrentEnemy.HP <= 0)
            {
                yield return StartCoroutine(DestroyEnemy());
                AF.RS.RenewStatusInStuffClass(ref CurrentStaff);
                MyStaffStatus.GetComponent<Self_showstatus>().Renew();

                yield return StartCoroutine(CheckSkill270(CurrentStaff, Staff));
                yield break;
            }
        }
        else
        {
            yield return StartCoroutine(FightAct(false, skillEnemy, false)); //敵人先攻擊

            if (CurrentStaff.HP <= 0 && CurrentStaff.skills.Contains(269)) //檢查殘存執念技能
            {
                yield return StartCoroutine(CheckSkill269(CurrentStaff, Staff));
            }

            if (CurrentStaff.HP <= 0)
            {
                Failed();
                yield break;
            }

            if (CurrentEnemy.HP <= 0 && CurrentEnemy.skills.Contains(269)) //檢查殘存執念技能
            {
                yield return StartCoroutine(CheckSkill269(CurrentEnemy, GOs[position]));
            }

            if (CurrentEnemy.HP <= 0)
            {
                yield return StartCoroutine(DestroyEnemy());
                AF.RS.RenewStatusInStuffClass(ref CurrentStaff);
                MyStaffStatus.GetComponent<Self_showstatus>().Renew();

                yield return StartCoroutine(CheckSkill270(CurrentStaff, Staff));
                yield break;
            }

            yield return StartCoroutine(FightAct(true, skillStaff, false));

            if (CurrentStaff.HP <= 0 && CurrentStaff.skills.Contains(269)) //檢查殘存執念技能
            {
                yield return StartCoroutine(CheckSkill269(CurrentStaff, Staff));
            }

            if (CurrentStaff.HP <= 0)
            {
                Failed();
                yield break;
            }

            if (CurrentEnemy.HP <= 0 && CurrentEnemy.skills.Contains(269)) //檢查殘存執念技能
            {
                yield return StartCoroutine(CheckSkill269(CurrentEnemy, GOs[position]));
            }

            if (CurrentEnemy.HP <= 0)
            {
                yield return StartCoroutine(DestroyEnemy());
                AF.RS.RenewStatusInStuffClass(ref CurrentStaff);
                MyStaffStatus.GetComponent<Self_showstatus>().Renew();

                yield return StartCoroutine(CheckSkill270(CurrentStaff, Staff));
                yield break;
            }
        }

        // Reached only when both fighters survive both actions. Both sides get CheckSkill270 and a
        // status refresh before positions are restored.
        yield return StartCoroutine(CheckSkill270(CurrentStaff, Staff)); //異常狀態檢查
        yield return StartCoroutine(CheckSkill270(CurrentEnemy, GOs[position]));
        AF.RS.RenewStatusInStuffClass(ref CurrentStaff);
        AF.RS.RenewStatusInStuffClass(ref CurrentEnemy);
        MyStaffStatus.GetComponent<Self_showstatus>().Renew();

        // Restores the offsets saved at the start of the turn.
        GOs[position].transform.position = enemyPosition + UA.AdvantureBase[itemID].transform.position;
        Staff.transform.position = StaffPosition + UA.AdvantureBase[itemID].transform.position;
        // The next turn is awaited rather than started alone, so every earlier turn's iterator
        // stays suspended until the whole fight finishes.
        yield return StartCoroutine(FightNewTurn()); //如果互相都還沒死就換新回合再打
    }

    //傳入隊員or敵人，以及要執行什麼技能
    IEnumerator FightAct(bool IsStaff, int skill, bool conter)
    {
        // FightAct runs one action for the side chosen by IsStaff. It is guarded by MoveBack in
        // the same way as FightNewTurn.
        if (MoveBack)
        {
            StopAllCoroutines();
            StartCoroutine(MoveBackCoroutine());
            yield break;
        }

        // act gathers every reason the actor is blocked. Most later checks require act to still be
        // true, so a block earlier in the method suppresses fear, confusion and the attack itself.
        bool act = true; //是否能夠行動
        // StaffAct is shared with code outside this method; it records which side is acting during
        // this call.
        StaffAct = IsStaff; //行動方（用於邪眼）
        bool hitSelf = false; //是否襲擊友方

        // The new StaffClass is replaced in both branches. Critical is rolled against the opponent
        // here and is reused for every strike of a plain attack.
        StaffClass thisSC = new StaffClass();
        bool critical = false;
        GameObject thisGO;
        if (IsStaff)
        {
            thisSC = CurrentStaff;
            thisGO = Staff;
            critical = AF.fomula.CriticalCauculate(thisSC, CurrentEnemy);
        }
        else
        {
            thisSC = CurrentEnemy;
            thisGO = GOs[position];
            critical = AF.fomula.CriticalCauculate(thisSC, CurrentStaff);
        }

        // Status[23] forces a plain attack with critical set to true for the actor's own strike.
        // It is cleared right away, so it affects only this one action. Statuses 29, 30 and 31
        // only cancel the skill.
        if (thisSC.Status[23] > 0) //如果被冰凍則必定被爆擊
        {
            skill = -1;
            critical = true;
            thisSC.Status[23] = 0;
        }
        else if (thisSC.Status[29] > 0 || thisSC.Status[30] > 0 || thisSC.Status[31] > 0)
        {
            skill = -1; //如果被束縛/魅惑/暈眩則不會使用技能
        }

        // Assist item 735 fires for the staff when any of Status[0] through Status[6] is set. It
        // clears all seven and consumes the item. Because it runs first, the poison, curse and
        // other checks below then find nothing to do.
        if (assistItem == 735 & IsStaff)
        {
            if (CurrentStaff.Status[0] > 0 || CurrentStaff.Status[1] > 0 || CurrentStaff.Status[2] > 0
                || CurrentStaff.Status[3] > 0 || CurrentStaff.Status[4] > 0 || CurrentStaff.Status[5] > 0
                || CurrentStaff.Status[6] > 0)
            {
                characterAnimator.ItemGrabWave(1f, true, false, false, AF.item.GearList[assistItem]);

                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(126) + AF.Sys.Gear()[assistItem][1 + AF.LanguageSetting]));
                InstanPartical(AF.item.Partical_Advanture[0], Staff.transform.position + new Vector3(0, 15f, 0)); //生成治療軌道
                characterAnimator.Animate_start(1f, "right_still");
                for (int i = 0; i <= 6; i++)
                {
                    CurrentStaff.Status[i] = 0; //傷害狀態重置
                }
                MyStaffStatus.GetComponent<Self_showstatus>().Renew();
                assistItem = -1; //小隊員用畢
                RenewStaffWeapon();
            }
        }

        // The status 7 step and the poison tick run only when conter is false.
        if (!conter)
        {
            // With Status[7] equal to 1, the actor is put through InstantKill for its full HP, and
            // the action ends. Any larger value only shows a count of Status[7] − 1; for example,
            // 4 shows 3, and the action then continues.
            if (thisSC.Status[7] == 1) //復活
            {
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(ShowText(AF.MC.GetString(122) + thisSC.Name + "!"));
                yield return StartCoroutine(InstantKill(thisGO, thisSC, thisSC, false, thisSC.HP));
                act = false; //HP=0不用行動
                yield break;
            }
            else if (thisSC.Status[7] > 1) //奇蹟復甦
            {
                yield return StartCoroutine(ShowText(thisSC.Name + AF.MC.GetString(123) + (thisSC.Status[7] - 1).ToString() + AF.MC.GetString(124)));
            }

            // Assist item 729 clears the poison instead of letting it tick. Otherwise a fighter
            // with skill 292 heals the tick amount instead of taking it.
            if (thisSC.Status[0] > 0) //中毒
            {
                if (assistItem == 729 & IsStaff)
                {
                    characterAnimator.ItemGrabWave(1f, true, false, false, AF.item.GearList[assistItem]);

                    yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(126) + AF.Sys.Gear()[assistItem][1 + AF.LanguageSetting]));
                    InstanPartical(AF.item.Partical_Advanture[0], Staff.transform.position + new Vector3(0, 15f, 0)); //生成治療軌道
                    characterAnimator.Animate_start(1f, "right_still");
                    CurrentStaff.Status[0] = 0;
                    MyStaffStatus.GetComponent<Self_showstatus>().Renew();
                    assistItem = -1; //小隊員用畢
                    RenewStaffWeapon();
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowText(thisSC.Name + AF.MC.GetString(108)));
                    if (thisSC.skills.Contains(292)) //再生化開始
                    {
                        yield return StartCoroutine(ShowText(thisSC.Name + AF.MC.GetString(125)));
                        yield return StartCoroutine(ShowGetHeal(thisGO, thisSC, (int)(thisSC.Attribute[0] * 0.1f + 0.5f), false));
                    }
                    else
                    {
                        // The tick is 10% of Attribute[0], rounded. Example: 95 gives (int)(9.5 +
                        // 0.5) = 10. The tick is at least 1 and is capped at HP − 1. At HP 1 it
                        // becomes 0. With HP 5 and Attribute[0] 100, the damage of 10 is capped to
                        // 4, leaving 1 HP.
                        int dmg = (int)(thisSC.Attribute[0] * 0.1f + 0.5f);
                        if (dmg == 0)
                            dmg = 1; //中毒最少也會痛一點傷害
                        if (dmg >= thisSC.HP) { dmg = thisSC.HP - 1; } //中毒傷害不會致死
                        if (thisSC.HP == 1)
                            dmg = 0; //如果只剩1點血就放生
                        yield return StartCoroutine(ShowGetHurt(thisGO, thisSC, thisSC, false, dmg, false));
                        if (thisSC.HP <= 0)
                        {
                            act = false;
                            yield break;
                        }
                    }
                }
            }
        }

        // Because of the else-if, only one of curse (Status[3]) and Status[1] is handled per
        // action. A curing item clears the status but leaves act true, so the staff still acts.
        if (thisSC.Status[3] > 0) //詛咒
        {
            if (assistItem == 734 & IsStaff)
            {
                characterAnimator.ItemGrabWave(1f, true, false, false, AF.item.GearList[assistItem]);

                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(126) + AF.Sys.Gear()[assistItem][1 + AF.LanguageSetting]));
                InstanPartical(AF.item.Partical_Advanture[0], Staff.transform.position + new Vector3(0, 15f, 0)); //生成治療軌道
                characterAnimator.Animate_start(1f, "right_still");
                CurrentStaff.Status[3] = 0;
                MyStaffStatus.GetComponent<Self_showstatus>().Renew();
                assistItem = -1; //小隊員用畢
                RenewStaffWeapon();
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
                act = false;
                yield return StartCoroutine(ShowText(thisSC.Name + AF.MC.GetString(111)));
            }
        }
        else if (thisSC.Status[1] > 0)
        {
            if (assistItem == 731 & IsStaff)
            {
                characterAnimator.ItemGrabWave(1f, true, false, false, AF.item.GearList[assistItem]);

                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(126) + AF.Sys.Gear()[assistItem][1 + AF.LanguageSetting]));
                InstanPartical(AF.item.Partical_Advanture[0], Staff.transform.position + new Vector3(0, 15f, 0)); //生成治療軌道
                characterAnimator.Animate_start(1f, "right_still");
                CurrentStaff.Status[1] = 0;
                MyStaffStatus.GetComponent<Self_showstatus>().Renew();
                assistItem = -1; //小隊員用畢
                RenewStaffWeapon();
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
                act = false;
                yield return StartCoroutine(ShowText(thisSC.Name + AF.MC.GetString(109)));
            }
        }

        // Items 726 to 736 are checked here only if the staff can still act. Items whose condition
        // is not met stay equipped for later actions. Items 729, 731, 734 and 735 fall in this
        // range but have no branch here.
        if (IsStaff && act && assistItem >= 726 && assistItem <= 736) 
        { //如果己方小隊員仍然在場且成功發動行動，則在此時可以被發動
            // The threshold and the heal both truncate. With Attribute[0] = 101, 726 fires at HP
            // 50 or less and heals (int)30.3 = 30.
            if (assistItem == 726 && CurrentStaff.HP <= (int)(CurrentStaff.Attribute[0] * 0.5f))
            {
                characterAnimator.ItemGrabWave(1f, true, false, false, AF.item.GearList[assistItem]);

                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(126) + AF.Sys.Gear()[assistItem][1 + AF.LanguageSetting]));
                InstanPartical(AF.item.Partical_Advanture[0], Staff.transform.position + new Vector3(0, 15f, 0)); //生成治療軌道
                characterAnimator.Animate_start(1f, "right_still");
                yield return StartCoroutine(ShowGetHeal(Staff, CurrentStaff, (int)(CurrentStaff.Attribute[0] * 0.3f), false));
                assistItem = -1; //小隊員用畢
                RenewStaffWeapon();
            }
            else if (assistItem == 727 && CurrentStaff.HP <= (int)(CurrentStaff.Attribute[0] * 0.5f))
            {
                characterAnimator.ItemGrabWave(1f, true, false, false, AF.item.GearList[assistItem]);

                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(126) + AF.Sys.Gear()[assistItem][1 + AF.LanguageSetting]));
                InstanPartical(AF.item.Partical_Advanture[0], Staff.transform.position + new Vector3(0, 15f, 0)); //生成治療軌道
                characterAnimator.Animate_start(1f, "right_still");
                yield return StartCoroutine(ShowGetHeal(Staff, CurrentStaff, (int)(CurrentStaff.Attribute[0] * 0.5f), false));
                assistItem = -1; //小隊員用畢
                RenewStaffWeapon();
            }
            else if (assistItem == 728 && CurrentStaff.HP <= (int)(CurrentStaff.Attribute[0] * 0.3f))
            {
                characterAnimator.ItemGrabWave(1f, true, false, false, AF.item.GearList[assistItem]);

                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(126) + AF.Sys.Gear()[assistItem][1 + AF.LanguageSetting]));
                InstanPartical(AF.item.Partical_Advanture[0], Staff.transform.position + new Vector3(0, 15f, 0)); //生成治療軌道
                characterAnimator.Animate_start(1f, "right_still");
                yield return StartCoroutine(ShowGetHeal(Staff, CurrentStaff, CurrentStaff.Attribute[0], false));
                assistItem = -1; //小隊員用畢
                RenewStaffWeapon();
            }
            else if (assistItem == 730 && CurrentStaff.Status[2] > 0)
            {
                characterAnimator.ItemGrabWave(1f, true, false, false, AF.item.GearList[assistItem]);

                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(126) + AF.Sys.Gear()[assistItem][1 + AF.LanguageSetting]));
                InstanPartical(AF.item.Partical_Advanture[0], Staff.transform.position + new Vector3(0, 15f, 0)); //生成治療軌道
                characterAnimator.Animate_start(1f, "right_still");
                CurrentStaff.Status[2] = 0;
                MyStaffStatus.GetComponent<Self_showstatus>().Renew();
                assistItem = -1; //小隊員用畢
                RenewStaffWeapon();
            }
            else if (assistItem == 732 && CurrentStaff.Status[4] > 0)
            {
                characterAnimator.ItemGrabWave(1f, true, false, false, AF.item.GearList[assistItem]);

                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(126) + AF.Sys.Gear()[assistItem][1 + AF.LanguageSetting]));
                InstanPartical(AF.item.Partical_Advanture[0], Staff.transform.position + new Vector3(0, 15f, 0)); //生成治療軌道
                characterAnimator.Animate_start(1f, "right_still");
                CurrentStaff.Status[4] = 0;
                MyStaffStatus.GetComponent<Self_showstatus>().Renew();
                assistItem = -1; //小隊員用畢
                RenewStaffWeapon();
            }
            else if (assistItem == 733 && CurrentStaff.Status[6] > 0)
            {
                characterAnimator.ItemGrabWave(1f, true, false, false, AF.item.GearList[assistItem]);

                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(126) + AF.Sys.Gear()[assistItem][1 + AF.LanguageSetting]));
                InstanPartical(AF.item.Partical_Advanture[0], Staff.transform.position + new Vector3(0, 15f, 0)); //生成治療軌道
                characterAnimator.Animate_start(1f, "right_still");
                CurrentStaff.Status[6] = 0;
                MyStaffStatus.GetComponent<Self_showstatus>().Renew();
                assistItem = -1; //小隊員用畢
                RenewStaffWeapon();
            }
            else if (assistItem == 736 && CurrentStaff.HP <= (int)(CurrentStaff.Attribute[0] * 0.5f))
            {
                characterAnimator.ItemGrabWave(1f, true, false, false, AF.item.GearList[assistItem]);

                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(126) + AF.Sys.Gear()[assistItem][1 + AF.LanguageSetting]));
                InstanPartical(AF.item.Partical_Advanture[0], Staff.transform.position + new Vector3(0, 15f, 0)); //生成治療軌道
                characterAnimator.Animate_start(1f, "right_still");
                yield return StartCoroutine(ShowGetHeal(Staff, CurrentStaff, (int)(CurrentStaff.Attribute[0] * 0.3f), false));
                yield return StartCoroutine(PutStatusIntoSC(CurrentStaff, 12, 3));
                assistItem = -1; //小隊員用畢
                RenewStaffWeapon();
            }
        }

        // A plain attack, including one forced by the statuses above, can become skill 104, 105 or
        // 106. The checks run in order, and each shows its skill, so the last one owned wins. For
        // example, owning 243 and 245 ends with 106.
        if (skill == -1)
        {
            if (thisSC.skills.Contains(243))
            {
                yield return StartCoroutine(ShowSkill(243, thisSC, thisGO));
                skill = 104;
            }
            if (thisSC.skills.Contains(244))
            {
                yield return StartCoroutine(ShowSkill(244, thisSC, thisGO));
                skill = 105;
            }
            if (thisSC.skills.Contains(245))
            {
                yield return StartCoroutine(ShowSkill(245, thisSC, thisGO));
                skill = 106;
            }
        }

        // Fear is skipped when the skill is 405. Random.Range(0, 100) gives 0 to 99, so values
        // below 50 block the action half the time. Because of the else-if, Status[6] is not
        // checked while fear is set. Status[6] blocks only skills in the range that the dispatch
        // below sends to MagicSkills.
        if (thisSC.Status[2] > 0 && skill != 405 && act)
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(ShowText(thisSC.Name + AF.MC.GetString(110))); //陷入恐懼
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                act = false; //50%之機率因恐懼無法行動
                yield return StartCoroutine(ShowText(thisSC.Name + AF.MC.GetString(112)));
            }
        } 
        else if (thisSC.Status[6] > 0 && ((skill >= AF.SkillCode[1] && skill < AF.SkillCode[2]) ) && act)
        { 
            yield return new WaitForSeconds(0.5f);
            act = false;
            yield return StartCoroutine(ShowText(thisSC.Name + AF.MC.GetString(114))); //陷入束縛
        }

        // Status[5] sets hitSelf when the roll is above 40, which is 59 of the 100 values, or 59%.
        // hitSelf is passed to whichever attack routine runs.
        if (thisSC.Status[5] > 0 && act)
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(ShowText(thisSC.Name + AF.MC.GetString(113)));
            if (UnityEngine.Random.Range(0, 100) > 40)
            {
                hitSelf = true;
            }
        }

        if (act) //如果沒有被阻礙
        {
            if (skill == -1)
            {
                // The integer overload of Random.Range excludes the maximum, so one of strings 265
                // to 268 is shown.
                yield return StartCoroutine(ShowText(thisSC.Name + AF.MC.GetString(UnityEngine.Random.Range(265, 269)))); //普通攻擊
                yield return StartCoroutine(MeleeAttack(IsStaff, critical, hitSelf, conter));
            }
            else
            {
                yield return StartCoroutine(ShowSkill(skill, thisSC, thisGO)); //施放技能

                // The dispatch is by range. Ids below SkillCode[1] are melee skills, ids from
                // SkillCode[1] up to SkillCode[2] are magic, and all others go to OtherSkills.
                if (skill < AF.SkillCode[1])
                {
                    yield return StartCoroutine(MeleeSkills(IsStaff, critical, hitSelf, skill, conter));
                }
                else if (skill < AF.SkillCode[2])
                {
                    // Skill 123 first scans the actor's own skills for another magic-range id. If
                    // there is none, it shows message 154 and the action ends.
                    if (skill == 123) //魔法反射
                    {
                        bool hasMagic = false;
                        foreach (int i in thisSC.skills)
                        {
                            if(i < AF.SkillCode[2] && i >= AF.SkillCode[1] && i != 123)
                            {
                                hasMagic = true;
                            }
                        }

                        if (!hasMagic)
                        {
                            yield return StartCoroutine(ShowText(AF.MC.GetString(154)));
                            yield return new WaitForSeconds(0.5f);
                            yield break;
                        }

                        // The actor rerolls until the result is not 123. The result is then cast
                        // twice through MagicSkills, whatever range it falls in.
                        int skill0 = rollSkills( thisSC);
                        while(skill0 == 123)
                        {
                            skill0 = rollSkills(thisSC);
                        }
                        InstanPartical(AF.item.Partical_Advanture[56], thisGO.transform.position + new Vector3(0, 15f, 0));
                        yield return new WaitForSeconds(0.5f);
                        for (int i = 0; i < 2; i++)
                        {
                            MagicSkillsAnimatorStart(IsStaff, 1f, skill0);
                            yield return StartCoroutine(MagicSkills(IsStaff, hitSelf, 2, skill0, conter));
                        }
                    }
                    else
                    {
                        MagicSkillsAnimatorStart(IsStaff, 1f, skill);
                        yield return StartCoroutine(MagicSkills(IsStaff, hitSelf, 2, skill, conter));
                    }
                }
                else
                {
                    OtherSkillsAnimatorStart(IsStaff, 1f);
                    yield return StartCoroutine(OtherSkills(IsStaff, hitSelf, skill));
                }
            }
        }
    }

    /// <summary>
    /// Runs a plain attack with one or two strikes. With hitself set, the attacker is also the
    /// receiver.
    /// </summary>
    IEnumerator MeleeAttack(bool IsStaff, bool critical, bool hitself, bool conter) //IsStaff = 隊員攻擊/敵人HP減少
    {
        StaffClass Provider = new StaffClass();
        StaffClass Receiver = new StaffClass();
        GameObject ReceGO;
        if (IsStaff)
        {
            Provider = CurrentStaff;
            GameObject ProviderGO = Staff;
            if (hitself)
            {
                Receiver = Provider;
                ReceGO = ProviderGO;
            }
            else
            {
                Receiver = CurrentEnemy;
                ReceGO = GOs[position];
            }
        }
        else
        {
            Provider = CurrentEnemy;
            GameObject ProviderGO = GOs[position];
            if (hitself)
            {
                Receiver = Provider;
                ReceGO = ProviderGO;
            }
            else
            {
                Receiver = CurrentStaff;
                ReceGO = Staff;
            }
        }

        bool useRight = false;
        bool useLeft = false;

        // The staff's hands come from AF.User.user.Onuse at staffID * 5 for the right hand and
        // staffID * 5 + 1 for the left. A slot counts as a weapon when its first entry parses to
        // an id below GearCode[Shield].
        if (IsStaff)
        {
            if (AF.User.user.Onuse[staffID * 5] != null && int.Parse(AF.User.user.Onuse[staffID * 5][0]) < AF.GearCode[(int)AF.GearType.Shield])
            {
                useRight = true;
            }

            if (AF.User.user.Onuse[staffID * 5 + 1] != null && int.Parse(AF.User.user.Onuse[staffID * 5 + 1][0]) < AF.GearCode[(int)AF.GearType.Shield])
            {
                useLeft = true;
            }

            // With skill 255 on a Staff, a shield flag enables the opposite hand: LeftShield sets
            // useRight, and RightShield sets useLeft.
            if (Provider.skills.Contains(255) && Provider.Staff)
            {
                if (Provider.LeftShield)
                    useRight = true;
                if (Provider.RightShield)
                    useLeft = true;
            }
            // If the staff has neither hand, messages 68 and 69 are shown and no strike is made.
            // An enemy always strikes with index 0 only.
            if (!useRight && !useLeft)
            {
                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(68)));
                yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(69) + CurrentEnemy.Name));
                yield return new WaitForSeconds(0.5f);
                yield break;
            }
        }
        else
        {
            useRight = true;
        }

        // The loop bounds pick the strikes. Both hands give i = 0 then 1, right only gives 0, and
        // left only gives 1. DamageCalculate gets true for index 0 and false for index 1.
        int i0 = 0;
        int i1 = 0;

        if (useLeft) //判斷是否使用雙手攻擊
            i1 = 1;
        if (!useRight)
            i0 = 1;


        for (int i = i0; i <= i1; i++)
        {
            MeleeSkillsAnimator(IsStaff, i, 1f);
            // A miss skips damage entirely. Both strikes share the critical rolled in FightAct.
            if (!Hit(Provider, Receiver, -1)) //先判斷是否有擊中，沒擊中不能爆擊
            {
                yield return StartCoroutine(ShowMiss(ReceGO, Provider.Name));
            }
            else
            {
                int damage = 0;
                if (i == 0)
                {
                    damage += AF.fomula.DamageCalculate(Provider, Receiver, critical, true);
                }
                else
                {
                    damage += AF.fomula.DamageCalculate(Provider, Receiver, critical, false);
                }

                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(ShowHits(ReceGO, critical));
                yield return StartCoroutine(MeleeAttackHitResult(IsStaff, hitself, damage, critical, conter));//展示被擊中的狀態
                // After the first of two strikes, the loop stops if either fighter is at 0 HP once
                // the skill 269 check has run. The actual Failed or victory handling is left to
                // FightNewTurn's own HP checks.
                if (i0 == 0 && i1 == 1)
                {
                    if (i == i0) //如果我方剛好在這擊打中死亡，則沒必要再打雙手，直接離開
                    {
                        if (CurrentStaff.HP <= 0 && CurrentStaff.skills.Contains(269)) //檢查殘存執念技能
                        {
                            yield return StartCoroutine(CheckSkill269(CurrentStaff, Staff));
                        }

                        if (CurrentStaff.HP <= 0)
                        {
                            yield break;
                        }

                        if (CurrentEnemy.HP <= 0 && CurrentEnemy.skills.Contains(269)) //檢查殘存執念技能
                        {
                            yield return StartCoroutine(CheckSkill269(CurrentEnemy, GOs[position]));
                        }

                        if (CurrentEnemy.HP <= 0)
                        {
                            yield break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same strike loop as MeleeAttack, with some differences. The staff's hands come only
    /// from the shield flags, mapped crosswise: LeftShield enables index 0 and RightShield enables
    /// index 1. Critical is rolled here. hitself is always false and conter is always true. There
    /// is an extra 0.8 s wait and no death check between strikes.
    /// </summary>
    IEnumerator ShieldAttack(bool IsStaff) //IsStaff = 隊員攻擊/敵人HP減少
    {
        StaffClass Provider = new StaffClass();
        StaffClass Receiver = new StaffClass();
        GameObject ReceGO;
        if (IsStaff)
        {
            Provider = CurrentStaff;
            Receiver = CurrentEnemy;
            ReceGO = GOs[position];
        }
        else
        {
            Provider = CurrentEnemy;
            Receiver = CurrentStaff;
            ReceGO = Staff;
        }

        bool useRight = false;
        bool useLeft = false;

        if (IsStaff)
        {
            if (Provider.LeftShield) //判斷是否使用左手攻擊
            {
                useRight = true;
            }
            if (Provider.RightShield) //判斷是否使用右手攻擊
                useLeft = true;
        }
        else
        {
            useRight = true;
        }

        bool critical = AF.fomula.CriticalCauculate(Provider, Receiver);

        int i0 = 0;
        int i1 = 0;

        // If the staff has neither flag, i0 becomes 1 and i1 stays 0, so the loop body never runs.
        if (useLeft) //判斷是否使用雙手攻擊
            i1 = 1;
        if (!useRight)
            i0 = 1;

        for (int i = i0; i <= i1; i++)
        {
            MeleeSkillsAnimator(IsStaff, i, 1f); //使用左右手做攻擊
            if (!Hit(Provider, Receiver, -1))
            {
                yield return StartCoroutine(ShowMiss(ReceGO, Provider.Name));
            }
            else
            {
                int damage = 0;
                if (i == 0)
                {
                    damage += AF.fomula.DamageCalculate(Provider, Receiver, critical, true);
                }
                else
                {
                    damage += AF.fomula.DamageCalculate(Provider, Receiver, critical, false);
                }

                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(ShowHits(ReceGO, critical));
                yield return new WaitForSeconds(0.8f);
                yield return StartCoroutine(MeleeAttackHitResult(IsStaff, false, damage, critical, true));//展示被擊中的狀態
            }
        }
    }
}
