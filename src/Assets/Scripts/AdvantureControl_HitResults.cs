/*
 * Resolves what happens after a melee or magic attack lands in a battle, and holds helpers for
 * picking a unit's action, dressing the staff unit's hands, playing attack animations and sounds,
 * and running healing skills. The two hit-result coroutines take damage the caller has already
 * computed. They scale it through the attacker's skills, give the defender chances to avoid,
 * reflect or block it, pass it to ShowGetHurt, then run follow-ups such as life steal, debuffs and
 * counters. Roles come from IsStaff and the shared CurrentStaff, CurrentEnemy, Staff and
 * GOs[position] fields, so those must point at the current combatants before a call. Each visible
 * step is yielded in turn, so banners, texts and particles play in the order the rules are
 * checked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class AdvantureControl
{
	/// <summary>
	/// Works out attacker (Provider) and defender (Receiver) and their scene objects from IsStaff
	/// and hitself, then applies damage modifiers in a fixed order. Some checks end the coroutine
	/// early with no damage. Because damage is a local copy, the shield halving and status
	/// reductions here change only what reaches ShowGetHurt and the later life steal and counter
	/// amounts. Most multipliers round half up through (int)(x + 0.5f).
	/// </summary>
	IEnumerator MeleeAttackHitResult(bool IsStaff, bool hitself, int damage, bool critical, bool conter)
	{
		// Both defaults are replaced on every branch below; ProvGO and ReceGO are likewise
		// assigned on every path before use.
		StaffClass Provider = new StaffClass();
		StaffClass Receiver = new StaffClass();
		GameObject ProvGO;
		GameObject ReceGO;
		if (IsStaff)
		{
			Provider = CurrentStaff;
			ProvGO = Staff;
			// With hitself the attacker is also the target, so every defender check below runs
			// against the attacker's own skills and statuses.
			if (hitself)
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
			if (hitself)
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

		//特殊技能
		if (CurrentStaff.StaffID == 3 & IsStaff)
		{
			if (CurrentEnemy.BOSS)//鞠躬盡瘁
			{
				damage = (int)(damage * 1.1f + 0.5f);
			}
		}
		// Skill 224 counts active statuses 0 to 11 on the defender and adds 50% per status: with 3
		// active, 100 becomes 100 * 2.5 = 250.
		if (Provider.skills.Contains(224))//背水一戰
		{
			int temp = 0;
			for(int i = 0; i <= 11; i++)
			{
				if(Receiver.Status[i] > 0)
				{
					temp += 1;
				}
			}
			if(temp > 0)
			{
				damage = (int)(damage*(1+temp*0.5f)+0.5f);
                yield return StartCoroutine(ShowSkill(224, Provider, ProvGO));
                yield return StartCoroutine(ShowText(Provider.Name + AF.MC.GetString(150)));
			}
		}
		// Skill 235 only triggers while the attacker's HP equals Attribute[0], and then gives a
		// flat 1.5x, for example 100 to 150.
		if (Provider.skills.Contains(235) && Provider.HP == Provider.Attribute[0])//滿損一擊
		{
			InstanPartical(AF.item.Partical_Advanture[52], ProvGO.transform.position+new Vector3(0,15,0));
			damage = (int)(damage*1.5f+0.5f);
            yield return StartCoroutine(ShowSkill(235, Provider, ProvGO));
            yield return StartCoroutine(ShowText(Provider.Name + AF.MC.GetString(150)));
		}
		// Skill 238 doubles damage once if any of the attacker's own statuses 0 to 11 is active;
		// the number of active statuses does not matter.
		if (Provider.skills.Contains(238))//刀劍交鋒
		{
			bool temp = false;
			for(int i = 0; i <= 11; i ++)
			{
				if(Provider.Status[i] > 0)
				{
					temp = true;
				}
			}
			if(temp)
			{
				damage += damage;
                yield return StartCoroutine(ShowSkill(238, Provider, ProvGO));
                yield return StartCoroutine(ShowText(Provider.Name + AF.MC.GetString(150)));
			}
		}
		// Skill 239 uses the same +50% per status as skill 224, but counts the attacker's own
		// statuses 12 to 22.
		if (Provider.skills.Contains(239))//催化倍殺
		{
			int temp = 0;
			for(int i = 12; i <= 22; i++)
			{
				if(Provider.Status[i] > 0)
				{
					temp += 1;
				}
			}
			if(temp > 0)
			{
				damage = (int)(damage*(1+temp*0.5f)+0.5f);
                yield return StartCoroutine(ShowSkill(239, Provider, ProvGO));
                yield return StartCoroutine(ShowText(Provider.Name + AF.MC.GetString(150)));
			}
		}
		// An active Status[32] on the defender cancels the whole hit before any defender skill or
		// effect runs: no damage, no life steal, no counter.
		if(Receiver.Status[32] > 0)
		{
			InstanPartical(AF.item.Partical_Advanture[23],ReceGO.transform.position+new Vector3(0,15,0));
			yield return StartCoroutine(ShowText(Receiver.Name + AF.MC.GetString(151)));
			yield break;
		}
		//Reflect
		if (Receiver.skills.Contains(256) && !conter && !hitself && Receiver.Status[1] <= 0 && Receiver.Status[3] <= 0 && Receiver.Staff)
        {
            if (Receiver.LeftShield || Receiver.RightShield)
            {
                if (UnityEngine.Random.Range(0, 100) < 20)
                {
                    yield return StartCoroutine(ShowSkill(256, Receiver, ReceGO));
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(ShowText(Receiver.Name + AF.MC.GetString(153)));
                    yield return StartCoroutine(ShieldAttack(true));
                    yield break;
                }
            }
        }
		// Skill 248 is a 30% full evade, blocked by the same statuses 1 and 3 as skill 256, and it
		// ends the coroutine with no damage.
		if (Receiver.skills.Contains(248) && Receiver.Status[1] <= 0 && Receiver.Status[3] <= 0)//流光
		{
			if(UnityEngine.Random.Range(0, 100) < 30)
			{
                yield return StartCoroutine(ShowSkill(248, Receiver, ReceGO));
                yield return new WaitForSeconds(0.5f);
                InstanPartical(AF.item.Partical_Advanture[55],ReceGO.transform.position+new Vector3(0,15,0));
                yield return StartCoroutine(ShowText(Receiver.Name + AF.MC.GetString(151)));
				yield break;
			}
		}
		//盾牌
		if (Receiver.skills.Contains(249) || Receiver.skills.Contains(250) || Receiver.skills.Contains(251))
		{
			if(Receiver.Staff)
			{
				int rate = 0;
				if (Receiver.skills.Contains(249))
				{
					rate += 20;
				}
				if (Receiver.skills.Contains(250))
				{
					rate += 40;
				}
				if (Receiver.skills.Contains(251))
				{
					rate += 60;
				}

				//右手
				if (Receiver.RightShield && (UnityEngine.Random.Range(0, 100) < rate))//確認為盾
				{
					if (Receiver.skills.Contains(251))
					{
                        yield return StartCoroutine(ShowSkill(251, Receiver, ReceGO));
					}
					else if (Receiver.skills.Contains(250))
					{
                        yield return StartCoroutine(ShowSkill(250, Receiver, ReceGO));
					}
					else
					{
                        yield return StartCoroutine(ShowSkill(249, Receiver, ReceGO));
					}

					characterAnimator.ItemGrabWave(0.5f, false, false, true);
					GameObject temp = GameObject.Instantiate(AF.item.AudioAdvanture[0], ReceGO.transform.position, Quaternion.identity);
					AF.MC.PlayAudioAdvanture(temp.GetComponent<AudioSource>());
					// Rounding half up keeps small hits from vanishing: 7 becomes (int)(3.5 + 0.5)
					// = 4, and 1 stays 1.
					damage = (int)(damage * 0.5f + 0.5f);
                    yield return StartCoroutine(ShowText(Receiver.Name + AF.MC.GetString(152)));

					// Skills 257 and 258 add statuses 15 and 12 for 2 turns to the defender after
					// a right-hand block; the left-hand branch below has no such follow-up.
					if (Receiver.skills.Contains(257))
					{
                        yield return StartCoroutine(ShowSkill(257, Receiver, ReceGO));
                        yield return new WaitForSeconds(0.5f);
                        InstanPartical(AF.item.Partical_Advanture[52], ReceGO.transform.position+new Vector3(0,15,0));
						yield return StartCoroutine(PutStatusIntoSC(Receiver, 15, 2));
					}
					if (Receiver.skills.Contains(258))
					{
                        yield return StartCoroutine(ShowSkill(258, Receiver, ReceGO));
                        yield return new WaitForSeconds(0.5f);
                        InstanPartical(AF.item.Partical_Advanture[52], ReceGO.transform.position + new Vector3(0, 15, 0));
						yield return StartCoroutine(PutStatusIntoSC(Receiver, 12, 2));
					}
				}

				//左手
				if (Receiver.LeftShield && (UnityEngine.Random.Range(0, 100) < rate))//確認為盾
				{
					if (Receiver.skills.Contains(251))
					{
                        yield return StartCoroutine(ShowSkill(251, Receiver, ReceGO));
					}
					else if (Receiver.skills.Contains(250))
					{
                        yield return StartCoroutine(ShowSkill(250, Receiver, ReceGO));
					}
					else
					{
                        yield return StartCoroutine(ShowSkill(249, Receiver, ReceGO));
					}

					characterAnimator.ItemGrabWave(0.5f, true, false, true);
					GameObject temp = GameObject.Instantiate(AF.item.AudioAdvanture[0], ReceGO.transform.position, Quaternion.identity);
					AF.MC.PlayAudioAdvanture(temp.GetComponent<AudioSource>());
					damage = (int)(damage * 0.5f + 0.5f);
                    yield return StartCoroutine(ShowText(Receiver.Name + AF.MC.GetString(152)));

				}
			}
		}

		// Statuses 27 and 28 exclude each other here: 27 cuts damage to 75% and 28 to 50%, with 27
		// checked first. The same statuses later set the counter strength.
		if (Receiver.Status[27] > 0)
		{
			damage = (int)(damage * 0.75 + 0.5);
            yield return StartCoroutine(ShowText(Receiver.Name + AF.MC.GetString(160)));
		}
		else if (Receiver.Status[28] > 0)
		{
			damage = (int)(damage * 0.5 + 0.5);
            yield return StartCoroutine(ShowText(Receiver.Name + AF.MC.GetString(160)));
		}
		// Damage is applied at this point. Everything after it is aftermath and uses the reduced
		// damage value.
		yield return StartCoroutine(ShowGetHurt(ReceGO, Provider, Receiver, critical, damage, false));

		// After the hit, defender Status[3] is cleared and a message is shown.
		if (Receiver.Status[3] > 0)
		{
			Receiver.Status[3] = 0;
            yield return StartCoroutine(ShowText(Receiver.Name + AF.MC.GetString(143)));
		}
		//施放技能回復
		if (Provider.HP > 0)
		{
			if (Provider.skills.Contains(217) || Provider.skills.Contains(218) || Provider.skills.Contains(219) || Provider.skills.Contains(220) || (IsStaff && Provider.StaffID == 34))//吸血
			{
				InstanPartical(AF.item.Partical_Advanture[50], ReceGO.transform.position+new Vector3(0,15,0));
				int tempHP = 0;
				// Unless the attacker has skill 205, damage is clamped to 999 before the steal
				// shares are taken. This also lowers the damage later used by the status 26 to 28
				// counters.
				if (damage >= 999 && !Provider.skills.Contains(205))
				{
					damage = 999;
				}
				// Steal shares add up per owned skill and round separately: damage 1200 without
				// 205 becomes 999, and skills 217 plus 220 heal 100 + 500 = 600.
				if (Provider.skills.Contains(217))
				{
					tempHP += (int)(damage * 0.1f + 0.5f);
				}
				if (Provider.skills.Contains(218))
				{
					tempHP += (int)(damage * 0.2f + 0.5f);
				}
				if (Provider.skills.Contains(219))
				{
					tempHP += (int)(damage * 0.3f + 0.5f);
				}
				if (Provider.skills.Contains(220))
				{
					tempHP += (int)(damage * 0.5f + 0.5f);
				}
				if (IsStaff && Provider.StaffID == 34)
				{
					tempHP += (int)(damage * 0.1f + 0.5f);
				}
                yield return StartCoroutine(ShowGetHeal(ProvGO, Provider, tempHP, false));
            }

			// Skill 221 heals half of Attribute[0] on a critical hit, independent of the damage
			// dealt.
			if (Provider.skills.Contains(221) & critical)//銳氣
			{
				int tempHP = 0;
				tempHP = (int)(Provider.Attribute[0] * 0.5f + 0.5f);
                yield return StartCoroutine(ShowGetHeal(ProvGO, Provider, tempHP, false));
            }
		}

		// Skill 222 has a 30% chance to cut both DEFmin and DEFmax by 10%, rounded: DEFmin 45
		// loses 5 and becomes 40. The cut stays on the StaffClass object.
		if (Provider.skills.Contains(222) && (UnityEngine.Random.Range(0, 100) < 30))//破甲
		{
			InstanPartical(AF.item.Partical_Advanture[9], ReceGO.transform.position+new Vector3(0,15,0));
			Receiver.DEFmin -= (int)(Receiver.DEFmin * 0.1f + 0.5f);
			Receiver.DEFmax -= (int)(Receiver.DEFmax * 0.1f + 0.5f);
            yield return StartCoroutine(ShowText(Receiver.Name + AF.MC.GetString(148)));
		}
		// Skill 223 has a 30% chance to cut defender Attribute[3] by 10%, rounded the same way.
		if (Provider.skills.Contains(223) && (UnityEngine.Random.Range(0, 100) < 30))//破魔
		{
			InstanPartical(AF.item.Partical_Advanture[9], ReceGO.transform.position+new Vector3(0,15,0));
			Receiver.Attribute[3] -= (int)(Receiver.Attribute[3] * 0.1f + 0.5f);
            yield return StartCoroutine(ShowText(Receiver.Name + AF.MC.GetString(149)));
		}
		// Skill 227 has a 40% chance to add status 0 for Random.Range(3, 6) turns, which is 3 to 5
		// because the int upper bound is excluded.
		if (Provider.skills.Contains(227) && (UnityEngine.Random.Range(0, 100) < 40))//中毒
		{
			InstanPartical(AF.item.Partical_Advanture[14], ReceGO.transform.position+new Vector3(0,15,0));
			yield return StartCoroutine(PutStatusIntoSC(Receiver, 0, UnityEngine.Random.Range(3, 6)));
		}
		// Skills 228 and 229 both apply status 3 for 2 to 4 turns at 30% each, with different
		// particles. Status 3 was cleared after the hit above, so this reapplies it.
		if (Provider.skills.Contains(228) && (UnityEngine.Random.Range(0, 100) < 30))//減速
		{
			InstanPartical(AF.item.Partical_Advanture[47], ReceGO.transform.position+new Vector3(0,15,0));
			yield return StartCoroutine(PutStatusIntoSC(Receiver, 3, UnityEngine.Random.Range(2, 5)));
		}
		if (Provider.skills.Contains(229) && (UnityEngine.Random.Range(0, 100) < 30))//昏眩
		{
			InstanPartical(AF.item.Partical_Advanture[51], ReceGO.transform.position+new Vector3(0,15,0));
			yield return StartCoroutine(PutStatusIntoSC(Receiver, 3, UnityEngine.Random.Range(2, 5)));
		}
		//反震
		if (!conter && !hitself && Receiver.HP > 0)
		{
			if (Receiver.skills.Contains(240) || Receiver.skills.Contains(242) || Receiver.Status[26] > 0 || Receiver.Status[27] > 0 || Receiver.Status[28] > 0)
			{
				// Skills 240 and 242 make the defender act again through FightAct on the opposite
				// side with no skill (-1) and the last flag set.
				if (Receiver.skills.Contains(240))//100%反擊
				{
                    yield return StartCoroutine(ShowSkill(240, Receiver, ReceGO));
                    yield return StartCoroutine(FightAct(!IsStaff, -1, true));
				}
				else if (Receiver.skills.Contains(242))
				{
                    yield return StartCoroutine(ShowSkill(242, Receiver, ReceGO));
                    yield return StartCoroutine(FightAct(!IsStaff, -1, true));
				}
				else if (Receiver.Status[26] > 0)
				{
                    yield return StartCoroutine(ShowSkill(419, Receiver, ReceGO));
                    yield return StartCoroutine(ShowGetHurt(ProvGO, Receiver, Provider, false, damage, false));
				}
				else if (Receiver.Status[27] > 0)
				{
                    yield return StartCoroutine(ShowSkill(420, Receiver, ReceGO));
                    yield return StartCoroutine(ShowGetHurt(ProvGO, Receiver, Provider, false, (int)(damage * 1.5f + 0.5f), false));
				}
				else if (Receiver.Status[28] > 0)
				{
                    yield return StartCoroutine(ShowSkill(421, Receiver, ReceGO));
                    yield return StartCoroutine(ShowGetHurt(ProvGO, Receiver, Provider, false, damage * 2, false));
				}
			}
		}
	}

    /// <summary>
    /// Applies a magic hit whose damage, target objects and skill ID the caller provides.
    /// reflectNum carries how many times the spell has already bounced. Skill IDs 108 to 112 heal
    /// the target instead of hurting it. Other skills pass through absorb, shield, reflect boost
    /// and shield counter steps before and after ShowGetHurt.
    /// </summary>
    IEnumerator MagicAttackHitResult(GameObject ReceGO, GameObject ProvGO, StaffClass Provider, StaffClass Receiver, int damage, int skillID, int reflectNum)
    {
        //法師特殊
        if (Provider.skills.Contains(247))//魔法吸收
        {
            yield return StartCoroutine(ShowSkill(247, Provider, ProvGO));
            int drawHP = (int)(Provider.HP * 0.25f);
            yield return StartCoroutine(ShowGetHurt(ProvGO, Provider, Provider, false, drawHP, false));
            damage = (int)(damage * 1.5f);
        }
        // Skill 347 works independently of 247 and can stack with it: it costs half of the HP left
        // after 247 and doubles damage, so both together give 3x, truncated at each step.
        if (Provider.skills.Contains(347))//魔法吸收 LV2
        {
            yield return StartCoroutine(ShowSkill(247, Provider, ProvGO));
            int drawHP = (int)(Provider.HP * 0.5f);
            yield return StartCoroutine(ShowGetHurt(ProvGO, Provider, Provider, false, drawHP, false));
            damage = (int)(damage * 2.0f);
        }
        // Skill IDs 108 to 112 turn the damage value into healing on the target. No shield,
        // reflect or counter step runs for them.
        if (skillID >= 108 && skillID <= 112)
        {
            yield return StartCoroutine(ShowGetHeal(ReceGO, Provider, damage, false));
        }
        else
        {
            //黑開最大剋星
            if (Receiver.skills.Contains(346) && Provider.magic0 != 0 && skillID >= 104 && skillID <= 106 && Receiver.Staff)//黑魔
            {
                // && binds tighter than ||, so this reads as (left shield and magic0 match) or
                // (right shield and magic1 match).
                if (Receiver.LeftShield && Receiver.magic0 == Provider.magic0 || Receiver.RightShield && Receiver.magic1 == Provider.magic0)
                {
                    yield return StartCoroutine(ShowSkill(346, Receiver, ReceGO));
                    yield return StartCoroutine(ShowGetHeal(ReceGO, Receiver, damage, false));
                    yield break;
                }
            }
            //盾牌
            if (Receiver.skills.Contains(249) || Receiver.skills.Contains(250) || Receiver.skills.Contains(251))
            {
                if (Receiver.Staff)
                {
                    // Magic block odds use smaller tiers than melee: 20, 30 and 40, so all three
                    // together give 90%.
                    int rate = 0;
                    if (Receiver.skills.Contains(249))
                    {
                        rate += 20;
                    }
                    if (Receiver.skills.Contains(250))
                    {
                        rate += 30;
                    }
                    if (Receiver.skills.Contains(251))
                    {
                        rate += 40;
                    }

                    //右手
                    if (Receiver.RightShield && (UnityEngine.Random.Range(0, 100) < rate))//確認為盾
                    {
                        if (Receiver.skills.Contains(251))
                        {
                            yield return StartCoroutine(ShowSkill(251, Receiver, ReceGO));
                        }
                        else if (Receiver.skills.Contains(250))
                        {
                            yield return StartCoroutine(ShowSkill(250, Receiver, ReceGO));
                        }
                        else
                        {
                            yield return StartCoroutine(ShowSkill(249, Receiver, ReceGO));
                        }

                        characterAnimator.ItemGrabWave(0.5f, false, false, true);
                        GameObject temp = GameObject.Instantiate(AF.item.AudioAdvanture[0], ReceGO.transform.position, Quaternion.identity);
                        AF.MC.PlayAudioAdvanture(temp.GetComponent<AudioSource>());
                        damage = (int)(damage * 0.5f + 0.5f);
                        yield return StartCoroutine(ShowText(Receiver.Name + AF.MC.GetString(152)));

                        if (Receiver.skills.Contains(257))
                        {
                            yield return StartCoroutine(ShowSkill(257, Receiver, ReceGO));
                            yield return new WaitForSeconds(0.5f);
                            InstanPartical(AF.item.Partical_Advanture[52], ReceGO.transform.position + new Vector3(0, 15, 0));
                            yield return StartCoroutine(PutStatusIntoSC(Receiver, 15, 2));
                        }
                        if (Receiver.skills.Contains(258))
                        {
                            yield return StartCoroutine(ShowSkill(258, Receiver, ReceGO));
                            yield return new WaitForSeconds(0.5f);
                            InstanPartical(AF.item.Partical_Advanture[52], ReceGO.transform.position + new Vector3(0, 15, 0));
                            yield return StartCoroutine(PutStatusIntoSC(Receiver, 12, 2));
                        }
                    }

                    //左手
                    if (Receiver.LeftShield && (UnityEngine.Random.Range(0, 100) < rate))//確認為盾
                    {
                        if (Receiver.skills.Contains(251))
                        {
                            yield return StartCoroutine(ShowSkill(251, Receiver, ReceGO));
                        }
                        else if (Receiver.skills.Contains(250))
                        {
                            yield return StartCoroutine(ShowSkill(250, Receiver, ReceGO));
                        }
                        else
                        {
                            yield return StartCoroutine(ShowSkill(249, Receiver, ReceGO));
                        }

                        characterAnimator.ItemGrabWave(0.5f, true, false, true);
                        GameObject temp = GameObject.Instantiate(AF.item.AudioAdvanture[0], ReceGO.transform.position, Quaternion.identity);
                        AF.MC.PlayAudioAdvanture(temp.GetComponent<AudioSource>());
                        damage = (int)(damage * 0.5f + 0.5f);
                        yield return StartCoroutine(ShowText(Receiver.Name + AF.MC.GetString(152)));
                    }
                }
            }

            //魔反
            if ((StaffAct && CurrentStaff.skills.Contains(350)) || (!StaffAct && CurrentEnemy.skills.Contains(350)))
            {
                if (reflectNum < 2)
                {
                    damage = damage * 2 * (2 - reflectNum);
                }
            }
            yield return StartCoroutine(ShowGetHurt(ReceGO, Provider, Receiver, false, damage, false));

            //反震
            if (Receiver.HP > 0 && Receiver.skills.Contains(259))
            {
                if (Receiver.LeftShield || Receiver.RightShield)
                {
                    if (Receiver.Staff)
                    {
                        if (Receiver.LeftShield)
                        {
                            yield return StartCoroutine(ShowSkill(259, Receiver, ReceGO));
                            yield return new WaitForSeconds(0.5f);
                            characterAnimator.ItemGrabWave(0.5f, true, false, true);
                            InstanPartical(AF.item.Partical_Advanture[21], ReceGO.transform.position + new Vector3(0, 15, 0));
                            int temp = (int)(damage * 0.2f);
                            yield return StartCoroutine(ShowGetHurt(ProvGO, Receiver, Provider, false, temp, false));
                        }
                        if (Receiver.RightShield)
                        {
                            yield return StartCoroutine(ShowSkill(259, Receiver, ReceGO));
                            yield return new WaitForSeconds(0.5f);
                            characterAnimator.ItemGrabWave(0.5f, false, false, true);
                            InstanPartical(AF.item.Partical_Advanture[21], ReceGO.transform.position + new Vector3(0,15,0));
                            int temp = (int)(damage * 0.2f);
                            yield return StartCoroutine(ShowGetHurt(ProvGO, Receiver, Provider, false, temp, false));
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Picks a unit's next action and returns -1 for a plain attack or a skill ID. The weights are
	/// AttackRate for attacking and SkillRate for each eligible skill, laid end to end. Example:
	/// AttackRate 50, SkillRate 10 and three eligible skills give a total of 80, and a roll of 55
	/// lands in (50, 60] and returns the first eligible skill.
	/// </summary>
	int rollSkills(StaffClass stuffC)
	{
		//骰技能
		int skillRoll = 0;
		//骰技能權重
		List<int> skillRate = new List<int>();
		for (int i = 0; i < stuffC.skills.Count; i++)
		{
			// A skill is eligible if it lies outside the range from SkillCode[2] up to but not
			// including SkillCode[3], is at most 500, and is not 999. List order follows
			// stuffC.skills.
			if ((stuffC.skills[i] < AF.SkillCode[2]) || (stuffC.skills[i] >= AF.SkillCode[3]) )
			{
				if(stuffC.skills[i] <= 500 && stuffC.skills[i] != 999)	skillRate.Add(stuffC.skills[i]);

			}
		}

		float totalRate = 0;

		totalRate += stuffC.AttackRate;
		totalRate += stuffC.SkillRate * skillRate.Count;

		// Random.Range with float bounds includes both ends, which is why every comparison below
		// uses <=.
		float randomResult = UnityEngine.Random.Range(0, totalRate);

		if (randomResult <= stuffC.AttackRate)
		{
			skillRoll = -1;
		}
		else if (randomResult <= stuffC.AttackRate + stuffC.SkillRate * 1)
		{
			skillRoll = skillRate[0];
		}
		else if (randomResult <= stuffC.AttackRate + stuffC.SkillRate * 2)
		{
			skillRoll = skillRate[1];
		}
		else if (randomResult <= stuffC.AttackRate + stuffC.SkillRate * 3)
		{
			skillRoll = skillRate[2];
		}
		else if (randomResult <= stuffC.AttackRate + stuffC.SkillRate * 4)
		{
			skillRoll = skillRate[3];
		}
		else
		{
			// The final branch reads index 4, so the band table assumes at most five eligible
			// skills.
			skillRoll = skillRate[4];
		}

		// Statuses 0 and 2 override the roll with skills 404 and 405. Since 405 is checked last,
		// it wins when both apply.
		if (stuffC.skills.Contains(404) && stuffC.Status[0] > 0)
		{
			skillRoll = 404;
		}
		if (stuffC.skills.Contains(405) && stuffC.Status[2] > 0)
		{
			skillRoll = 405;
		}
		return skillRoll;
	}

	/// <summary>
	/// Re-parents the staff object under UA.AdvantureBase[itemID], resets its sprite layer, redraws
	/// the hand gear, and refreshes passive skills on CurrentStaff by reference before building the
	/// status prefab.
	/// </summary>
	void RenewStaff()
	{
		Staff.transform.parent = UA.AdvantureBase[itemID].transform;
		Staff.GetComponent<CharacterAnimator>().RenewSpritesLayer("advanture", 3);
		RenewStaffWeapon();
		//res Skills
		AF.RS.RenewPassiveSkills(ref CurrentStaff);
        CreateStuffStatusPrefab();
	}

	/// <summary>
	/// Draws both hand items from AF.User.user.Onuse. Each staff has slots starting at staffID * 5:
	/// slot +0 is the left hand and +1 the right. In each entry, element 0 is the gear index and
	/// element 5 a 1-based MagicColor index, where 0 means no outline.
	/// </summary>
	void RenewStaffWeapon()
	{
		//left
		if (AF.User.user.Onuse[staffID * 5] != null)
		{
			// The outline is switched off first, so a previous item's glow does not remain when
			// the new item has no colour.
			Staff.GetComponent<CharacterAnimator>().LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = false;
			int gearID = int.Parse(AF.User.user.Onuse[staffID * 5][0]);
			Staff.GetComponent<CharacterAnimator>().LeftHandWeapon.GetComponentInChildren<SpriteRenderer>().sprite = AF.item.GearList[gearID];
			if (int.Parse(AF.User.user.Onuse[staffID * 5][5]) > 0)
			{
				Staff.GetComponent<CharacterAnimator>().LeftHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
				// MagicColor values appear to be stored on a 0 to 255 scale, so dividing by 255
				// converts them to Unity's 0 to 1 Color range; value 2 picks MagicColor[1].
				Staff.GetComponent<CharacterAnimator>().LeftHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[int.Parse(AF.User.user.Onuse[staffID * 5][5]) - 1] / 255;
			}

			// Gear indices at or above GearCode[Shield] count as shields. This flag on Weaponwave
			// is what later shield checks rely on.
			if (gearID < AF.GearCode[(int)AF.GearType.Shield])
			{
				Staff.GetComponent<CharacterAnimator>().LeftHandWeapon.GetComponent<Weaponwave>().shield = false;
			}
			else
			{
				Staff.GetComponent<CharacterAnimator>().LeftHandWeapon.GetComponent<Weaponwave>().shield = true;
			}
		}
		else
		{
			// An empty slot only clears the sprite; the outline and shield flag keep their
			// previous values.
			Staff.GetComponent<CharacterAnimator>().LeftHandWeapon.GetComponentInChildren<SpriteRenderer>().sprite = null;
		}

		//right
		if (AF.User.user.Onuse[staffID * 5 + 1] != null)
		{
			Staff.GetComponent<CharacterAnimator>().RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = false;
			int gearID = int.Parse(AF.User.user.Onuse[staffID * 5 + 1][0]);
			Staff.GetComponent<CharacterAnimator>().RightHandWeapon.GetComponentInChildren<SpriteRenderer>().sprite = AF.item.GearList[gearID];
			if (int.Parse(AF.User.user.Onuse[staffID * 5 + 1][5]) > 0)
			{
				Staff.GetComponent<CharacterAnimator>().RightHandWeapon.GetComponentInChildren<SpriteOutline>().enabled = true;
				Staff.GetComponent<CharacterAnimator>().RightHandWeapon.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[int.Parse(AF.User.user.Onuse[staffID * 5 + 1][5]) - 1] / 255;
			}

			if (gearID < AF.GearCode[(int)AF.GearType.Shield])
			{
				Staff.GetComponent<CharacterAnimator>().RightHandWeapon.GetComponent<Weaponwave>().shield = false;
			}
			else
			{
				Staff.GetComponent<CharacterAnimator>().RightHandWeapon.GetComponent<Weaponwave>().shield = true;
			}
		}
		else
		{
			Staff.GetComponent<CharacterAnimator>().RightHandWeapon.GetComponentInChildren<SpriteRenderer>().sprite = null;
		}

	}

	/// <summary>
	/// Plays a melee swing: for the staff, i == 0 animates the left hand and any other value the
	/// right; an enemy plays its attack animation. The hit sound always spawns at the staff's
	/// position.
	/// </summary>
	void MeleeSkillsAnimator(bool IsStaff, int i, float speed)
	{
		if (IsStaff)
		{
			if (i == 0)
			{
				characterAnimator.ItemGrabWave(speed, true, false, true);
			}
			else
			{
				characterAnimator.ItemGrabWave(speed, false, false, true);
			}
		}
		else
		{
			GOs[position].GetComponent<EnemyAnimator>().Animate_start(speed, "attack");
		}

        GameObject obj = GameObject.Instantiate(AF.item.AudioAdvanture[2], Staff.transform.position, Quaternion.identity);
        AF.MC.PlayAudioAdvanture(obj.GetComponent<AudioSource>());
	}

	/// <summary>
	/// Starts a spell pose. For the staff it also tints the body outline by skill group: 101 to 103
	/// and 107 white; 104 to 106 use the caster's magic0 colour, or white when magic0 is 0; 108 to
	/// 112 and 120 green; all others a fixed purple.
	/// </summary>
	void MagicSkillsAnimatorStart(bool IsStaff, float speed, int skillID)
	{
		if (IsStaff)
		{
			//獲得染色
			Color col = new Color();
			if (skillID == 101 || skillID == 102 || skillID == 103 || skillID == 107)
			{
				col = Color.white;
			}
			else if (skillID == 104 || skillID == 105 || skillID == 106)
			{
				if (CurrentStaff.magic0 == 0)
				{
					col = Color.white;
				}
				else
				{
					// magic0 is 1-based, so magic0 1 reads MagicColor[0].
					col = AF.MagicColor[CurrentStaff.magic0 - 1] / 255;
				}
			}
			else if ((skillID >= 108 && skillID <= 112) || skillID == 120)
			{
				col = Color.green;
			}
			else
			{
				col = new Color(136 / 255f, 102 / 255f, 170 / 255f, 1);
			}

			characterAnimator.Animate_start(speed, "magic_start");
			Staff.GetComponent<SpriteOutline>().enabled = true;
			Staff.GetComponent<SpriteOutline>().color = col;
		}
		else
		{
			GOs[position].GetComponent<EnemyAnimator>().Animate_start(speed, "skill_start");
		}

        GameObject obj = GameObject.Instantiate(AF.item.AudioAdvanture[1], Staff.transform.position, Quaternion.identity);
        AF.MC.PlayAudioAdvanture(obj.GetComponent<AudioSource>());

    }

	/// <summary>
	/// Starts the pose for skills that are neither melee nor magic. Enemies share the skill_start
	/// clip used by magic.
	/// </summary>
	void OtherSkillsAnimatorStart(bool IsStaff, float speed)
	{
		if (IsStaff)
		{
			characterAnimator.Animate_start(speed, "pose");
		}
		else
		{
			GOs[position].GetComponent<EnemyAnimator>().Animate_start(speed, "skill_start");
		}

        GameObject obj = GameObject.Instantiate(AF.item.AudioAdvanture[2], Staff.transform.position, Quaternion.identity);
        AF.MC.PlayAudioAdvanture(obj.GetComponent<AudioSource>());
    }

	/// <summary>
	/// Returns a unit to rest after such a skill: the staff goes to the RightIdle clip, an enemy
	/// plays skill_end.
	/// </summary>
	void OtherSkillsAnimatorEnd(bool IsStuff, float speed)
	{
		if (IsStuff)
		{
			characterAnimator.Animate_start(speed, "RightIdle");
		}
		else
		{
			GOs[position].GetComponent<EnemyAnimator>().Animate_start(speed, "skill_end");
		}
	}

	/// <summary>
	/// Ends a spell pose and turns off the outline that MagicSkillsAnimatorStart enabled on the
	/// staff.
	/// </summary>
	void MagicSkillsAnimatorEnd(bool IsStuff, float speed)
	{
		if (IsStuff)
		{
			characterAnimator.Animate_start(speed, "magic_end");
			Staff.GetComponent<SpriteOutline>().enabled = false;
		}
		else
		{
			GOs[position].GetComponent<EnemyAnimator>().Animate_start(speed, "skill_end");
		}
	}

	/// <summary>
	/// Decides whether an attack connects. Skill IDs 0, 1 and 2 lower the attacker's hit value to
	/// 70%, 60% and 50% before AF.fomula.MissCalculate rolls it: 90 with skill 1 becomes (int)(54 +
	/// 0.5) = 54. Other IDs keep the full value.
	/// </summary>
	bool Hit(StaffClass Provider, StaffClass Receiver, int skillID)
	{
		int ProvHit = AF.RS.HitRate(Provider.skills);
		if (skillID == 0)
		{
			ProvHit = (int)(ProvHit * 0.7f + 0.5f);
		}
		else if (skillID == 1)
		{
			ProvHit = (int)(ProvHit * 0.6f + 0.5f);
		}
		else if (skillID == 2)
		{
			ProvHit = (int)(ProvHit * 0.5f + 0.5f);
		}
		//判定結果
		bool H = AF.fomula.MissCalculate(Provider, Receiver, ProvHit);
		//提供者命中降低
		if (Provider.Status[4] > 0)
		{
			H = false;
		}
		//接收者閃避提高
		if (Receiver.Status[24] > 0)
		{
			H = false;
		}

		return H;
	}

	/// <summary>
	/// Heals the unit by its full Attribute[0] once. The skill269 flag is set before the first
	/// yield, so a second call while the banner plays already sees it set. The method checks only
	/// the flag, not whether the unit owns skill 269.
	/// </summary>
	IEnumerator CheckSkill269(StaffClass SC, GameObject SCGO)
	{
        if (!SC.skill269)
        {
            SC.skill269 = true;
            yield return StartCoroutine(ShowSkill(269, SC, SCGO));
            yield return new WaitForSeconds(0.5f);
            InstanPartical(AF.item.Partical_Advanture[54],SCGO.transform.position+new Vector3(0,15,0));
            yield return StartCoroutine(ShowGetHeal(SCGO, SC, SC.Attribute[0], false));
        }
	}

	/// <summary>
	/// Each of skills 270, 271 and 272 heals separately by 5%, 10% and 30% of Attribute[0], so
	/// owning all three adds 45%. Every share is at least 1: Attribute[0] 15 gives (int)(0.75 +
	/// 0.5) = 1 for skill 270.
	/// </summary>
	IEnumerator CheckSkill270(StaffClass SC, GameObject SCGO)
	{
		if (SC.skills.Contains(270))
		{
            yield return StartCoroutine(ShowSkill(270, SC, SCGO));
            yield return new WaitForSeconds(0.5f);
            InstanPartical(AF.item.Partical_Advanture[0], SCGO.transform.position + new Vector3(0, 15, 0));
            int tempValue = (int)(SC.Attribute[0] * 0.05f + 0.5f);
            if (tempValue == 0) tempValue = 1;
            yield return StartCoroutine(ShowGetHeal(SCGO, SC, tempValue, false));
		}

		if (SC.skills.Contains(271))
		{
            yield return StartCoroutine(ShowSkill(271, SC, SCGO));
            yield return new WaitForSeconds(0.5f);
            InstanPartical(AF.item.Partical_Advanture[0], SCGO.transform.position + new Vector3(0, 15, 0));
            int tempValue = (int)(SC.Attribute[0] * 0.1f + 0.5f);
            if (tempValue == 0) tempValue = 1;
            yield return StartCoroutine(ShowGetHeal(SCGO, SC, tempValue, false));
        }

		if (SC.skills.Contains(272))
		{
            yield return StartCoroutine(ShowSkill(272, SC, SCGO));
            yield return new WaitForSeconds(0.5f);
            InstanPartical(AF.item.Partical_Advanture[0], SCGO.transform.position + new Vector3(0, 15, 0));
            int tempValue = (int)(SC.Attribute[0] * 0.3f + 0.5f);
            if (tempValue == 0) tempValue = 1;    
            yield return StartCoroutine(ShowGetHeal(SCGO, SC, tempValue, false));
        }

	}

}
