using System.Collections.Generic;
using UnityEngine;

//Battle rules of statuses and passive skills (AF.RS).
//Statuses (Status table): 0..11 harmful (0 poison, 7 doom countdown, 8 burn), 12..22 helpful (12 regeneration), 23.. battle states.
public class RollSkill : MonoBehaviour
{
    //skills 273..284 ward off the harmful statuses 0..11
    const int WardSkill = 273;
    //skill 225: max HP +20%, 233: DEF +20%, 234: MDEF +20%
    //skills 230/231/232: hit +10/20/30
    //skills 294/295: fewer/more enemies, 296 mines, 297 trees, 298 chests (fewer mimics), 299 food on adventures

    public bool PutStatusIntoStuffClass(ref StaffClass sc, int statusCode, int last)
    {
        if (statusCode <= 11 && sc.skills.Contains(WardSkill + statusCode))
            return false;
        //a running death countdown goes on
        if (statusCode == 7 && sc.Status[7] > 0)
            return true;
        if (sc.Status[statusCode] < last)
            sc.Status[statusCode] = last;
        return true;
    }

    //after a turn: burn hurts, regeneration heals, every status counts down
    //(poison hurts in AdvantureControl.FightAct when the poisoned one acts)
    public void RenewStatusInStuffClass(ref StaffClass sc)
    {
        if (sc.Status[8] > 0 && sc.HP > 1)
        {
            //like poison, burn never kills
            int burn = (int)(sc.Attribute[0] * 0.05f + 0.5f);
            if (burn < 1)
                burn = 1;
            sc.HP -= burn;
            if (sc.HP < 1)
                sc.HP = 1;
        }
        if (sc.Status[12] > 0 && sc.HP > 0)
        {
            int heal = (int)(sc.Attribute[0] * 0.1f + 0.5f);
            if (heal < 1)
                heal = 1;
            sc.HP += heal;
            if (sc.HP > sc.Attribute[0])
                sc.HP = sc.Attribute[0];
        }
        for (int i = 0; i < sc.Status.Length; i++)
        {
            if (sc.Status[i] > 0)
                sc.Status[i]--;
        }
    }

    //passive skills on the fighter's figures (after StuffDBmanager has put in the gear skills)
    public void RenewPassiveSkills(ref StaffClass sc)
    {
        if (sc.skills.Contains(225))
        {
            int add = (int)(sc.Attribute[0] * 0.2f + 0.5f);
            sc.Attribute[0] += add;
            sc.HP += add;
        }
        if (sc.skills.Contains(233))
        {
            sc.DEFmin = (int)(sc.DEFmin * 1.2f + 0.5f);
            sc.DEFmax = (int)(sc.DEFmax * 1.2f + 0.5f);
        }
        if (sc.skills.Contains(234))
        {
            for (int i = 0; i < sc.MDEFmin.Count; i++)
            {
                sc.MDEFmin[i] = (int)(sc.MDEFmin[i] * 1.2f + 0.5f);
                sc.MDEFmax[i] = (int)(sc.MDEFmax[i] * 1.2f + 0.5f);
            }
        }
        if (sc.HP > sc.Attribute[0])
            sc.HP = sc.Attribute[0];
    }

    //the staff's skills on what an adventure meets (rates from AdvantureControl.RestoreRates)
    public void RenewAdvantureControl(AdvantureControl ac, StaffClass sc)
    {
        if (sc.skills.Contains(294))
            ac.enemyrate *= 0.5f;
        if (sc.skills.Contains(295))
            ac.enemyrate *= 2;
        if (sc.skills.Contains(296))
            ac.minerate *= 2;
        if (sc.skills.Contains(297))
            ac.treerate *= 2;
        if (sc.skills.Contains(298))
        {
            ac.chestrate *= 2;
            ac.mimicorate *= 0.5f;
        }
        if (sc.skills.Contains(299))
            ac.foodrate *= 2;
    }

    //hit rate in percent for fomula.MissCalculate
    public int HitRate(List<int> skills)
    {
        int rate = 100;
        if (skills.Contains(230))
            rate += 10;
        if (skills.Contains(231))
            rate += 20;
        if (skills.Contains(232))
            rate += 30;
        return rate;
    }
}
