/*
 * Holds the game's numeric rules as public methods on one MonoBehaviour: crafting time, rolling a
 * crafted item's attack and magic ranges, naming, pricing and costing it, material yield, and
 * combat rolls for damage, criticals, misses, turn order and experience. Crafting flows in a fixed
 * order: LukRateCalculate produces a luck multiplier that the ATK, MATK, ring and material methods
 * all scale by. The rolled ranges on a GearClass then drive GearNameSetter, which must run before
 * GearNameGenerater because the latter reads the ATKname and MATKname indices the former writes.
 * Gear base stats come from AF.Sys.Gear() rows (column 9 attack, 10 magic, 14 price) and staff
 * stats from AF.User.user.Stuff rows, all stored as strings and parsed on every call.
 * DamageCalculate is the only method that changes a combatant: it clears the attacker's one-shot
 * boost status after using it.
 */
using System.Collections.Generic;
using UnityEngine;

public class fomula : MonoBehaviour
{
    public float craftspeed(int StuffPoint, int WaitingTime)
    {
        // Float division, so a StuffPoint of 50 turns a WaitingTime of 300 into 300 / 1.5 = 200;
        // higher StuffPoint shortens the wait.
        return WaitingTime / (StuffPoint / 100f + 1f);
    }

    /// <summary>
    /// Writes two index fields, ATKname and MATKname, from how far the rolled attack and magic
    /// values exceed the gear's base values; GearNameGenerater later uses them as Title() row
    /// numbers and to score name quality.
    /// </summary>
    public void GearNameSetter(ref GearClass gear)
    {
        int weaponlevel;
        // This branch covers IDs from the Accessory code up to the ItemStart code, plus 801 to
        // 849; everything else falls through to the weapon grading below.
        if((gear.gearID < AF.GearCode[(int)AF.GearType.ItemStart] && gear.gearID >= AF.GearCode[(int)AF.GearType.Accessory]) || (gear.gearID >= 801 && gear.gearID < 850))
        {
            int minRoll = gear.ATKmin;
            int maxRoll = gear.ATKmax;
            int maxATK = int.Parse(AF.Sys.Gear()[gear.gearID][9]);
            int level = 0;
            // Levels step by whole multiples of the base: below 1x is -1, then 1x, 2x, 3x, and 4x
            // or more is level 3.
            if(maxRoll < maxATK)
            {
                level = -1;
            }
            else if(maxRoll < maxATK * 2)
            {
                level = 0;
            }
            else if(maxRoll < maxATK * 3)
            {
                level = 1;
            }
            else if(maxRoll < maxATK * 4)
            {
                level = 2;
            }
            else
            {
                level = 3;
            }

            if(level == -1)
            {
                gear.ATKname = 9;
            }
            else
            {
                // Example: base 10, maxRoll 25 gives level 1; with minRoll 2 the index is 30 + 6 +
                // 2 = 38. GearNameGenerater recovers the level from this as (38 - 2 - 30) / 6 + 1
                // = 2.
                gear.ATKname = 30 + level * 6 + minRoll;
            }

            if(gear.magic != 0)
            {
                // Magic is graded on the maximum in half steps of the base magic value (column
                // 10), giving levels -1 to 4.
                int maxMATK = int.Parse(AF.Sys.Gear()[gear.gearID][10]);
                minRoll = gear.mATK_min;
                maxRoll = gear.mATK_max;
                level = 0;
                if(maxRoll < maxMATK)
                {
                    level = -1;
                }
                else if(maxRoll < maxMATK * 1.5)
                {
                    level = 0;
                }
                else if(maxRoll < maxMATK * 2)
                {
                    level = 1;
                }
                else if(maxRoll < maxMATK * 2.5)
                {
                    level = 2;
                }
                else if(maxRoll < maxMATK * 3)
                {
                    level = 3;
                }
                else
                {
                    level = 4;
                }

                if(level == -1)
                {
                    // 99 marks magic below base; GearNameGenerater maps it to a fixed Title() row
                    // instead of a per-element one.
                    gear.MATKname = 99;
                    return;
                }
                // Each level holds six entries, one per magic element. Example: level 2 with magic
                // 3 gives 12 + 2 = 14.
                gear.MATKname = level * 6 + gear.magic - 1;
            }
            return;
        }
        // Weapons and other gear are graded on both ends of the range against the base attack in
        // column 9, giving indices 0 to 8, where lower is better, and 9 for a minimum below base.
        weaponlevel = int.Parse(AF.Sys.Gear()[gear.gearID][9]);
        
        // Example: base 10, ATKmin 22, ATKmax 27 gives a min ratio of 2.2 and a max ratio of 2.7,
        // so ATKname is 1.
        if((float)gear.ATKmin/(float)weaponlevel >= 2)
        {
            if((float)gear.ATKmax/(float)weaponlevel >= 3)
            {
                gear.ATKname = 0;
            }
            else if((float)gear.ATKmax/(float)weaponlevel >= 2.5)
            {
                gear.ATKname = 1;
            }
            else
            {
                gear.ATKname = 2;
                
            }
        }
        else if((float)gear.ATKmin/(float)weaponlevel >= 1.5)
        {
            if((float)gear.ATKmax/(float)weaponlevel >= 2.5)
            {
                gear.ATKname = 3;
            }
            else if((float)gear.ATKmax/(float)weaponlevel >= 2)
            {
                gear.ATKname = 4;
            }
            else
            {
                gear.ATKname = 5;
            }
        }
        else
        {
            // Reached only when ATKmin is under 1.5x base; a minimum under 1x gets 9 whatever the
            // maximum is.
            if(gear.ATKmin < weaponlevel)
            {
                gear.ATKname = 9;
            }
            else if((float)gear.ATKmax/(float)weaponlevel >= 2)
            {
                gear.ATKname = 6;
            }
            else if((float)gear.ATKmax/(float)weaponlevel >= 1.5)
            {
                gear.ATKname = 7;
            }
            else
            {
                gear.ATKname = 8;
            }
        }

        if(gear.magic != 0)
        {
            // Unlike the accessory path, weapon magic is graded on the minimum only, with strict
            // thresholds every 0.25x from 1.25x to 2x. Each tier adds 6 so the element, magic - 1,
            // selects within the block.
            int MweaponLevel = int.Parse(AF.Sys.Gear()[gear.gearID][10]);
            if(gear.mATK_min < MweaponLevel)
            {
                gear.MATKname = 99;
            }
            else if((float)gear.mATK_min/(float)MweaponLevel > 2)
            {
                gear.MATKname = gear.magic - 1 + 24;
            }
            else if((float)gear.mATK_min/(float)MweaponLevel > 1.75)
            {
                // Example: base magic 10 and mATK_min 18 give a ratio of 1.8, which lands here, so
                // magic 3 yields 2 + 18 = 20.
                gear.MATKname = gear.magic - 1 + 18;
            }
            else if((float)gear.mATK_min/(float)MweaponLevel > 1.5)
            {
                gear.MATKname = gear.magic - 1 + 12;
            }
            else if((float)gear.mATK_min/(float)MweaponLevel > 1.25)
            {
                gear.MATKname = gear.magic - 1 + 6;
            }
            else
            {
                gear.MATKname = gear.magic - 1;
            }
        }
        
    }

