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
}
