using System.Collections.Generic;

// A crafting table's worker, for CraftSkillImprove.PutAddIntoCSI.
public class CraftTableClass
{
    public int StaffID;//0 = nobody
    /// <summary>
    /// Left null until assigned, because the class has no constructor that fills it.
    /// </summary>
    public List<int> StuffSkills;
}