    /// <summary>
    /// Builds the display name from a magic prefix, an attack prefix and the gear's own name, then
    /// wraps it in a Unity rich-text color tag chosen by a quality score summed from both grades.
    /// </summary>
    public string GearNameGenerater(GearClass gear)
    {
        string gearName, magicName;
        int NameQuality = 0;  

        if(gear.magic == 0)
        {
            magicName = null;
        }
        else if(gear.MATKname == 99)
        {
            magicName = AF.Sys.Title()[10][AF.LanguageSetting];
        }
        else
        {
            // Magic prefixes sit four columns to the right of the attack prefixes in the same
            // Title() rows.
            magicName = AF.Sys.Title()[gear.MATKname][AF.LanguageSetting + 4];
            // This undoes the encoding in GearNameSetter to score level + 1. Example: MATKname 14
            // with magic 3 gives (14 - 3 + 1) / 6 + 1 = 3.
            NameQuality += ((gear.MATKname - gear.magic + 1)/6 + 1);
        }
        if((gear.gearID < AF.GearCode[(int)AF.GearType.ItemStart] && gear.gearID >= AF.GearCode[(int)AF.GearType.Accessory]) || (gear.gearID >= 801 && gear.gearID < 850))
        {
            int minRoll = gear.ATKmin;
            // Attack index 9, a minimum below base, adds nothing to the score.
            if(gear.ATKname != 9)
            {
                // Accessory index is 30 + level * 6 + minRoll, so this yields level + 1, from 1 to
                // 4.
                NameQuality += (gear.ATKname - minRoll - 30) / 6 + 1;
            }
        }
        else
        {
            if(gear.ATKname != 9)
            {
                // Maps the weapon grade 0 to 8 onto scores from 5 down to 1. Example: grade 0
                // gives 4.5 + 0.5 = 5, grade 1 gives 4 + 0.5, truncated to 4, and grade 8 gives 1.
                NameQuality += (int)(((9 - gear.ATKname) / 2f) + 0.5f);
            }
        }

        // The attack prefix comes from the Title() row given by ATKname in the language column,
        // and the gear name from Gear() column 1 + LanguageSetting.
        gearName = magicName + AF.Sys.Title()[gear.ATKname][AF.LanguageSetting] + AF.Sys.Gear()[gear.gearID][1+AF.LanguageSetting];
        // Quality can reach 9 (magic up to 5 plus a weapon grade up to 5 or an accessory up to 4).
        // The tiers start at 8, 6, 4 and 2, and anything lower gets the last color.
        if(NameQuality >= 8)
        {
            gearName = "<color=#ff8000ff>" + gearName + "</color>";
        }
        else if(NameQuality >= 6)
        {
            gearName = "<color=#ffff00ff>" + gearName + "</color>";
        }
        else if(NameQuality >= 4)
        {
            gearName = "<color=#0000ffff>" + gearName + "</color>";
        }
        else if(NameQuality >= 2)
        {
            gearName = "<color=#ffffffff>" + gearName + "</color>";
        }
        else
        {
            gearName = "<color=#c0c0c0ff>" + gearName + "</color>";
        }
        return gearName;
    }

    /// <summary>
    /// Returns a multiplier for crafting results, drawn from one of four bands depending on a 0 to
    /// 1999 dice roll measured against the staff's column 11 value, which is used as luck.
    /// </summary>
    public float LukRateCalculate(int stuffID)
    {
        // Tutorial state 4 returns a neutral 1 so results there do not depend on chance.
        if (AF.User.user.tutorial == 4)
        {
            return 1f;
        }
        float LukRate = 0f;
        int Luk = int.Parse(AF.User.user.Stuff[stuffID][11]);
        
        // The int overload of Random.Range excludes its maximum, so the dice is a whole number
        // from 0 to 1999.
        float dice = UnityEngine.Random.Range(0, 2000);
        int bossskillModify1 = 20;
        int bossskillModify2 = 200;
        int bossskillModify3 = 1800;
        // A learned skill level in bossskills[2] multiplies the two good-roll thresholds by level
        // + 2; the bad-roll threshold is left as it is.
        if(AF.User.user.bossskills[2] >= 0)
        {
            int skilllv = AF.User.user.bossskills[2];
            bossskillModify1 *= skilllv + 2;
            bossskillModify2 *= skilllv + 2;
        }

        
        // Example: luck 110 and no skill give thresholds of 40, 310 and 1820. About 2% of rolls
        // fall in the 1.7 to 2 band, about 13.5% in 1.3 to 1.5, and 9% in 0 to 0.2. The rest get
        // 0.85 to 1.15.
        if(dice <= Luk / 5.5 + bossskillModify1)
        {
            LukRate = UnityEngine.Random.Range(1.7f, 2f);
        }
        else if(dice <= Luk + bossskillModify2)
        {
            LukRate = UnityEngine.Random.Range(1.3f, 1.5f);
        }
        else if(dice >= bossskillModify3 + Luk / 5.5f)
        {
            LukRate = UnityEngine.Random.Range(0f, .2f);
        }
        else
        {
            LukRate = UnityEngine.Random.Range(.85f, 1.15f);
        }
        return LukRate;
    }

