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
        Assert.Equal(3000, f.Exp(5000));
        Assert.Equal(0, f.JP(10, 0));
        Assert.Equal(90, f.JP(10, 3));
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
