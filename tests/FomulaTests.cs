/*
 * Exercises fomula's rule methods directly: gear ID ranges, craft EXP bounds, the craft luck roll,
 * ring magic from an enchanter, and magic damage. The pure checks use a fomula on a bare
 * GameObject. The other tests call AF.fomula after Game.InShop, because they read the current save
 * through AF.User.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The game's own rules in fomula (fomulacs.cs), as the crafting and adventure code calls them.
public class FomulaTests
{
    [Fact]
    public void GearCodeFindsTheRangeOfAGearId()
    {
        fomula f = new GameObject("fomula").AddComponent<fomula>();
        Assert.Equal(1, f.GearCode(201));
        Assert.Equal(3, f.GearCode(350));
        Assert.Equal(7, f.GearCode(501));
        Assert.Equal(13, f.GearCode(1001));
        Assert.Equal(0, f.GearCode(1101));
    }

    [Fact]
    public void CraftExpIsKeptBetweenItsBounds()
    {
        fomula f = new GameObject("fomula").AddComponent<fomula>();
        Assert.Equal(1, f.Exp(1));
        Assert.Equal(50, f.Exp(100));
        // Exp is capped: 5000 gives 3000, while 100 gives 50.
        Assert.Equal(3000, f.Exp(5000));
        Assert.Equal(0, f.JP(10, 0));
        Assert.Equal(90, f.JP(10, 3));
    }

    // Top rolls (1.7-2x) in 2000 craft luck rolls of the first staff.
    static int TopRolls()
    {
        int top = 0;
        for (int i = 0; i < 2000; i++)
        {
            // Counts rolls at or above 1.7. The random stream is seeded by Game.Begin, so both
            // counts are fixed for a given seed.
            if (AF.fomula.LukRateCalculate(User.FirstStaff) >= 1.7f)
            {
                top++;
            }
        }
        return top;
    }

    [Fact]
    public void TheLuckBossSkillMakesTopCraftRollsMoreLikely()
    {
        Game.InShop(u => u.tutorial = 100);
        int plain = TopRolls();
        // Setting the boss skill changes only the save in memory, so the second count runs in the
        // same world, continuing the same random stream.
        AF.User.user.bossskills[2] = 3;
        Assert.True(TopRolls() > 2 * plain + 10);
    }

    [Fact]
    public void AnEnchantersMagicUnder500RaisesARingsMagic()
    {
        // a magic table with the first staff at work
        Game.InShop(u =>
        {
            u.tutorial = 100;
            u.ShopItem[0] = new List<string> { "0", "0", "0", "1", "0", "0", "0", "0", "0", "2", "0", "0", "0" };
        });
        CraftControl cc = GameObject.FindGameObjectsWithTag("CraftItem")[0].GetComponent<CraftControl>();
        int min = 0, none = 0, some = 0;
        AF.User.user.Stuff[User.FirstStaff][7] = "0";
        // Both calls use the same ring 654, staff, level 3 and rate 1, and write into none and
        // some. Only the magic in cell 7 differs between them.
        AF.fomula.RingSecondCalculate(654, User.FirstStaff, 3, 1f, ref min, ref none, 1, cc);
        AF.User.user.Stuff[User.FirstStaff][7] = "400";
        AF.fomula.RingSecondCalculate(654, User.FirstStaff, 3, 1f, ref min, ref some, 1, cc);
        // the Elder Ring's magic 8, times 1 + 400/500 at the top level
        Assert.Equal(8, none);
        // 8 × (1 + 400/500) = 14.4, which is stored as 14.
        Assert.Equal(14, some);
    }

    [Fact]
    public void MagicHitsLeaveTheTargetsMagicDefenceAsItWas()
    {
        fomula f = new GameObject("fomula").AddComponent<fomula>();
        StaffClass hero = new StaffClass();
        hero.magic0 = 1;
        hero.MATKmin0 = 100;
        hero.MATKmax0 = 100;
        // a staff (his magic defence halved) and an enemy under Magic Guard (doubled), fire defence 40
        StaffClass staff = new StaffClass();
        staff.Staff = true;
        StaffClass guarded = new StaffClass();
        guarded.Status[21] = 3;
        foreach (StaffClass target in new[] { staff, guarded })
        {
            target.MDEFmin[1] = 40;
            target.MDEFmax[1] = 40;
        }
        Assert.Equal(160, f.MagicDamageCalculat(hero, staff, 1, 100));
        // Each hit is computed twice. Equal results show the first call left the target's magic
        // defence as it was, and the loop below checks this directly.
        Assert.Equal(160, f.MagicDamageCalculat(hero, staff, 1, 100));
        Assert.Equal(40, f.MagicDamageCalculat(hero, guarded, 1, 100));
        Assert.Equal(40, f.MagicDamageCalculat(hero, guarded, 1, 100));
        Assert.Equal(f.DamageCalculate(hero, guarded, false, true), f.DamageCalculate(hero, guarded, false, true));
        foreach (StaffClass target in new[] { staff, guarded })
        {
            Assert.Equal(40, target.MDEFmin[1]);
            Assert.Equal(40, target.MDEFmax[1]);
        }
    }
}