    /// <summary>
    /// Writes the crafted attack range through the ref parameters: base attack plus a staff stat,
    /// both scaled by luck, capped at multiples of base set by the crafting setup, then scaled by a
    /// station multiplier.
    /// </summary>
    public void ATKcalculate(int gearID, int staffID, int ItemLevel, float LUKrate, ref int atkmin, ref int atkmax, CraftControl cc)
    {
        int attackattribute = int.Parse(AF.Sys.Gear()[gearID][0]);
        int stuffsum5 = 0;
        // The gear's attack attribute in column 0 picks which staff column feeds the result: 0
        // uses column 9, and attribute n uses column 1 + 2n (1 uses 3, 2 uses 5).
        if(attackattribute == 0)
        {
            stuffsum5 = 9;
        }
        else
        {
            stuffsum5 = 1 + attackattribute * 2;
        }
        int stuffsum = int.Parse(AF.User.user.Stuff[staffID][stuffsum5]);
        float forgeModify1, forgeModify2;
        // ItemLevel 0 to 3 pick the weights for the minimum and the spread; any other value zeroes
        // both, leaving only base times luck.
        switch (ItemLevel)
        {
            case 0:
                forgeModify1 = .5f;
                forgeModify2 = .5f;
                break;
            case 1:
                forgeModify1 = .75f;
                forgeModify2 = .75f;
                break;
            case 2:
                forgeModify1 = .75f;
                forgeModify2 = 1f;
                break;
            case 3:
                forgeModify1 = 1f;
                forgeModify2 = .75f;
                break;
            default:
                forgeModify1 = 0;
                forgeModify2 = 0;
                break;
        }

        // The two terms are truncated separately. Example: base 10, staff stat 40, ItemLevel 1,
        // luck 1 gives 10 + 30 = 40, which a LimitMin of 3 caps to 30.
        atkmin = (int)((float.Parse(AF.Sys.Gear()[gearID][9]) * LUKrate)) + (int)(stuffsum * forgeModify1 * LUKrate);
        if(atkmin >= (int.Parse(AF.Sys.Gear()[gearID][9]) * cc.csi.LimitMin))
        {
            atkmin = (int.Parse(AF.Sys.Gear()[gearID][9]) * cc.csi.LimitMin);
        }
        // The spread comes from staff column 11. Continuing the example: 20 * 0.75 = 15 gives
        // atkmax 45, under a LimitMax 5 cap of 50.
        atkmax = atkmin + (int)((float.Parse(AF.User.user.Stuff[staffID][11]) * forgeModify2) * LUKrate);
        if(atkmax >= (int.Parse(AF.Sys.Gear()[gearID][9]) * cc.csi.LimitMax))
        {
            atkmax = (int.Parse(AF.Sys.Gear()[gearID][9]) * cc.csi.LimitMax);
        }

        
        // The station multiplier is applied after the caps, so a multiplier above 1 can push the
        // final values past base times the limit.
        if(cc.ItemCode == (int)AF.CraftItemType.forge)
        {
            atkmin = (int)(atkmin * cc.csi.ForgeAdd);
            atkmax = (int)(atkmax * cc.csi.ForgeAdd);
        }
        else if(cc.ItemCode == (int)AF.CraftItemType.handwork)
        {
            atkmin = (int)(atkmin * cc.csi.CraftTableAdd);
            atkmax = (int)(atkmax * cc.csi.CraftTableAdd);
        }
    }

    /// <summary>
    /// Same pattern as ATKcalculate for magic: base magic from column 10 and staff column 7, both
    /// weighted by 0.7 and by the magic level.
    /// </summary>
    public void MATKcalculate(int gearID, int staffID, int ItemLevel, float LUKrate, ref int Matkmin, ref int Matkmax, int MagicLevel, CraftControl cc)
    {
        int Stuffsum6 = int.Parse(AF.User.user.Stuff[staffID][7]);
        float enchantModify1, enchantModify2;
        // Magic level 1 gives 1.0, and each further level adds 0.2 (level 3 gives 1.4).
        float MagicModify = (MagicLevel * .2f + .8f);
        switch (ItemLevel)
        {
            case 0:
                enchantModify1 = .5f;
                enchantModify2 = .5f;
                break;
            case 1:
                enchantModify1 = .75f;
                enchantModify2 = .75f;
                break;
            case 2:
                enchantModify1 = .75f;
                enchantModify2 = 1f;
                break;
            case 3:
                enchantModify1 = 1f;
                enchantModify2 = .75f;
                break;
            default:
                enchantModify1 = 0;
                enchantModify2 = 0;
                break;
        }

        // Example: base 10, column 7 value 50, ItemLevel 0, luck 1, magic level 1 gives 10 +
        // (int)(35 * 0.5) = 27 before the LimitMin cap.
        Matkmin = (int)(float.Parse(AF.Sys.Gear()[gearID][10]) * LUKrate) + (int)((Stuffsum6 * .7f) * enchantModify1 * LUKrate * MagicModify);
        if(Matkmin >= (int.Parse(AF.Sys.Gear()[gearID][10]) * cc.csi.LimitMin))
        {
            Matkmin = (int.Parse(AF.Sys.Gear()[gearID][10]) * cc.csi.LimitMin);
        }
        Matkmax = Matkmin + (int)((float.Parse(AF.User.user.Stuff[staffID][11]) * .7f) * enchantModify2 * LUKrate * MagicModify);
        if(Matkmax >= (int.Parse(AF.Sys.Gear()[gearID][10]) * cc.csi.LimitMax))
        {
            Matkmax = (int.Parse(AF.Sys.Gear()[gearID][10]) * cc.csi.LimitMax);
        }

        // The enchanter multiplier is applied regardless of ItemCode, after the caps.
        Matkmin = (int)(Matkmin * cc.csi.EnchanterAdd);
        Matkmax = (int)(Matkmax * cc.csi.EnchanterAdd);
    }

    /// <summary>
    /// Produces the attack values for ring-type gear: the minimum is just a random small offset,
    /// and the maximum is base attack scaled by luck plus a small staff-stat bonus.
    /// </summary>
    public void RingFirstCalculate(int gearID, int staffID, int ItemLevel, float LUKrate, ref int atkmin, ref int atkmax, CraftControl cc)
    {
        int attackattribute = int.Parse(AF.Sys.Gear()[gearID][0]);
        int stuffsum5 = 0;
        if(attackattribute == 0)
        {
            stuffsum5 = 9;
        }
        else
        {
            stuffsum5 = 1 + attackattribute * 2;
        }
        int stuffsum = int.Parse(AF.User.user.Stuff[staffID][stuffsum5]);
        float forgeModify1, forgeModify2;
        // The ring weights are much smaller than the ATKcalculate ones and are summed rather than
        // applied to separate ends.
        switch (ItemLevel)
        {
            case 0:
                forgeModify1 = .05f;
                forgeModify2 = .05f;
                break;
            case 1:
                forgeModify1 = .1f;
                forgeModify2 = .1f;
                break;
            case 2:
                forgeModify1 = .1f;
                forgeModify2 = .2f;
                break;
            case 3:
                forgeModify1 = .2f;
                forgeModify2 = .1f;
                break;
            default:
                forgeModify1 = 0;
                forgeModify2 = 0;
                break;
        }

        // Range(0, 6) gives 0 to 5, which fits the six-wide level blocks GearNameSetter builds
        // from ATKmin.
        atkmin = UnityEngine.Random.Range(0,6);

        int Luk = int.Parse(AF.Sys.Gear()[gearID][9]);
        // Example: staff stat 50, ItemLevel 2 with weights summing to 0.3, luck 1 gives 50 * 0.3 /
        // 2.5 = 6. With base 10 the maximum becomes 16.
        int Fluk = (int)((stuffsum) * (forgeModify1 + forgeModify2) * LUKrate / 2.5f);

        atkmax = (int)(Luk * LUKrate) + Fluk;

        // Only the maximum gets the station multiplier; the minimum keeps its 0 to 5 roll.
        if(cc.ItemCode == (int)AF.CraftItemType.forge)
        {
            atkmax = (int)(atkmax * cc.csi.ForgeAdd);
        }
        else if(cc.ItemCode == (int)AF.CraftItemType.handwork)
        {
            atkmax = (int)(atkmax * cc.csi.CraftTableAdd);
        }
    }

