/*
 * Collects crafting bonuses from staff skills. PutAddIntoCSI is called with a craft table and
 * multiplies the fields for each skill code that table's staff has, so calls for several tables
 * compound, while the Limit pair only ever rises.
 */
using System;

public class CraftSkillImprove
{
	public float ForgeAdd = 1;
	public float CraftTableAdd = 1;
	public float EnchanterAdd = 1;

	public int LimitMin = 3;
	public int LimitMax = 4;

	public float FurnaceSave = 1;

	public float FurnaceDouble = 1;

	public float WeaponAdd = 1;
    public float GearAdd = 1;
	public float OnhandAdd = 1;
	public float TwohandAdd = 1;
	public float AccessaryAdd = 1;
	public float SheldAdd = 1;
	public float HeadAdd = 1;
	public float BodyAdd = 1;

	public float Speed = 1;

	public void PutAddIntoCSI(CraftTableClass ctc)
	{
		if (ctc.StaffID == 0)
			return;

		// Two tables whose staff both have 501 give ForgeAdd 1.05 × 1.05 = 1.1025.
		if (ctc.StuffSkills.Contains(501))
		{
			ForgeAdd *= 1.05f;
		}
		if (ctc.StuffSkills.Contains(502))
			CraftTableAdd *= 1.05f;

		if (ctc.StuffSkills.Contains(503))
			EnchanterAdd *= 1.05f;

		// Only the highest of 504 to 506 on one table counts, and a lower one never reduces limits
		// set by an earlier table.
		if (ctc.StuffSkills.Contains(506))
		{
			LimitMin = 6;
			LimitMax = 7;
		}
		else if (ctc.StuffSkills.Contains(505))
		{
			if (LimitMin < 5)
			{
                LimitMin = 5;
                LimitMax = 6;
            }
		}
		else if (ctc.StuffSkills.Contains(504))
        {

			if (LimitMin < 4)
			{
                LimitMin = 4;
                LimitMax = 5;
            }
		}

		if (ctc.StuffSkills.Contains(507))
			FurnaceSave *= 1.1f;


		if (ctc.StuffSkills.Contains(508))
			FurnaceDouble *= 1.1f;

		if (ctc.StuffSkills.Contains(509))
			WeaponAdd *= 1.05f;


        if (ctc.StuffSkills.Contains(510))
            GearAdd *= 1.05f;


        if (ctc.StuffSkills.Contains(511))
        {
            OnhandAdd *= 1.05f;

        }

        if (ctc.StuffSkills.Contains(512))
            TwohandAdd *= 1.05f;


        if (ctc.StuffSkills.Contains(513))
            AccessaryAdd *= 1.05f;

        if (ctc.StuffSkills.Contains(514))
            SheldAdd *= 1.05f;

        if (ctc.StuffSkills.Contains(515))
            HeadAdd *= 1.05f;

        if (ctc.StuffSkills.Contains(516))
            BodyAdd *= 1.05f;

        // Speed is a multiplier below 1, and both skills apply together: 517 and 518 on one
        // ordinary staff give 0.9 × 0.8 = 0.72, and on staff 32 they give 0.8 × 0.7 = 0.56.
        if (ctc.StuffSkills.Contains(517))
		{
			if (ctc.StaffID == 32)
				Speed *= 0.8f;
			else
				Speed *= 0.9f;

        }

        if (ctc.StuffSkills.Contains(518))
		{
			if (ctc.StaffID == 32)
				Speed *= 0.7f;
			else
				Speed *= 0.8f;
		}


    }
}
