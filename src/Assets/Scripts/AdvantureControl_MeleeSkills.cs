/*
 * Plays out one melee skill as a coroutine between the current staff member (CurrentStaff on the
 * Staff object) and the current enemy (CurrentEnemy on GOs[position]). It first picks who gives
 * and who takes the blow, then works out which weapon hands may strike, then branches on skillID.
 * Most branches loop over those hands: they roll Hit, get damage from AF.fomula.DamageCalculate,
 * play ShowHits and particles, and apply the result through MeleeAttackHitResult. Because it
 * yields on waits and nested coroutines, callers must run it with StartCoroutine. It may end early
 * through yield break when HP runs out or a branch stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class AdvantureControl : MonoBehaviour
{
    /// <summary>
    /// IsStaff picks the attacking side, hitself makes the attacker its own target, critical is
    /// passed to every damage calculation, and conter is only forwarded to MeleeAttackHitResult. A
    /// skillID that matches no branch below does nothing once the weapon check has passed.
    /// </summary>
    IEnumerator MeleeSkills(bool IsStaff, bool critical,bool hitself,int skillID,bool conter)
    {
        StaffClass Provider = new StaffClass();
        StaffClass Receiver = new StaffClass();
        GameObject ProvGO;
        GameObject ReceGO;
        // Four cases come out of this: staff hits enemy, staff hits itself, enemy hits staff, or
        // enemy hits itself. ProvGO and ReceGO follow the same choice, so the effects appear on
        // the right object.
        if(IsStaff)
        {
            Provider = CurrentStaff;
            ProvGO = Staff;
            if(hitself)
            {
                Receiver = Provider;
                ReceGO = ProvGO;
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
            ProvGO = GOs[position];
            if(hitself)
            {
                Receiver = Provider;
                ReceGO = ProvGO;
            }
            else
            {
                Receiver = CurrentStaff;
                ReceGO = Staff;
            }
        }
        // A hand counts as armed only when its minimum physical attack is above zero. Index 0 is
        // read as left and index 1 as right; magic attack values are not looked at here.
        Boolean left = false;
        Boolean right = false;
        if(Provider.ATKmin0 > 0)
        {
            left = true;
        }
        if(Provider.ATKmin1 > 0)
        {
            right = true;
        }
        // Only the staff side gets the two no-weapon messages and leaves early. An unarmed enemy
        // goes on, but with begin 1 and end 0 every hand loop below runs zero times.
        if(IsStaff && !left && !right)
        {
            yield return StartCoroutine(ShowText(CurrentStaff.Name+AF.MC.GetString(68)));
            yield return StartCoroutine(ShowText(CurrentStaff.Name+AF.MC.GetString(69)+CurrentEnemy.Name));
            yield return new WaitForSeconds(0.5f);
            yield break;
        }
        //Check target side weapon
        int begin = 0;
        int end = 0;
        if(right)
        {
            end = 1;
        }
        if(!left)
        {
            begin=1;
        }
        

        // Skills 0, 1 and 2 strike skillID+2 times per hand (2, 3 or 4 strikes), and each strike
        // rolls Hit on its own. With both hands armed, skill 2 makes 8 strikes.
        if(skillID == 0||skillID == 1||skillID == 2)
        {
            //normal
            for(int i = begin;i<=end;i++)
            {
                for(int j=0;j<skillID+2;j++)
                {
                    MeleeSkillsAnimator(IsStaff,i,0.5f);
                    // On a miss the code waits 0.5 s, then spawns a Miss prefab 15 units above the
                    // target and moves it up to 25 units. The prefab is added to Prefabs and
                    // parented under UA.AdvantureBase[itemID]. The target shakes, and the loop
                    // goes straight to the next strike with no 0.8 s pause.
                    if(!Hit(Provider,Receiver,skillID))
                    {
                        yield return new WaitForSeconds(0.5f);
                        GameObject MissText = Instantiate(AF.item.Miss,ReceGO.transform.position+new Vector3(0,15,0),Quaternion.identity);
                        Prefabs.Add(MissText);
                        MissText.transform.parent = UA.AdvantureBase[itemID].transform;
                        MissText.GetComponent<Self_moveLerp>().act(ReceGO.transform.position+new Vector3(0,15,0),ReceGO.transform.position+new Vector3(0,25,0),1);
                        ReceGO.GetComponent<Self_shaking>().act(0.5f,1);
                    }
                    else
                    {
                        //計算傷害傳遞
                        if(i==0)
                        {
                            yield return StartCoroutine(ShowHits(ReceGO,critical));
                            // The last argument is true for hand 0 and false for hand 1, so
                            // DamageCalculate works out each hand on its own.
                            int hurt = AF.fomula.DamageCalculate(Provider,Receiver,critical,true);
                            // Only positive damage is applied. Zero or less shows message 128, and
                            // no HP checks run for that strike.
                            if(hurt>0)
                            {
                                yield return StartCoroutine(MeleeAttackHitResult(IsStaff,hitself,hurt,critical,conter));
                                // After each applied hit, both sides are checked, not just the
                                // receiver, because hitself can make either one the target. When
                                // HP is 0 or less and skill 269 is known, CheckSkill269 runs
                                // first. If HP is still 0 or less after that, the whole coroutine
                                // stops, and any strikes left are skipped.
                                if(CurrentStaff.HP<=0 && CurrentStaff.skills.Contains(269))
                                {
                                    yield return StartCoroutine(CheckSkill269(CurrentStaff,Staff));
                                }
                                if(CurrentStaff.HP<=0)
                                {
                                    yield break;
                                }
                                if(CurrentEnemy.HP<=0 && CurrentEnemy.skills.Contains(269))
                                {
                                    yield return StartCoroutine(CheckSkill269(CurrentEnemy,GOs[position]));
                                }
                                if(CurrentEnemy.HP<=0)
                                {
                                    yield break;
                                }
                            }
                            else
                            {
                                yield return ShowText(AF.MC.GetString(128));
                            }
                        }
                        else
                        {
                            // This mirrors the hand 0 path above, with false as the last argument,
                            // so the right hand's values are used.
                            yield return StartCoroutine(ShowHits(ReceGO,critical));
                            int hurt = AF.fomula.DamageCalculate(Provider,Receiver,critical,false);
                            if(hurt>0)
                            {
                                yield return StartCoroutine(MeleeAttackHitResult(IsStaff,hitself,hurt,critical,conter));
                                if(CurrentStaff.HP<=0 && CurrentStaff.skills.Contains(269))
                                {
                                    yield return StartCoroutine(CheckSkill269(CurrentStaff,Staff));
                                }
                                if(CurrentStaff.HP<=0)
                                {
                                    yield break;
                                }
                                if(CurrentEnemy.HP<=0 && CurrentEnemy.skills.Contains(269))
                                {
                                    yield return StartCoroutine(CheckSkill269(CurrentEnemy,GOs[position]));
                                }
                                if(CurrentEnemy.HP<=0)
                                {
                                    yield break;
                                }
                            }
                            else
                            {
                                yield return ShowText(AF.MC.GetString(128));
                            }
                        }
                        // This 0.8 s pause follows each successful strike, whether or not the
                        // damage was positive.
                        yield return new WaitForSeconds(0.8f);
                    }
                }
            }
        }
        else if(skillID == 3 || skillID == 4)
        {
            // Skills 3 and 4 make one strike per hand and heal the provider out of the damage
            // dealt. total and heal start again at zero for each hand.
            for(int i = begin;i<=end;i++)
            {
                int total = 0;
                int heal = 0;
                MeleeSkillsAnimator(IsStaff,i,1.0f);
                if(!Hit(Provider,Receiver,skillID))
                {
                    yield return StartCoroutine(ShowMiss(ReceGO,Provider.Name));
                }
                else
                {
                    if(i==0)
                    {
                        total+=AF.fomula.DamageCalculate(Provider,Receiver,critical,true);
                    }
                    else
                    {
                        total+=AF.fomula.DamageCalculate(Provider,Receiver,critical,false);
                    }
                    // This checks the provider's HP before this hit's damage is applied by
                    // MeleeAttackHitResult below. When it is 0 or less after any skill 269 check,
                    // the coroutine stops.
                    if(Provider.HP<=0 && Provider.skills.Contains(269))
                    {
                        yield return StartCoroutine(CheckSkill269(Provider,ProvGO));
                    }
                    if(Provider.HP<=0)
                    {
                        yield break;
                    }
                    if(skillID==3)
                    {
                        // Skill 3 heals half the damage, rounded half up for non-negative totals:
                        // a total of 7 gives 3.5+0.5 = 4. Skill 4 heals the full total.
                        heal+=(int)((float)total*0.5 + 0.5f);
                    }
                    else
                    {
                        heal+=total;
                    }
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowHits(ReceGO,critical));
                    // Here damage is applied even when total is 0, since this branch has no
                    // positive-damage check like skills 0–2. The heal then plays at the provider.
                    yield return StartCoroutine(MeleeAttackHitResult(IsStaff,hitself,total,critical,conter));
                    InstanPartical(AF.item.Partical_Advanture[0],ProvGO.transform.position+new Vector3(0,15,0));
                    yield return StartCoroutine(ShowGetHeal(ProvGO,Provider,heal,false));
                }
            }
        }
        else if(skillID == 8 || skillID == 9 || skillID == 10 || skillID == 11 || skillID == 12 || skillID == 13 || skillID == 14 || skillID == 15 || skillID == 16 || skillID == 17)
        {
            // Skills 8–17 change a StaffClass filled from Provider by PutSCinSC. tempSC is what
            // Hit and DamageCalculate get, while the weapon-hand range still comes from Provider's
            // values read earlier.
            StaffClass tempSC = new StaffClass();
            AF.StaffDB.PutSCinSC(ref tempSC,Provider);
            //8~14改武器 16~17吃武器材料 吃型態
            if(skillID == 8)//陰氣附加 黑
            {
                tempSC.magic0 = 1;
                tempSC.MATKmin0 += tempSC.ATKmin0;
                tempSC.MATKmax0 += tempSC.ATKmax0;
                tempSC.magic1 = 1;
                tempSC.MATKmin1 += tempSC.ATKmin1;
                tempSC.MATKmax1 += tempSC.ATKmax1;
                tempSC.ATKmin0 = 0;
                tempSC.ATKmax0 = 0;
                tempSC.ATKmin1 = 0;
                tempSC.ATKmax1 = 0;
                // Only the staff side has its weapon sprites outlined, since characterAnimator is
                // only changed when IsStaff is true.
                if(IsStaff)
                {
                    characterAnimator.RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                    characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                    characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[0]/255;
                    characterAnimator.RightHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[0]/255;
                }
            }
            else if(skillID == 9)//寒氣附加 藍
            {
                tempSC.magic0 = 3;
                tempSC.MATKmin0 += tempSC.ATKmin0;
                tempSC.MATKmax0 += tempSC.ATKmax0;
                tempSC.magic1 = 3;
                tempSC.MATKmin1 += tempSC.ATKmin1;
                tempSC.MATKmax1 += tempSC.ATKmax1;
                tempSC.ATKmin0 = 0;
                tempSC.ATKmax0 = 0;
                tempSC.ATKmin1 = 0;
                tempSC.ATKmax1 = 0;
                if(IsStaff)
                {
                    characterAnimator.RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                    characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                    characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[2]/255;
                    characterAnimator.RightHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[2]/255;
                }
            }
            else if(skillID == 10)//毒氣附加 綠
            {
                tempSC.magic0 = 4;
                tempSC.MATKmin0 += tempSC.ATKmin0;
                tempSC.MATKmax0 += tempSC.ATKmax0;
                tempSC.magic1 = 4;
                tempSC.MATKmin1 += tempSC.ATKmin1;
                tempSC.MATKmax1 += tempSC.ATKmax1;
                tempSC.ATKmin0 = 0;
                tempSC.ATKmax0 = 0;
                tempSC.ATKmin1 = 0;
                tempSC.ATKmax1 = 0;
                if(IsStaff)
                {
                    characterAnimator.RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                    characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                    characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[3]/255;
                    characterAnimator.RightHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[3]/255;
                }
            }
            else if(skillID == 11)//火氣附加 紅
            {
                tempSC.magic0 = 2;
                tempSC.MATKmin0 += tempSC.ATKmin0;
                tempSC.MATKmax0 += tempSC.ATKmax0;
                tempSC.magic1 = 2;
                tempSC.MATKmin1 += tempSC.ATKmin1;
                tempSC.MATKmax1 += tempSC.ATKmax1;
                tempSC.ATKmin0 = 0;
                tempSC.ATKmax0 = 0;
                tempSC.ATKmin1 = 0;
                tempSC.ATKmax1 = 0;
                if(IsStaff)
                {
                    characterAnimator.RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                    characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                    characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[1]/255;
                    characterAnimator.RightHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[1]/255;
                }
            }
            else if(skillID == 12)//聖氣附加 金
            {
                tempSC.magic0 = 6;
                tempSC.MATKmin0 += tempSC.ATKmin0;
                tempSC.MATKmax0 += tempSC.ATKmax0;
                tempSC.magic1 = 6;
                tempSC.MATKmin1 += tempSC.ATKmin1;
                tempSC.MATKmax1 += tempSC.ATKmax1;
                tempSC.ATKmin0 = 0;
                tempSC.ATKmax0 = 0;
                tempSC.ATKmin1 = 0;
                tempSC.ATKmax1 = 0;
                if(IsStaff)
                {
                    characterAnimator.RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                    characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                    characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[5]/255;
                    characterAnimator.RightHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[5]/255;
                }
            }
            else if(skillID == 13)//靈氣附加 紫
            {
                tempSC.magic0 = 5;
                tempSC.MATKmin0 += tempSC.ATKmin0;
                tempSC.MATKmax0 += tempSC.ATKmax0;
                tempSC.magic1 = 5;
                tempSC.MATKmin1 += tempSC.ATKmin1;
                tempSC.MATKmax1 += tempSC.ATKmax1;
                tempSC.ATKmin0 = 0;
                tempSC.ATKmax0 = 0;
                tempSC.ATKmin1 = 0;
                tempSC.ATKmax1 = 0;
                if(IsStaff)
                {
                    characterAnimator.RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                    characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
                    characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[4]/255;
                    characterAnimator.RightHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[4]/255;
                }
            }
            else if(skillID == 14)//武器 取消PM
            {
                tempSC.ATKmin0 += tempSC.MATKmin0;
                tempSC.ATKmin1 += tempSC.MATKmin1;
                tempSC.ATKmax0 += tempSC.MATKmax0;
                tempSC.ATKmax1 += tempSC.MATKmax1;
                tempSC.MATKmin0 = 0;
                tempSC.MATKmax0 = 0;
                tempSC.MATKmin1 = 0;
                tempSC.MATKmax1 = 0;
                if(IsStaff)
                {
                    characterAnimator.RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = false;
                    characterAnimator.LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = false;
                }
            }
            else if(skillID == 15)//型態 不影響PM
            {
                if(tempSC.magic0 > 0)
                {
                    tempSC.MATKmin0 += tempSC.ATKmin0;
                    tempSC.MATKmax0 += tempSC.ATKmax0;
                    tempSC.ATKmin0 = 0;
                    tempSC.ATKmax0 = 0;
                }
                if(tempSC.magic1 > 0)
                {
                    tempSC.MATKmin1 += tempSC.ATKmin1;
                    tempSC.MATKmax1 += tempSC.ATKmax1;
                    tempSC.ATKmin1 = 0;
                    tempSC.ATKmax1 = 0;
                }
            }
            else if(skillID == 16)//力素 取ATK一半
            {
                tempSC.ATKmin0+=(int)((float)tempSC.Attribute[2]*0.5+0.5f);
                tempSC.ATKmax0+=(int)((float)tempSC.Attribute[2]*0.5+0.5f);
                tempSC.ATKmin1+=(int)((float)tempSC.Attribute[2]*0.5+0.5f);
                tempSC.ATKmax1+=(int)((float)tempSC.Attribute[2]*0.5+0.5f);
                tempSC.Attribute[2]=(int)((float)tempSC.Attribute[2]*0.5+0.5f);
            }
            else if(skillID == 17)//魔素
            {
                tempSC.ATKmin0+=tempSC.Attribute[2];
                tempSC.ATKmax0+=tempSC.Attribute[2];
                tempSC.ATKmin1+=tempSC.Attribute[2];
                tempSC.ATKmax1+=tempSC.Attribute[2];
                tempSC.Attribute[2]=0;
            }
            // Each hand makes one strike with the changed stats, and damage starts again at zero
            // for each hand.
            for(int i = begin;i<=end;i++)
            {
                int damage = 0;
                MeleeSkillsAnimator(IsStaff,i,1.0f);
                if(!Hit(tempSC,Receiver,skillID))
                {
                    yield return StartCoroutine(ShowMiss(ReceGO,Provider.Name));
                }
                else
                {
                    // handMagic holds the element code of the hand that struck, and only skill 15
                    // uses it to pick a particle.
                    int handMagic = 0;
                    if(i==0)
                    {
                        handMagic = tempSC.magic0;
                        damage+=AF.fomula.DamageCalculate(tempSC,Receiver,critical,true);
                    }
                    else
                    {
                        handMagic = tempSC.magic1;
                        damage+=AF.fomula.DamageCalculate(tempSC,Receiver,critical,false);
                    }
                    // Skills 8–14 use particle index skillID−7, so skill 8 uses 1 and skill 14
                    // uses 7.
                    if(skillID == 8)
                    {
                        InstanPartical(AF.item.Partical_Advanture[skillID-7],ReceGO.transform.position+new Vector3(0,15,0));
                    }
                    else if(skillID == 9)
                    {
                        InstanPartical(AF.item.Partical_Advanture[skillID-7],ReceGO.transform.position+new Vector3(0,15,0));
                    }
                    else if(skillID == 10)
                    {
                        InstanPartical(AF.item.Partical_Advanture[skillID-7],ReceGO.transform.position+new Vector3(0,15,0));
                    }
                    else if(skillID == 11)
                    {
                        InstanPartical(AF.item.Partical_Advanture[skillID-7],ReceGO.transform.position+new Vector3(0,15,0));
                    }
                    else if(skillID == 12)
                    {
                        InstanPartical(AF.item.Partical_Advanture[skillID-7],ReceGO.transform.position+new Vector3(0,15,0));
                    }
                    else if(skillID == 13)
                    {
                        InstanPartical(AF.item.Partical_Advanture[skillID-7],ReceGO.transform.position+new Vector3(0,15,0));
                    }
                    else if(skillID == 14)
                    {
                        InstanPartical(AF.item.Partical_Advanture[skillID-7],ReceGO.transform.position+new Vector3(0,15,0));
                    }
                    else if(skillID == 15)
                    {
                        // The seven-entry table turns an element code into the particle that the
                        // skill setting that code uses: code 1→1, 2→4, 3→2, 4→3, 5→6 and 6→5. So
                        // handMagic must be between 0 and 6, and code 0 shows no particle.
                        if(handMagic!=0)
                        {
                            InstanPartical(AF.item.Partical_Advanture[new int[] { 0, 1, 4, 2, 3, 6, 5 }[handMagic]],ReceGO.transform.position+new Vector3(0,15,0));
                        }
                    }
                    else
                    {
                        // This else is reached only by skills 16 and 17, and both use particle 8.
                        InstanPartical(AF.item.Partical_Advanture[8],ReceGO.transform.position+new Vector3(0,15,0));
                    }
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowHits(ReceGO,critical));
                    yield return StartCoroutine(MeleeAttackHitResult(IsStaff,hitself,damage,critical,conter));
                }
            }
            // This runs once, after all hands have struck, and only for the staff side, whose
            // weapon outlines skills 8–14 may have changed.
            if(IsStaff)
            {
                RenewStaffWeapon();
            }
        }
        else if(skillID == 18 || skillID == 19 || skillID == 20 || skillID == 24 ||
                skillID == 25 || skillID == 26 || skillID == 27)
        {
            // Skills 18–20 and 24–27 deal normal damage, and then the hit may put a status on the
            // receiver through PutStatusIntoStuffClass. The status is applied before
            // MeleeAttackHitResult is called.
            for(int i = begin;i<=end;i++)
            {
                MeleeSkillsAnimator(IsStaff,i,1.0f);
                if(!Hit(Provider,Receiver,skillID))
                {
                    yield return StartCoroutine(ShowMiss(ReceGO,Provider.Name));
                }
                else
                {
                    int damage = 0;
                    if(i==0)
                    {
                        damage+=AF.fomula.DamageCalculate(Provider,Receiver,critical,true);
                    }
                    else
                    {
                        damage+=AF.fomula.DamageCalculate(Provider,Receiver,critical,false);
                    }
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowHits(ReceGO,critical));
                    // With int arguments, Random.Range returns a whole number from 0 to 99, so
                    // rand<60 is true for 60 of 100 values (60%) and rand<50 is true for 50%. The
                    // roll is made even for skills 18–20, which apply their status without it.
                    float rand = UnityEngine.Random.Range(0,100);
                    if(skillID == 18)
                    {
                        InstanPartical(AF.item.Partical_Advanture[9],ReceGO.transform.position+new Vector3(0,15,0));
                        AF.RS.PutStatusIntoStuffClass(ref Receiver,8,3);
                    }
                    else if(skillID == 19)
                    {
                        InstanPartical(AF.item.Partical_Advanture[9],ReceGO.transform.position+new Vector3(0,15,0));
                        AF.RS.PutStatusIntoStuffClass(ref Receiver,11,3);
                    }
                    else if(skillID == 20)
                    {
                        InstanPartical(AF.item.Partical_Advanture[9],ReceGO.transform.position+new Vector3(0,15,0));
                        AF.RS.PutStatusIntoStuffClass(ref Receiver,9,3);
                    }
                    else if(skillID == 24)
                    {
                        if(rand<60)
                        {
                            InstanPartical(AF.item.Partical_Advanture[10],ReceGO.transform.position+new Vector3(0,15,0));
                            AF.RS.PutStatusIntoStuffClass(ref Receiver,2,4);
                        }
                    }
                    else if(skillID == 25)
                    {
                        if(rand<50)
                        {
                            InstanPartical(AF.item.Partical_Advanture[13],ReceGO.transform.position+new Vector3(0,15,0));
                            AF.RS.PutStatusIntoStuffClass(ref Receiver,4,3);
                        }
                    }
                    else if(skillID == 26)
                    {
                        if(rand<50)
                        {
                            InstanPartical(AF.item.Partical_Advanture[12],ReceGO.transform.position+new Vector3(0,15,0));
                            AF.RS.PutStatusIntoStuffClass(ref Receiver,6,3);
                        }
                    }
                    else if(skillID == 27)
                    {
                        if(rand<60)
                        {
                            InstanPartical(AF.item.Partical_Advanture[11],ReceGO.transform.position+new Vector3(0,15,0));
                            AF.RS.PutStatusIntoStuffClass(ref Receiver,6,1);
                        }
                    }
                    yield return StartCoroutine(MeleeAttackHitResult(IsStaff,hitself,damage,critical,conter));
                }
            }
        }
        else if(skillID == 21 || skillID == 22 || skillID == 23)//撞墻術
        {
            for(int i = begin;i<=end;i++)
            {
                MeleeSkillsAnimator(IsStaff,i,1.0f);
                // Skills 21–23 pass −1 to Hit instead of skillID, as do every later branch that
                // rolls Hit.
                if(!Hit(Provider,Receiver,-1))
                {
                    yield return StartCoroutine(ShowMiss(ReceGO,Provider.Name));
                }
                else
                {
                    int damage = 0;
                    // Damage is based on the provider's current HP and ignores the receiver's
                    // stats and critical. With HP 30, skill 21 deals 7, skill 22 deals 15, and
                    // skill 23 deals 29; at HP 1 all three deal 0.
                    if(skillID == 21)
                    {
                        damage = (int)((float)Provider.HP*0.25f);
                    }
                    else if(skillID == 22)
                    {
                        damage = (int)((float)Provider.HP*0.5f);
                    }
                    else if(skillID == 23)
                    {
                        damage = Provider.HP-1;
                    }
                    InstanPartical(AF.item.Partical_Advanture[15],ProvGO.transform.position+new Vector3(0,15,0));
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowHits(ReceGO,critical));
                    // The provider is shown taking the same damage first, on ProvGO, before the
                    // receiver gets it through MeleeAttackHitResult.
                    yield return StartCoroutine(ShowGetHurt(ProvGO,Provider,Provider,false,damage,false));
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(MeleeAttackHitResult(IsStaff,hitself,damage,critical,conter));
                }
            }
        }
        else if(skillID == 34 || skillID == 35)//鉛彈炮
        {
            for(int i = begin;i<=end;i++)
            {
                MeleeSkillsAnimator(IsStaff,i,1.0f);
                if(!Hit(Provider,Receiver,-1))
                {
                    yield return StartCoroutine(ShowMiss(ReceGO,Provider.Name));
                }
                else
                {
                    // Skill 35 always makes a hit critical, and skill 34 does so 60% of the time.
                    // The parameter itself is overwritten, so once it is true it stays true for
                    // the other hand and is passed on to ShowHits and MeleeAttackHitResult.
                    if(!critical)
                    {
                        if(skillID == 35)
                        {
                            critical = true;
                        }
                        else if(UnityEngine.Random.Range(0,100)<60)
                        {
                            critical = true;
                        }
                    }
                    if(critical)
                    {
                        InstanPartical(AF.item.Partical_Advanture[16],ProvGO.transform.position+new Vector3(0,15,0));
                    }
                    int damage = 0;

                    if(i==0)
                    {
                        damage+=AF.fomula.DamageCalculate(Provider,Receiver,critical,true);
                    }
                    else
                    {
                        damage+=AF.fomula.DamageCalculate(Provider,Receiver,critical,false);
                    }
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowHits(ReceGO,critical));
                    yield return StartCoroutine(MeleeAttackHitResult(IsStaff,hitself,damage,critical,conter));
                }
            }
        }
        else if(skillID == 31 || skillID == 32 || skillID == 33)//空氣砲
        {
            // Skills 31–33 fire several shots per hand, and each shot rolls Hit. Their damage is
            // summed and then applied once per hand.
            for(int i = begin;i<=end;i++)
            {
                MeleeSkillsAnimator(IsStaff,i,1.0f);
                yield return new WaitForSeconds(0.3f);
                int roundCount = 0;
                // Random.Range with int arguments excludes its maximum, so skill 31 fires 2–3
                // shots, skill 32 fires 2–4, and skill 33 fires 2–5.
                if(skillID == 31)
                {
                    roundCount = UnityEngine.Random.Range(2,4);
                }
                else if(skillID == 32)
                {
                    roundCount = UnityEngine.Random.Range(2,5);
                }
                else 
                {
                    roundCount = UnityEngine.Random.Range(2,6);
                }
                InstanPartical(AF.item.Partical_Advanture[17],ReceGO.transform.position+new Vector3(0,15,0));
                yield return new WaitForSeconds(0.3f);
                int total = 0;
                int realHitTime = 0;
                for(int j = 0;j<roundCount;j++)
                {
                    // A missed shot shows the same floating Miss prefab and shake as skills 0–2,
                    // but with no wait before it.
                    if(!Hit(Provider,Receiver,-1))
                    {
                        GameObject MissText = Instantiate(AF.item.Miss,ReceGO.transform.position+new Vector3(0,15,0),Quaternion.identity);
                        Prefabs.Add(MissText);
                        MissText.transform.parent = UA.AdvantureBase[itemID].transform;
                        MissText.GetComponent<Self_moveLerp>().act(ReceGO.transform.position+new Vector3(0,15,0),ReceGO.transform.position+new Vector3(0,25,0),1);
                        ReceGO.GetComponent<Self_shaking>().act(0.5f,1);
                        //攻擊miss
                    }
                    else
                    {
                        realHitTime++;
                        float percent=0;
                        // The float form of Random.Range includes both ends, so each landed shot
                        // deals 40–60%, 50–70% or 60–80% of a normal hit.
                        if(skillID == 31)
                        {
                            percent = UnityEngine.Random.Range(0.4f,0.6f);
                        }
                        else if(skillID == 32)
                        {
                            percent = UnityEngine.Random.Range(0.5f,0.7f);
                        }
                        else
                        {
                            percent = UnityEngine.Random.Range(0.6f,0.8f);
                        }

                        //計算傷害傳遞
                        if(i==0)
                        {
                            // Each shot is scaled and rounded half up before it is added. For
                            // example, 20 damage at 0.47 gives 9.4+0.5, which truncates to 9.
                            total+=(int)((float)AF.fomula.DamageCalculate(Provider,Receiver,critical,true)*percent+0.5f);
                        }
                        else
                        {
                            total+=(int)((float)AF.fomula.DamageCalculate(Provider,Receiver,critical,false)*percent+0.5f);
                        }
                        yield return StartCoroutine(ShowHits(ReceGO,critical));
                    }
                }
                // The message reports how many shots landed. The summed total is then applied even
                // when it is 0, that is, when every shot missed.
                yield return StartCoroutine(ShowText(Receiver.Name+AF.MC.GetString(138)+realHitTime.ToString()+AF.MC.GetString(139)));
                yield return StartCoroutine(MeleeAttackHitResult(IsStaff,hitself,total,critical,conter));
            }
        }
        else if(skillID == 28) //裂光刀
        { 
            // Skill 28 never calls Hit, so every armed hand always deals its full damage.
            for(int i = begin;i<=end;i++)
            { 
                InstanPartical(AF.item.Partical_Advanture[18],ProvGO.transform.position+new Vector3(0,15,0));
                MeleeSkillsAnimator(IsStaff,i,1.0f);
                int total = 0;
                if(i==0)
                {
                    total+=AF.fomula.DamageCalculate(Provider,Receiver,critical,true);
                }
                else
                {
                    total+=AF.fomula.DamageCalculate(Provider,Receiver,critical,false);
                }
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(ShowHits(ReceGO,critical));
                yield return StartCoroutine(MeleeAttackHitResult(IsStaff,hitself,total,critical,conter));
            }
        }
        else if(skillID == 30) //吸力升天拳 無視防禦力
        {
            // Skill 30 calculates damage against a StaffClass filled from Receiver with DEFmin and
            // DEFmax set to 0. The hit roll still uses the real Receiver. tempSC is built once,
            // before the hand loop.
            StaffClass tempSC = new StaffClass();
            AF.StaffDB.PutSCinSC(ref tempSC,Receiver);
            tempSC.DEFmax = 0;
            tempSC.DEFmin = 0;
            for(int i = begin;i<=end;i++)
            { 
                MeleeSkillsAnimator(IsStaff,i,1.0f);
                if(!Hit(Provider,Receiver,-1))
                {
                    yield return StartCoroutine(ShowMiss(ReceGO,Provider.Name));
                }
                else
                {
                    int total = 0;
                    if(i==0)
                    {
                        total+=AF.fomula.DamageCalculate(Provider,tempSC,critical,true);
                    }
                    else
                    {
                        total+=AF.fomula.DamageCalculate(Provider,tempSC,critical,false);
                    }
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowHits(ReceGO,critical));
                    InstanPartical(AF.item.Partical_Advanture[8],ReceGO.transform.position+new Vector3(0,15,0));
                    yield return StartCoroutine(MeleeAttackHitResult(IsStaff,hitself,total,critical,conter));
                }
            }
        }
        else if(skillID == 29) //魔力吸收拳 越少血越通常魔力攻擊 最高三倍
        {
            for(int i = begin;i<=end;i++)
            { 
                MeleeSkillsAnimator(IsStaff,i,1.0f);
                if(!Hit(Provider,Receiver,-1))
                {
                    yield return StartCoroutine(ShowMiss(ReceGO,Provider.Name));
                }
                else
                {
                    int total = 0;
                    float times = 0;
                    // The multiplier grows as the receiver's HP falls relative to Attribute[0]:
                    // full HP gives 0.1, half HP gives 1.1, and 0 HP gives 2.1. Damage 20 at half
                    // HP becomes 20×1.1+0.5 = 22.5, which truncates to 22.
                    float percent = (float)Receiver.HP/(float)Receiver.Attribute[0];
                    times = (1-percent)*2+0.1f;
                    if(i==0)
                    {
                        total+=(int)((float)AF.fomula.DamageCalculate(Provider,Receiver,critical,true)*times+0.5f);
                    }
                    else
                    {
                        total+=(int)((float)AF.fomula.DamageCalculate(Provider,Receiver,critical,false)*times+0.5f);
                    }
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowHits(ReceGO,critical));
                    InstanPartical(AF.item.Partical_Advanture[19],ReceGO.transform.position+new Vector3(0,15,0));
                    yield return StartCoroutine(MeleeAttackHitResult(IsStaff,hitself,total,critical,conter));
                }
            }
        }
        else if(skillID == 36)
        {
            // Skill 36 never calls Hit: each hand deals damage and then tries to steal. When the
            // receiver's Staff flag is set, the coroutine ends right after the first hand's
            // damage, and the second hand is skipped.
            for(int i = begin;i<=end;i++)
            { 
                MeleeSkillsAnimator(IsStaff,i,1.0f);
                int total = 0;
                if(i==0)
                {
                    total+=AF.fomula.DamageCalculate(Provider,Receiver,critical,true);
                }
                else
                {
                    total+=AF.fomula.DamageCalculate(Provider,Receiver,critical,false);
                }
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(ShowHits(ReceGO,critical));
                yield return StartCoroutine(MeleeAttackHitResult(IsStaff,hitself,total,critical,conter));
                if(Receiver.Staff)
                {
                    yield break;
                }
                else
                {
                    InstanPartical(AF.item.Partical_Advanture[58],ReceGO.transform.position+new Vector3(0,15,0));
                    yield return new WaitForSeconds(0.5f);
                    InstanPartical(AF.item.Partical_Advanture[58],ProvGO.transform.position+new Vector3(0,15,0));
                    yield return new WaitForSeconds(0.5f);
                    // The steal flag is checked again for each hand, so with both hands armed the
                    // second hand shows message 159 after the first one steals.
                    if(!Receiver.steal)
                    {
                        List<int> items = new List<int>();
                        // Column 9 of the receiver's row in AF.Sys.Enemy() is always stolen.
                        // int.Parse throws if a cell does not hold integer text.
                        items.Add(int.Parse(AF.Sys.Enemy()[Receiver.StaffID][9]));
                        // When the acting staff member's StaffID is 10, one more item is added
                        // from column 9, 10 or 11, since Random.Range(0,3) gives 0–2.
                        if(CurrentStaff.StaffID == 10)
                        {
                            items.Add(int.Parse(AF.Sys.Enemy()[Receiver.StaffID][9+UnityEngine.Random.Range(0,3)]));
                        }
                        // The first availability flag is set whenever a steal happens. The flags
                        // for the next two columns are set only when their item actually drops in
                        // the loop below.
                        if(AF.User.user.EnemyAvailable[Receiver.StaffID][1]=="0")
                        {
                            AF.User.user.EnemyAvailable[Receiver.StaffID][1] = "1"; 
                        }
                        // For k = 1 and 2, the item in column 9+k drops when a 0–99 roll falls
                        // below AF.EnemyDropRate[k]. A rate of 30 means a 30% chance.
                        for(int k = 1;k<3;k++)
                        {
                            if(UnityEngine.Random.Range(0,100)<AF.EnemyDropRate[k])
                            {
                                items.Add(int.Parse(AF.Sys.Enemy()[Receiver.StaffID][9+k]));
                                if(AF.User.user.EnemyAvailable[Receiver.StaffID][1+k]=="0")
                                {
                                    AF.User.user.EnemyAvailable[Receiver.StaffID][1+k] = "1";
                                }
                            } 
                        }
                        AdditemIntoInventory(items);
                        yield return new WaitForSeconds(0.5f);
                        // This is set after the items are added, so later passes through this
                        // branch while Receiver holds this value take the message path instead.
                        Receiver.steal = true;
                    }
                    else
                    {
                        yield return StartCoroutine(ShowText(AF.MC.GetString(159)));
                    }
                }
            }
        }
    }
}