    /// <summary>
    /// Magic counterpart of RingFirstCalculate. The minimum is a random 0 to 3, and the maximum is
    /// base magic times a factor built from staff column 7, luck and the enchanter multiplier.
    /// </summary>
    public void RingSecondCalculate(int gearID, int staffID, int ItemLevel, float LUKrate, ref int atkmin, ref int atkmax, int MagicLevel, CraftControl cc)
    {
        int Stuffsum6 = int.Parse(AF.User.user.Stuff[staffID][7]);
        float enchantModify1, enchantModify2;
        switch (ItemLevel)
        {
            case 0:
                enchantModify1 = .15f;
                enchantModify2 = .15f;
                break;
            case 1:
                enchantModify1 = .3f;
                enchantModify2 = .3f;
                break;
            case 2:
                enchantModify1 = .5f;
                enchantModify2 = .5f;
                break;
            case 3:
                enchantModify1 = .5f;
                enchantModify2 = .5f;
                break;
            default:
                enchantModify1 = 0;
                enchantModify2 = 0;
                break;
        }
        atkmin = UnityEngine.Random.Range(0,4);

        int Matk = int.Parse(AF.Sys.Gear()[gearID][10]);
        
        // Luck enters once through the bonus term and once as its own base term. Example: column 7
        // value 100, ItemLevel 2 (sum 1.0), luck 1 gives 0.2 + 1 = 1.2, so base magic 10 becomes
        // 12.
        float fixMagic = (Stuffsum6/500f) * (enchantModify1 + enchantModify2) * LUKrate + 1f * LUKrate;
        atkmax = (int)(Matk * fixMagic * cc.csi.EnchanterAdd);
    }

    /// <summary>
    /// Sets gear.price from the base price in column 14 plus the amount the rolled maxima exceed
    /// base attack and base magic, floored at 1, then applies skill and crafter multipliers.
    /// </summary>
    public void PriceCalculate(ref GearClass gear)
    {
        // This branch uses only the Accessory-to-ItemStart range, without the 801 to 849 IDs that
        // the naming methods group with it. It charges 4 per excess point and truncates its skill
        // multiplier.
        if(gear.gearID < AF.GearCode[(int)AF.GearType.ItemStart] && gear.gearID >= AF.GearCode[(int)AF.GearType.Accessory])
        {
            gear.price = int.Parse(AF.Sys.Gear()[gear.gearID][14]);
            // Example: base price 100, ATKmax 30 over a base of 10 gives 140; with skill level 2
            // the price becomes 182.
            gear.price += (gear.ATKmax - int.Parse(AF.Sys.Gear()[gear.gearID][9])) * 4;
            if(gear.magic != 0)
            {
                gear.price += (gear.mATK_max - int.Parse(AF.Sys.Gear()[gear.gearID][10])) * 4;
            }
            if(gear.price <= 1)
            {
                    gear.price = 1;
            }

            // A negative bossskills[3] means no bonus. Level 0 gives 1.1, then 1.2, 1.3 and 1.5 at
            // level 3.
            if(AF.User.user.bossskills[3] >= 0)
            {
                int skilllv = AF.User.user.bossskills[3];
                if(skilllv == 3)
                {
                    gear.price = (int)(gear.price * 1.5f );
                }
                else if(skilllv == 2)
                {
                    gear.price = (int)(gear.price * 1.3f);
                }
                else if(skilllv == 1)
                {
                    gear.price = (int)(gear.price * 1.2f);
                }
                else
                {
                    gear.price = (int)(gear.price * 1.1f);
                }
            }

            return;
        }
        gear.price = 0;
        // Other gear charges 2 per excess point. A maximum below base lowers the price, so the
        // floor below keeps it at least 1.
        gear.price += int.Parse(AF.Sys.Gear()[gear.gearID][14]) + 2 *(gear.ATKmax - int.Parse(AF.Sys.Gear()[gear.gearID][9]));
        
        if(gear.price <= 1)
        {
                gear.price = 1;
        }
        if(gear.magic != 0)
        {
            gear.price += 2 *(gear.mATK_max - int.Parse(AF.Sys.Gear()[gear.gearID][10]));
        }
        // The floor is applied again because a magic maximum below base can drag the price back
        // down.
        if(gear.price <= 1)
        {
                gear.price = 1;
        }

        //secret skill
        if(AF.User.user.bossskills[3] >= 0)
        {
            int skilllv = AF.User.user.bossskills[3];
            if(skilllv == 3)
            {
                // This branch rounds to nearest with + 0.5, unlike the accessory branch. Example:
                // 140 * 1.3 + 0.5 = 182.5 becomes 182.
                gear.price = (int)(gear.price * 1.5f  + .5f);
            }
            else if(skilllv == 2)
            {
                gear.price = (int)(gear.price * 1.3f  + .5f);
            }
            else if(skilllv == 1)
            {
                gear.price = (int)(gear.price * 1.2f  + .5f);
            }
            else
            {
                gear.price = (int)(gear.price * 1.1f  + .5f);
            }
        }
        //牛角
        if(gear.crafter == 16)
        {
            gear.price = (int)(gear.price * 1.1f  + .5f);
        }
        //牛角 炎王 壓勢烏斯
        else if(gear.crafter == 24 || gear.crafter == 49 || gear.crafter == 50)
        {
            gear.price = (int)(gear.price * 1.2f  + .5f);
        }
    }

    /// <summary>
    /// Returns a crafting cost: a fixed 5x base attack for some gear ranges, otherwise the staff's
    /// averaged stats with staff-specific and skill discounts.
    /// </summary>
    public int CostCalculate(int staffID, int gearID)
    {
        // Staff ID 0 always costs nothing.
        if(staffID == 0)
        {
            return 0;
        }
        int cost = 0;
        // A gearID of 0 skips this branch and takes the staff-stat average instead.
        if(gearID != 0 && (gearID < AF.GearCode[(int)AF.GearType.staff] || (gearID >= AF.GearCode[(int)AF.GearType.ItemStart] && gearID < AF.GearCode[12])))
        {
            cost = 5 * int.Parse(AF.Sys.Gear()[gearID][9]);
        }
        else
        {
            // Sums staff columns 3, 5, 7, 9 and 11, then divides with integer division. Example:
            // 10, 20, 30, 40 and 50 average to 30.
            for(int i=1; i<=5; i++)
            {
                cost += int.Parse(AF.User.user.Stuff[staffID][1+i*2]);
            }
            cost /= 5;
            if(staffID == 22)
            {
                cost = (int)(cost * .9f + .5f);
            }
            else if(staffID == 55)
            {
                cost = (int)(cost * 1.05f + .5f);
            }
            // Skill level 0 gives 0.9, then 0.8, 0.7, and 0.5 at level 3, truncated; continuing
            // the example, level 3 makes the cost 15.
            if(AF.User.user.bossskills[0] >= 0)
            {
                int skilllv = AF.User.user.bossskills[0];
                if(skilllv == 3)
                {
                    cost = (int)(cost * .5f);
                }
                else if(skilllv == 2)
                {
                    cost = (int)(cost * .7f);
                }
                else if(skilllv == 1)
                {
                    cost = (int)(cost * .8f);
                }
                else
                {
                    cost = (int)(cost * .9f);
                }
            }
        }
        return cost;
    }

    /// <summary>
    /// Decides how many normal and special materials a craft yields: one normal is guaranteed, with
    /// independent chances of a second normal and of one special.
    /// </summary>
    public void MaterialQuantityCalculate(int staffID,int ItemLevel, float LUKrate, ref int M_normal, ref int M_special, CraftControl cc)
    {
        int requirement = int.Parse(AF.User.user.Stuff[staffID][9]);
        M_normal = 1;
        M_special = 0;
        float doubleP = 0, specialP = 0;
        // ItemLevel values outside 0 to 3 leave both chances at 0.
        switch (ItemLevel)
        {
            case 0:
                doubleP = .1f;
                specialP = .05f;
                break;
            case 1:
                doubleP = .2f;
                specialP = .1f;
                break;
            case 2:
                doubleP = .4f;
                specialP = .1f;
                break;
            case 3:
                doubleP = .2f;
                specialP = .2f;
                break;
        }
        // The chances scale with luck and with staff column 9 over 400. Example: ItemLevel 2, luck
        // 1, column 9 value 200, FurnaceDouble 1 gives 0.4 * 0.5 = 0.2.
        doubleP = LUKrate * doubleP * requirement/400f * cc.csi.FurnaceDouble;
        specialP = LUKrate * specialP * requirement/400f * cc.csi.FurnaceSave;
        if(UnityEngine.Random.Range(0f,1f) < doubleP)
        {
            M_normal ++;
        }
        if(UnityEngine.Random.Range(0f,1f) < specialP)
        {
            M_special ++;
        }
    }

    /// <summary>
    /// Returns one hit's damage as physical plus magic. The left flag picks weapon slot 0 and
    /// otherwise slot 1, and the attacker's one-shot boost status is cleared when it is used.
    /// </summary>
    public int DamageCalculate(StaffClass SC, StaffClass EC, bool critical, bool left)
    {
        int DEK = 0;
        int ATK1 = 0;
        if(left)
        {
            // Int Random.Range excludes its maximum, so the roll is from min to max - 1, or
            // exactly min when the two are equal.
            ATK1 = UnityEngine.Random.Range(SC.ATKmin0, SC.ATKmax0);
        }
        else
        {
            ATK1 = UnityEngine.Random.Range(SC.ATKmin1, SC.ATKmax1);
        }
        
        int DFK = 0;
        // A defender flagged Staff gets half its rolled defense, rounded to nearest.
        if(EC.Staff)
        {
            DFK = (int)(UnityEngine.Random.Range(EC.DEFmin, EC.DEFmax) / 2f + 0.5f);
        }
        else
        {
            DFK = UnityEngine.Random.Range(EC.DEFmin, EC.DEFmax);
        }

        // Statuses 20 and 18 are exclusive with each other, but status 33 doubles on top of
        // either, so defense can reach 4x.
        if(EC.Status[20] > 0)
        {
            DFK *= 2;
        }
        else if(EC.Status[18] > 0)
        {
            DFK = (int)(DFK * 1.5f);
        }

        if(EC.Status[33] > 0)
        {
            
            DFK *= 2;
        }

        DEK += ATK1 + SC.Attribute[1];

        // Only the first set boost of 29, 30 or 31 applies, and it is zeroed here, so it lasts one
        // hit.
        if(SC.Status[29] > 0)
        {
            DEK *= 2;
            SC.Status[29] = 0;
        }
        else if(SC.Status[30] > 0)
        {
            DEK = (int)(DEK * 2.5f);
            SC.Status[30] = 0;
        }
        else if(SC.Status[31] > 0)
        {
            DEK *= 3;
            SC.Status[31] = 0;
        }

        // The floor is 20% to 40% of the boosted attack, so heavy defense cannot reduce a hit
        // below that.
        int DEK_min = (int)(DEK * (UnityEngine.Random.Range (.2f, .4f)));

        // A critical skips subtracting both the rolled defense and defense attribute 4. Staff 33
        // also raises the floor by 10% on a critical.
        if(critical)
        {
            if(SC.Staff && SC.StaffID == 33)
            {
                DEK_min = (int)(DEK_min * 1.1f);
            }
        }
        else
        {
            DEK -= DFK + EC.Attribute[4];
        }

        // Example: attack 60 against defense 50 plus 5 leaves 5, which rises to a floor of 18 when
        // the roll was 0.3.
        if(DEK <= DEK_min)
        {
            DEK = DEK_min;
        }
        if(DEK <= 1)
        {
            DEK = 1;
        }
        int Magic3;
        int matk3_min;
        int matk3_max;
        if(left)
        {
            Magic3 = SC.magic0;
            matk3_min = SC.MATKmin0;
            matk3_max = SC.MATKmax0;
        }
        else
        {
            Magic3 = SC.magic1;
            matk3_min = SC.MATKmin1;
            matk3_max = SC.MATKmax1;
        }

        // The magic part uses the same weapon slot's element and magic range.
        int DMK = UnityEngine.Random.Range(matk3_min, matk3_max);
        int MDEK;
        // With skill 348, a second roll from the same slot's magic range is added before defenses.
        if(SC.skills.Contains(348))//破斬
        {
            if(left)
            {
                MDEK = MagicMeleeDamageCalculate(SC, EC, Magic3, DMK + UnityEngine.Random.Range(SC.MATKmin0, SC.MATKmax0));
            }
            else
            {
                MDEK = MagicMeleeDamageCalculate(SC, EC, Magic3, DMK + UnityEngine.Random.Range(SC.MATKmin1, SC.MATKmax1));
            }
        }
        else
        {
            MDEK = MagicMeleeDamageCalculate(SC, EC, Magic3, DMK);
        }
        
        return DEK + MDEK;
    }

    /// <summary>
    /// Computes spell damage for a 1-based element number against six per-element magic defenses.
    /// Each resisted element takes a share weighted by its minimum defense, then skill, staff and
    /// status multipliers apply in a fixed order.
    /// </summary>
    public int MagicDamageCalculat(StaffClass SC, StaffClass EC, int magic, int MATK)
    {
        int magicDamage = 0;
        // Converts to a 0-based index. An input of 0 becomes -1, which matches no element index or
        // element branch, because C# gives -1 % 2 = -1.
        magic--;
        int omagic = 0;
        // Elements are paired 0 with 1, 2 with 3 and 4 with 5; omagic is the partner that takes
        // extra damage.
        if(magic % 2 == 0)
        {
            omagic = magic + 1;
        }
        else
        {
            omagic = magic - 1;
        }
        //magstaff defence calculate
        List <int> TMDEKmin = new List<int>(EC.MDEFmin);
        List <int> TMDEKmax = new List<int>(EC.MDEFmax);
        if(EC.Staff)
        {
            for(int i = 0; i < 6; i ++)
            {
                TMDEKmin[i] = TMDEKmin[i]/2;
                TMDEKmax[i] = TMDEKmax[i]/2;
            }
        }
        if(EC.Status[21] > 0)
        {
            for(int i = 0; i < 6; i ++)
            {
                TMDEKmin[i] *= 2;
                TMDEKmax[i] *= 2;
            }
        }
        else if(EC.Status[19] > 0)
        {
            for(int i = 0; i < 6; i ++)
            {
                TMDEKmin[i] = (int)(TMDEKmin[i]*1.5f);
                TMDEKmax[i] = (int)(TMDEKmax[i]*1.5f);
            }
        }
        if(EC.Status[33] > 0) //譲渡
        {
            for(int i = 0; i < 6; i ++)
            {
                TMDEKmin[i] = (int)(TMDEKmin[i] * 2f);
                TMDEKmax[i] = (int)(TMDEKmax[i] * 2f);
            }
        }

        //吃弱吃強技能                 ↓此常數可改
        int ormDamage = 2;
        if(SC.skills.Contains(246)) //暗黒
        {
            ormDamage = 4;
        }
        
        int OMDEK_min = 0;
        for(int i = 0; i < 6; i++)
        {
            OMDEK_min += TMDEKmin[i];
        }
        // A defender with no minimum defense in any element takes the flat difference of magic
        // attribute 3, floored at 0.
        if(OMDEK_min == 0)
        {
            int x = MATK + SC.Attribute[3] - EC.Attribute[3];
            if(x < 0)
            {
                x = 0;
            }
            magicDamage += x;
        }
        else
        {
            // Example: MATK 100, no attributes, mins of 10 and 30 on elements 0 and 1 rolling
            // exactly those values, casting element 0. The same element gives (90 / 2) * 0.25 = 11
            // and the partner gives 140 * 0.75 = 105, for a total of 116.
            for(int i = 0; i < 6; i++)
            {
                if(TMDEKmin[i] != 0)
                {
                    int x =0;
                    // Damage is halved for the same element and multiplied by ormDamage for its
                    // partner; each share is floored at 0 before weighting.
                    if(i == magic)
                    {
                        x = (MATK + SC.Attribute[3] - UnityEngine.Random.Range(TMDEKmin[i], TMDEKmax[i]) - EC.Attribute[3]) / 2;
                    }
                    else if(i == omagic)
                    {
                        x = (MATK + SC.Attribute[3] - UnityEngine.Random.Range(TMDEKmin[i], TMDEKmax[i]) - EC.Attribute[3]) * ormDamage;
                    }
                    else
                    {
                        x = MATK + SC.Attribute[3] - UnityEngine.Random.Range(TMDEKmin[i], TMDEKmax[i]) - EC.Attribute[3];
                    }
                    if(x < 0)
                    {
                        x = 0;
                    }
                    magicDamage += (int)(x * ((float)TMDEKmin[i] / (float)OMDEK_min));
                }
            }
        }

        //特別スキル
        if(magic == 0) //風魔法
        {
            if(SC.skills.Contains(311))
            {
                magicDamage = (int)(magicDamage * 1.1f + .5f);
            }
            if(SC.skills.Contains(312))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }

            if(EC.skills.Contains(313))
            {
                magicDamage = (int)(magicDamage * 1.1f + .5f);
            }
            if(EC.skills.Contains(314))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }
            
            if(EC.skills.Contains(320))//吹抱
            {
                magicDamage = (int)(magicDamage * 0.8f + .5f);
            }
            if(EC.skills.Contains(321))//魔轉風
            {
                magicDamage = (int)(magicDamage * .6f + .5f);
            }
                
        }
        else if(magic == 1) //雷魔法
        {
            if(SC.skills.Contains(313))
            {
                magicDamage = (int)(magicDamage * 1.1f + .5f);
            }
            if(SC.skills.Contains(314))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }

            if(EC.skills.Contains(311))
            {
                magicDamage = (int)(magicDamage * 1.1f + .5f);
            }
            if(EC.skills.Contains(312))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }

            if(EC.skills.Contains(322))
            {
                magicDamage = (int)(magicDamage * .8f + .5f);
            }
            if(EC.skills.Contains(323))
            {
                magicDamage = (int)(magicDamage * .6f + .5f);
            }

            if(SC.Staff && SC.StaffID == 18)
            {
                magicDamage = (int)(magicDamage * 1.1f + .5f);
            }
            
        }
        else if(magic == 2) //火魔法
        {
            if(SC.skills.Contains(315))
            {
                magicDamage = (int)(magicDamage * 1.1f + .5f);
            }
            if(SC.skills.Contains(316))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }
            
            if(EC.skills.Contains(317))
            {
                magicDamage = (int)(magicDamage * 1.1f + .5f);
            }
            if(EC.skills.Contains(318))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }
            
            if(EC.skills.Contains(324))
            {
                magicDamage = (int)(magicDamage * .8f + .5f);
            }
            if(EC.skills.Contains(325))
            {
                magicDamage = (int)(magicDamage * .6f + .5f);
            }
            
        }
        else if(magic == 3) //氷魔法
        {
            if(SC.skills.Contains(317))
            {
                magicDamage = (int)(magicDamage * 1.1f + .5f);
            }
            if(SC.skills.Contains(318))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }

            if(EC.skills.Contains(315))
            {
                magicDamage = (int)(magicDamage * 1.1f + .5f);
            }
            if(EC.skills.Contains(316))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }
            
            if(EC.skills.Contains(326))
            {
                magicDamage = (int)(magicDamage * .8f + .5f);
            }
            if(EC.skills.Contains(327))
            {
                magicDamage = (int)(magicDamage * .6f + .5f);
            }
            
        }
        else if(magic == 4) //闇魔法
        {
            if(SC.Staff&&SC.StaffID == 27)
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }
        }

        // Only elements 0 to 3 are affected by defender skill 328 and attacker skill 319.
        if (magic >= 0 && magic <= 3)
        {
            if(EC.skills.Contains(328)) //魔闇
            {
                magicDamage = (int)(magicDamage * .6f + .5f);
            }
            if (SC.skills.Contains(319))//叡尊
            {
                magicDamage = (int)(magicDamage *  1.3f + .5f);
            }
        }

        if(EC.skills.Contains(329)) //魔抗
        {
            magicDamage = (int)(magicDamage * .5f + .5f);
        }
        

        //女神像
        if(SC.Staff && SC.StaffID == 53)
        {
            magicDamage = (int)(magicDamage * 1.05f + .5f);
        }
        else if(EC.Staff && EC.StaffID == 20)
        {
            magicDamage = (int)(magicDamage * .85f + .5f);
        }

        if(magicDamage < 0)
        {
            magicDamage = 0;
        }
        return magicDamage;
    }

    /// <summary>
    /// Same flow as MagicDamageCalculat for the magic part of a melee hit, with these differences:
    /// per-element terms leave out attribute 3, attacker element skills give 1.2 or 1.4, skill 328
    /// gives 0.7 and skill 319 gives 1.15.
    /// </summary>
    public int MagicMeleeDamageCalculate(StaffClass SC, StaffClass EC, int magic, int MATK)
    {
        int magicDamage = 0;
        magic--;
        int omagic = 0;
        if(magic % 2 == 0)
        {
            omagic = magic + 1;
        }
        else
        {
            omagic = magic - 1;
        }
        //magstaff defence calculate
        List <int> TMDEKmin = new List<int>(EC.MDEFmin);
        List <int> TMDEKmax = new List<int>(EC.MDEFmax);
        if(EC.Staff)
        {
            for(int i = 0; i < 6; i ++)
            {
                TMDEKmin[i] = TMDEKmin[i]/2;
                TMDEKmax[i] = TMDEKmax[i]/2;
            }
        }
        if(EC.Status[21] > 0)
        {
            for(int i = 0; i < 6; i ++)
            {
                TMDEKmin[i] *= 2;
                TMDEKmax[i] *= 2;
            }
        }
        else if(EC.Status[19] > 0)
        {
            for(int i = 0; i < 6; i ++)
            {
                TMDEKmin[i] = (int)(TMDEKmin[i]*1.5f);
                TMDEKmax[i] = (int)(TMDEKmax[i]*1.5f);
            }
        }
        if(EC.Status[33] > 0) //譲渡
        {
            for(int i = 0; i < 6; i ++)
            {
                TMDEKmin[i] = (int)(TMDEKmin[i] * 2f);
                TMDEKmax[i] = (int)(TMDEKmax[i] * 2f);
            }
        }

        //吃弱吃強技能                 ↓此常數可改
        int ormDamage = 2;
        if(SC.skills.Contains(246)) //暗黒
        {
            ormDamage = 4;
        }
        
        int OMDEK_min = 0;
        for(int i = 0; i < 6; i++)
        {
            OMDEK_min += TMDEKmin[i];
        }
        // Unlike the per-element branch below, the no-resistance case still adds and subtracts
        // attribute 3.
        if(OMDEK_min == 0)
        {
            int x = MATK + SC.Attribute[3] - EC.Attribute[3];
            if(x < 0)
            {
                x = 0;
            }
            magicDamage += x;
        }
        else
        {
            for(int i = 0; i < 6; i++)
            {
                if(TMDEKmin[i] != 0)
                {
                    int x =0;
                    if(i == magic)
                    {
                        // The per-element terms use MATK alone, without attribute 3 from either
                        // side.
                        x = (MATK - UnityEngine.Random.Range(TMDEKmin[i], TMDEKmax[i])) / 2;
                    }
                    else if(i == omagic)
                    {
                        x = (MATK - UnityEngine.Random.Range(TMDEKmin[i], TMDEKmax[i])) * ormDamage;
                    }
                    else
                    {
                        x = MATK - UnityEngine.Random.Range(TMDEKmin[i], TMDEKmax[i]);
                    }
                    if(x < 0)
                    {
                        x = 0;
                    }
                    magicDamage += (int)(x * ((float)TMDEKmin[i] / (float)OMDEK_min));
                }
            }
        }

        //特別スキル
        if(magic == 0) //風魔法
        {
            if(SC.skills.Contains(311))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }
            if(SC.skills.Contains(312))
            {
                magicDamage = (int)(magicDamage * 1.4f + .5f);
            }

            if(EC.skills.Contains(313))
            {
                magicDamage = (int)(magicDamage * 1.1f + .5f);
            }
            if(EC.skills.Contains(314))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }
            
            if(EC.skills.Contains(320))//吹抱
            {
                magicDamage = (int)(magicDamage * 0.8f + .5f);
            }
            if(EC.skills.Contains(321))//魔轉風
            {
                magicDamage = (int)(magicDamage * .6f + .5f);
            }
                
        }
        else if(magic == 1) //雷魔法
        {
            if(SC.skills.Contains(313))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }
            if(SC.skills.Contains(314))
            {
                magicDamage = (int)(magicDamage * 1.4f + .5f);
            }

            if(EC.skills.Contains(311))
            {
                magicDamage = (int)(magicDamage * 1.1f + .5f);
            }
            if(EC.skills.Contains(312))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }

            if(EC.skills.Contains(322))
            {
                magicDamage = (int)(magicDamage * .8f + .5f);
            }
            if(EC.skills.Contains(323))
            {
                magicDamage = (int)(magicDamage * .6f + .5f);
            }

            if(SC.Staff && SC.StaffID == 18)
            {
                magicDamage = (int)(magicDamage * 1.1f + .5f);
            }
            
        }
        else if(magic == 2) //火魔法
        {
            if(SC.skills.Contains(315))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }
            if(SC.skills.Contains(316))
            {
                magicDamage = (int)(magicDamage * 1.4f + .5f);
            }
            
            if(EC.skills.Contains(317))
            {
                magicDamage = (int)(magicDamage * 1.1f + .5f);
            }
            if(EC.skills.Contains(318))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }
            
            if(EC.skills.Contains(324))
            {
                magicDamage = (int)(magicDamage * .8f + .5f);
            }
            if(EC.skills.Contains(325))
            {
                magicDamage = (int)(magicDamage * .6f + .5f);
            }
            
        }
        else if(magic == 3) //氷魔法
        {
            if(SC.skills.Contains(317))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }
            if(SC.skills.Contains(318))
            {
                magicDamage = (int)(magicDamage * 1.4f + .5f);
            }

            if(EC.skills.Contains(315))
            {
                magicDamage = (int)(magicDamage * 1.1f + .5f);
            }
            if(EC.skills.Contains(316))
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }
            
            if(EC.skills.Contains(326))
            {
                magicDamage = (int)(magicDamage * .8f + .5f);
            }
            if(EC.skills.Contains(327))
            {
                magicDamage = (int)(magicDamage * .6f + .5f);
            }
            
        }
        else if(magic == 4) //闇魔法
        {
            if(SC.Staff&&SC.StaffID == 27)
            {
                magicDamage = (int)(magicDamage * 1.2f + .5f);
            }
        }

        if (magic >= 0 && magic <= 3)
        {
            if(EC.skills.Contains(328)) //魔闇
            {
                magicDamage = (int)(magicDamage * .7f + .5f);
            }
            if (SC.skills.Contains(319))//叡尊
            {
                magicDamage = (int)(magicDamage *  1.15f + .5f);
            }
        }

        if(EC.skills.Contains(329)) //魔抗
        {
            magicDamage = (int)(magicDamage * .5f + .5f);
        }
        

        //女神像
        if(SC.Staff && SC.StaffID == 53)
        {
            magicDamage = (int)(magicDamage * 1.05f + .5f);
        }
        else if(EC.Staff && EC.StaffID == 20)
        {
            magicDamage = (int)(magicDamage * .85f + .5f);
        }

        if(magicDamage < 0)
        {
            magicDamage = 0;
        }
        return magicDamage;
    }

    /// <summary>
    /// Rolls an integer from 0 to 99 and counts a critical when it falls below (attacker attribute
    /// 5 - half the defender's) / 11.
    /// </summary>
    public bool CriticalCauculate(StaffClass SC, StaffClass EC)
    {
        float a = UnityEngine.Random.Range(0,100);
        if(SC.Staff)
        {
            //精密
            if(SC.StaffID == 30 || SC.StaffID == 56)
            {
                // Scaling the roll up lowers the chance. Example: attributes 220 and 100 give a
                // threshold of about 15.45, which is 16% normally and 15% with this scaling.
                a = a * 1.1f;
            }
        }
        
        if(a < (SC.Attribute[5] - EC.Attribute[5] * .5f) / 11f)
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Returns true when a uniform 0 to 1 roll is at most a rate scaled by the provider's attribute
    /// 2 plus a quarter of attribute 5, over half the receiver's attribute 2.
    /// </summary>
    public bool MissCalculate(StaffClass provider, StaffClass receiver, int rate)//熟練値・回避値
    {
        if(receiver.Staff)
        {
            //鈴魔
            if(receiver.StaffID == 35 || receiver.StaffID == 56)
            {
                rate = (int)(rate * .9f);
            }
        }
        float proprate = provider.Attribute[2] + provider.Attribute[5] * .25f;
        float resrate = receiver.Attribute[2] * .5f;
        // Example: provider 40 and 40 gives 50, receiver 100 gives 50, so the ratio is 1 and a
        // rate of 30 gives 0.3.
        float missrate = proprate / resrate * rate / 100;
        if(UnityEngine.Random.Range(0f,1f) <= missrate)
        {
            return true;
        }
        else
            return false;
    }

    public bool AttackFirst(StaffClass Mystuff, StaffClass Myenemy)
    {
        // Each side adds a random 0 to attribute 5 inclusive to attribute 2; ties go to Mystuff.
        float a = Mystuff.Attribute[2] + UnityEngine.Random.Range(0, Mystuff.Attribute[5] + 1);
        float b = Myenemy.Attribute[2] + UnityEngine.Random.Range(0, Myenemy.Attribute[5] + 1);
        if(a >= b)
        {
            return true;
        }
        else
            return false;
    }
    
    public int Exp(int level)
    {
        // Level squared over 200, rounded to nearest and clamped to 1 to 3000. Example: level 100
        // gives 50; the cap is reached from level 775.
        int amount = (int)(level * (level / 200f) + 0.5f);
        if(amount < 1)
        {
            amount = 1;
        }
        else if(amount > 3000)
        {
            amount = 3000;
        }
        return amount;
    }

    public int HPEXP(int level)
    {
        // Level squared over 1000, rounded, then integer-divided by 5 and clamped to 1 to 500.
        // Example: level 300 gives 90, then 18.
        int amount = (int)(level * (level / 1000f) + 0.5f);
        amount = amount / 5;
        if(amount < 1)
        {
            amount = 1;
        }
        else if(amount > 500)
        {
            amount = 500;
        }
        return amount;
    }

    public int JP(int JP, int growLv)
    {
        if(growLv == 0)
        {
            return 0;
        }
        // Grows with the square of growLv. Example: JP 5 at growLv 3 gives 45.
        return JP * (growLv * growLv);
    }

    public int GearCode(int gearID)
    {
        int result = 0;
        // AF.GearCode holds ascending range starts; the result is i where GearCode[i] <= gearID <
        // GearCode[i+1]. The loop has no break, so the last matching i wins, and an ID outside
        // every range returns 0.
        for(int i = 0; i < AF.GearCode.Length - 1; i++)
        {
            if(gearID >= AF.GearCode[i] && gearID < AF.GearCode[i+1]){
                result = i;
            }
        }
        return result;
    }
}
