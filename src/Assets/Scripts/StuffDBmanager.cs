/*
 * Builds battle-ready StaffClass records for party members and enemies. A party member is read
 * from AF.User.user.Stuff by ID and then passes through CalculateATKDEF (hand, head and body
 * gear), GetRingAttribute (ring slot), GetSkillAttribute (skill and ID bonuses) and CheckShield,
 * in that order, each step building on values the previous one wrote. An enemy comes from a row of
 * AF.Sys.Enemy() and only goes through GetSkillAttribute. Equipment lives in AF.User.user.Onuse,
 * where each member owns five consecutive slots starting at StaffID * 5. PutSCinSC copies one
 * record's battle fields into another.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no fields of its own; every method reads from AF.User.user or AF.Sys and writes into the
/// StaffClass passed by ref.
/// </summary>
public class StuffDBmanager : MonoBehaviour
{
    /* *
     * Put Staff in the Slot from #Datum
     * @param    
     * Staff            The Staff to put DB in
     * StaffID           The ID of the Staff
     * */
    public void PutDBinStaff (ref StaffClass Staff, int staffID)
    {
        // StaffID is set first because CalculateATKDEF, GetRingAttribute, GetSkillAttribute and
        // CheckShield all locate the member's gear slots from Staff.StaffID.
        Staff.StaffID = staffID;
        // The row is a list of strings: column 0 is the name, column 1 the HP, odd columns 1 to 11
        // the six attributes and columns 13 to 17 the skills. Numeric cells go through int.Parse,
        // so a blank or non-numeric cell throws a FormatException.
        List<string> Datum = AF.User.user.Stuff[staffID];
        // Wraps the name in a Unity rich-text colour tag for display; PlainName below keeps the
        // same text without the tag.
        Staff.Name = "<color=#00ff00ff>" + Datum[0] + "</color>";
        Staff.PlainName = Datum[0];
        Staff.HP = int.Parse (Datum[1]);
        // Reads every second column: i = 0..5 gives Datum[1], [3], [5], [7], [9], [11].
        // Attribute[0] comes from column 1, the same cell as HP. Attribute_o keeps the value
        // before ring and skill bonuses change Attribute.
        for (int i = 0; i <= 5; i++)
        {
            Staff.Attribute[i] = int.Parse (Datum[1 + i * 2]);
            Staff.Attribute_o[i] = Staff.Attribute[i];
        }

        // skills must be filled before GetSkillAttribute, which checks Contains on this list, and
        // Staff = true lets the StaffID-keyed branches there run for this record.
        Staff.skills = StaffSkills (staffID);
        Staff.Staff = true;

        // The order matters: gear totals come first, percent ring bonuses then scale the gear MATK
        // and MDEF, and the skill multipliers finally scale the combined totals.
        CalculateATKDEF (ref Staff);
        GetRingAttribute (ref Staff);
        GetSkillAttribute (ref Staff);

        // Clears every Status entry so no earlier value survives the reload.
        for (int i = 0; i < Staff.Status.Length; i++)
        {
            Staff.Status[i] = 0;
        }

        Staff.skill269 = false;
        // CheckShield runs after the ring and skill steps, so the element it writes into magic0 or
        // magic1 for a shield is not seen by those steps in this call.
        CheckShield (ref Staff);

        Staff.steal = false;
    }

    /* *
     * Put Enemy in the Slot from #Datum
     * @param    
     * Enemy            The Staff to put DB in
     * EnemyID           The ID of the Enemy
     * */
    public void PutDBinEnemy (ref StaffClass Enemy, int EnemyID)
    {
        Enemy.StaffID = EnemyID;
        // Enemy row layout as read below: name at LanguageSetting + 1, ATK 13, DEF 14, element 15,
        // MATK 16, MDEF 17, HP and attributes 18 to 23, skills 24 to 28, skill rate 29.
        List<string> Datum = AF.Sys.ReadLineNew (EnemyID, AF.Sys.Enemy ());
        // The name column shifts with AF.LanguageSetting, so setting 0 reads column 1; enemies get
        // a red tag and no PlainName.
        Enemy.Name = "<color=#ff0000ff>" + Datum[AF.LanguageSetting + 1] + "</color>";
        // Datum[18] feeds both HP and, in the loop below, Attribute[0], so the two start equal.
        Enemy.HP = int.Parse (Datum[18]);
        for (int i = 0; i <= 5; i++)
        {
            Enemy.Attribute[i] = int.Parse (Datum[18 + i]);
            Enemy.Attribute_o[i] = Enemy.Attribute[i];
        }
        // An enemy has one value per stat: min and max are copies of the same column, so each
        // range has zero width. Only the hand-0 ATK and MATK fields are filled; the hand-1 fields
        // keep whatever the record held.
        Enemy.ATKmin0 = int.Parse (Datum[13]);
        Enemy.ATKmax0 = Enemy.ATKmin0;
        Enemy.DEFmin = int.Parse (Datum[14]);
        Enemy.DEFmax = Enemy.DEFmin;
        Enemy.magic0 = int.Parse (Datum[15]);
        Enemy.MATKmin0 = int.Parse (Datum[16]);
        Enemy.MATKmax0 = Enemy.MATKmin0;
        // Six element slots are built, and only index magic0 - 1 gets Datum[17]. For magic0 = 3
        // the lists become [0,0,v,0,0,0]; magic0 of 0 or above 6 matches no index and leaves all
        // zeros.
        Enemy.MDEFmin = new List<int> ();
        Enemy.MDEFmax = new List<int> ();
        for (int i = 0; i < 6; i++)
        {
            if (i == Enemy.magic0 - 1)
            {
                int aNum = int.Parse (Datum[17]);
                Enemy.MDEFmin.Add (aNum);
                Enemy.MDEFmax.Add (aNum);
            }
            else
            {
                Enemy.MDEFmin.Add (0);
                Enemy.MDEFmax.Add (0);
            }
        }

        // Always yields five entries: a blank cell becomes 999, so positions stay aligned with
        // columns 24 to 28 and int.Parse is never called on an empty cell.
        Enemy.skills = new List<int> ();
        for (int i = 0; i < 5; i++)
        {
            if (!string.IsNullOrEmpty (Datum[24 + i]))
            {
                Enemy.skills.Add (int.Parse (Datum[24 + i]));
            }
            else
            {
                Enemy.skills.Add (999);
            }
        }

        // Read as a float; GetSkillAttribute may then add to it for skills 207 and 209.
        Enemy.SkillRate = float.Parse (Datum[29]);
        for (int i = 0; i < Enemy.Status.Length; i++)
        {
            Enemy.Status[i] = 0;
        }
        // Staff is set to false before GetSkillAttribute so the branches keyed on StaffID 37, 57
        // and 38, which require Staff == true, skip enemies that share those IDs.
        Enemy.Staff = false;
        GetSkillAttribute (ref Enemy);

        Enemy.skill269 = false;
        Enemy.LeftShield = false;
        Enemy.RightShield = false;
        Enemy.steal = false;

        // These skills are appended after GetSkillAttribute has run, so any stat effect
        // GetSkillAttribute gives them is not applied in this call, and the list grows past five.
        // EnemyID 178 gains 205 and 242; EnemyID 250 gains 205 and 210.
        if (EnemyID >= 78)
        {
            Enemy.skills.Add (205);
            if (EnemyID == 178)
            {
                Enemy.skills.Add (242);
            }
        }
        if (EnemyID >= 200)
        {
            Enemy.skills.Add (210);
        }

    }

    /// <summary>
    /// Copies battle fields from o into n. Attribute is cloned, so later changes to n.Attribute
    /// leave o alone; the lists skills, MDEFmin and MDEFmax are assigned, so n and o share them,
    /// and Attribute_o and Status are assigned rather than cloned as well. PlainName, Staff,
    /// skill269, steal and the shield flags are not copied and keep n's values.
    /// </summary>
    public void PutSCinSC (ref StaffClass n, StaffClass o)
    {
        n.StaffID = o.StaffID;
        n.Name = o.Name;
        n.HP = o.HP;
        n.Attribute = (int[]) o.Attribute.Clone ();
        n.Attribute_o = o.Attribute_o;
        n.skills = o.skills;
        n.ATKmax0 = o.ATKmax0;
        n.ATKmax1 = o.ATKmax1;
        n.ATKmin0 = o.ATKmin0;
        n.ATKmin1 = o.ATKmin1;
        n.DEFmin = o.DEFmin;
        n.DEFmax = o.DEFmax;
        n.magic0 = o.magic0;
        n.magic1 = o.magic1;
        n.MATKmax0 = o.MATKmax0;
        n.MATKmax1 = o.MATKmax1;
        n.MATKmin0 = o.MATKmin0;
        n.MATKmin1 = o.MATKmin1;
        n.MDEFmin = o.MDEFmin;
        n.MDEFmax = o.MDEFmax;
        n.AttackRate = o.AttackRate;
        n.SkillRate = o.SkillRate;
        n.Status = o.Status;
    }

    /* *
     * Put Skill Stat in the Slot 
     * @param    
     * staffID            The ID of the Staff
     * @return
     * All the Ids of Staff's Skills
     * */
    public List<int> StaffSkills (int staffID)
    {
        // Skill IDs sit in columns 13 to 17, right after the attribute columns. Exactly five
        // entries are returned, and unlike the enemy path there is no 999 fallback, so a blank
        // cell makes int.Parse throw.
        List<string> Datum = AF.User.user.Stuff[staffID];
        List<int> staffskills = new List<int> ();
        for (int i = 0; i < 5; i++)
        {
            staffskills.Add (int.Parse (Datum[13 + i]));
        }

        return staffskills;
    }

    /* *
     * Calculates Staff's ATK,DEF,MDEF, MATK
     * @param    
     * Staff            Staff
     * 
     * */
    public void CalculateATKDEF (ref StaffClass Staff)
    {
        // Gear slots are Onuse[StaffID * 5 + k] with k = 0 left hand, 1 right hand, 2 head, 3 body
        // and 4 ring; StaffID 3, for example, uses indexes 15 to 19.
        int Stuff = Staff.StaffID;
        int Gearno = 0;
        // The MDEF lists are rebuilt as six zeros on each call, while DEFmin and DEFmax below are
        // added to with += onto whatever they already held.
        Staff.MDEFmin = new List<int> ();
        Staff.MDEFmax = new List<int> ();
        // 初期化
        for (int i = 0; i < 6; i++)
        {
            Staff.MDEFmin.Add (0);
            Staff.MDEFmax.Add (0);
        }
        // Left Hand Gear:
        if (AF.User.user.Onuse[(Stuff * 5)] != null)
        {
            List<string> Item = AF.User.user.Onuse[(Stuff * 5)];
            Gearno = int.Parse (Item[0]);
            // Gear numbers in the half-open range [GearCode[staff], GearCode[Shield]) count as
            // weapons: columns 3 and 4 become this hand's ATK, and columns 5 to 7 its element and
            // MATK. Anything else in the hand is handled like armour and adds to DEF and to MDEF.
            if (Gearno >= AF.GearCode[(int)AF.GearType.staff] && Gearno < AF.GearCode[(int)AF.GearType.Shield])
            {
                Staff.ATKmin0 = int.Parse (Item[3]);
                Staff.ATKmax0 = int.Parse (Item[4]);
                // Element 0 means no magic; then magic0 and the MATK fields keep their previous
                // values. With Item[5] = 2, Item[6] = 10, Item[7] = 15 the hand gets element 2 and
                // MATK 10 to 15.
                if (int.Parse (Item[5]) > 0)
                {
                    Staff.magic0 = int.Parse (Item[5]);
                    Staff.MATKmin0 = int.Parse (Item[6]);
                    Staff.MATKmax0 = int.Parse (Item[7]);
                }
            }
            else
            {
                Staff.DEFmin += int.Parse (Item[3]);
                Staff.DEFmax += int.Parse (Item[4]);
                if (int.Parse (Item[5]) > 0)
                {
                    int aNum = int.Parse (Item[5]);
                    // Elements 1 to 6 map to MDEF indexes 0 to 5: element 4 with Item[6] = 5 adds
                    // 5 to MDEFmin[3].
                    Staff.MDEFmin[aNum - 1] += int.Parse (Item[6]);
                    Staff.MDEFmax[aNum - 1] += int.Parse (Item[7]);
                }
            }
        }
        // Right Hand Gear:
        if (AF.User.user.Onuse[(Stuff) * 5 + 1] != null)
        {
            // Same rules as the left hand, but a weapon fills the hand-1 fields; armour in either
            // hand adds to the single shared DEF total.
            List<string> Item = AF.User.user.Onuse[(Stuff * 5 + 1)];
            Gearno = int.Parse (Item[0]);
            if (Gearno >= AF.GearCode[(int)AF.GearType.staff] && Gearno < AF.GearCode[(int)AF.GearType.Shield])
            {
                Staff.ATKmin1 = int.Parse (Item[3]);
                Staff.ATKmax1 = int.Parse (Item[4]);
                if (int.Parse (Item[5]) > 0)
                {
                    Staff.magic1 = int.Parse (Item[5]);
                    Staff.MATKmin1 = int.Parse (Item[6]);
                    Staff.MATKmax1 = int.Parse (Item[7]);
                }
            }
            else
            {
                Staff.DEFmin += int.Parse (Item[3]);
                Staff.DEFmax += int.Parse (Item[4]);
                if (int.Parse (Item[5]) > 0)
                {
                    int aNum = int.Parse (Item[5]);
                    Staff.MDEFmin[aNum - 1] += int.Parse (Item[6]);
                    Staff.MDEFmax[aNum - 1] += int.Parse (Item[7]);
                }
            }
        }

        // Head Gear
        if (AF.User.user.Onuse[(Stuff * 5 + 2)] != null)
        {
            // Head and body gear is never checked for a weapon code; it always adds DEF and
            // element MDEF.
            List<string> Item = AF.User.user.Onuse[(Stuff * 5 + 2)];
            Staff.DEFmin += int.Parse (Item[3]);
            Staff.DEFmax += int.Parse (Item[4]);
            if (int.Parse (Item[5]) > 0)
            {
                int aNum = int.Parse (Item[5]);
                Staff.MDEFmin[aNum - 1] += int.Parse (Item[6]);
                Staff.MDEFmax[aNum - 1] += int.Parse (Item[7]);
            }
        }
        // Body Gear
        if (AF.User.user.Onuse[(Stuff) * 5 + 3] != null)
        {
            List<string> Item = AF.User.user.Onuse[(Stuff) * 5 + 3];
            Staff.DEFmin += int.Parse (Item[3]);
            Staff.DEFmax += int.Parse (Item[4]);
            if (int.Parse (Item[5]) > 0)
            {
                int aNum = int.Parse (Item[5]);
                Staff.MDEFmin[aNum - 1] += int.Parse (Item[6]);
                Staff.MDEFmax[aNum - 1] += int.Parse (Item[7]);
            }
        }
    }

    /* *
     * Calculates Staff's Blessing from the rings
     * @param    
     * Stuff            Stuff's number
     * 
     * */
    public void GetRingAttribute (ref StaffClass Stuff)
    {
        // The ring slot is index 4. Item[3] picks the attribute and Item[4] is the amount; index 0
        // also raises HP, since Attribute[0] and HP are loaded from the same column.
        if (AF.User.user.Onuse[(Stuff.StaffID * 5 + 4)] != null)
        {
            List<string> Item = AF.User.user.Onuse[(Stuff.StaffID * 5 + 4)];
            int aNum = int.Parse (Item[3]);
            Stuff.Attribute[aNum] += int.Parse (Item[4]);
            if (aNum == 0)
            {
                Stuff.HP += int.Parse (Item[4]);
            }
            // Item[5] is the element, Item[6] the bonus kind 0 to 3 and Item[7] the amount; a kind
            // outside 0 to 3 matches no case and adds nothing.
            if (int.Parse (Item[5]) > 0)
            {
                int element = int.Parse (Item[5]);
                int bonusType = int.Parse (Item[6]); int aAmount = int.Parse (Item[7]);
                switch (bonusType)
                {
                    case 0: // ATK
                        // Flat MATK bonuses reach only a hand whose magic element equals the ring
                        // element; both hands can match and both then gain.
                        if (Stuff.magic0 == element)
                        {
                            Stuff.MATKmin0 += aAmount;
                            Stuff.MATKmax0 += aAmount;
                        }
                        if (Stuff.magic1 == element)
                        {
                            Stuff.MATKmin1 += aAmount;
                            Stuff.MATKmax1 += aAmount;
                        }
                        break;
                    case 1: // ATK +%
                        if (Stuff.magic0 == element)
                        {
                            // The cast truncates: MATKmin0 = 41 with a 10 percent ring gives 41 *
                            // 1.1 = 45.1, stored as 45.
                            Stuff.MATKmin0 = (int) (Stuff.MATKmin0 * (1.0f + aAmount / 100.0f));
                            Stuff.MATKmax0 = (int) (Stuff.MATKmax0 * (1.0f + aAmount / 100.0f));
                        }
                        if (Stuff.magic1 == element)
                        {
                            Stuff.MATKmin1 = (int) (Stuff.MATKmin1 * (1.0f + aAmount / 100.0f));
                            Stuff.MATKmax1 = (int) (Stuff.MATKmax1 * (1.0f + aAmount / 100.0f));
                        }
                        break;
                    case 2: // DEF
                        // The DEF kinds apply to the MDEF slot of the ring element whatever the
                        // hands hold.
                        Stuff.MDEFmin[element - 1] += aAmount;
                        Stuff.MDEFmax[element - 1] += aAmount;
                        break;
                    case 3: // DEF +%
                        // Scales the MDEF already built from gear and any earlier bonus,
                        // truncating: 20 with 25 percent gives 25.
                        Stuff.MDEFmin[element - 1] = (int) (Stuff.MDEFmin[element - 1] * (1.0f + aAmount / 100.0f));
                        Stuff.MDEFmax[element - 1] = (int) (Stuff.MDEFmax[element - 1] * (1.0f + aAmount / 100.0f));
                        break;
                }
            }
        }
    }

    /* *
     * Calculates Staff's Blessing from the Skills
     * @param    
     * Stuff            Stuff's number
     * 
     * */
    public void GetSkillAttribute (ref StaffClass Stuff)
    {
        // Item Change 1.5x bonus for some skills
        if ((Stuff.skills.Contains (203))
            && (AF.User.user.Onuse[(Stuff.StaffID * 5)] != null)
        )
        {
            // Only the left hand is tested: its gear number must be below the Shield code, column
            // 16 of its AF.Sys.Gear() row must equal 1 and the right hand must be empty; then the
            // hand-0 ATK is multiplied by 1.5 and truncated.
            int GearNo = int.Parse (AF.User.user.Onuse[(Stuff.StaffID * 5)][0]);
            if (GearNo < AF.GearCode[(int)AF.GearType.Shield])
            {
                if ((int.Parse (AF.Sys.Gear()[GearNo][16]) == 1) && (AF.User.user.Onuse[(Stuff.StaffID * 5 + 1)] == null))
                {
                    Stuff.ATKmin0 = (int) (Stuff.ATKmin0 * 1.5f);
                    Stuff.ATKmax0 = (int) (Stuff.ATKmax0 * 1.5f);
                }
            }
        }

        // 160: Flare Doctor 
        if ((Stuff.StaffID == 37) && (Stuff.Staff == true))
        {
            // Each hand is judged on its own: it needs ATKmin above zero and an equipped item
            // whose Gear() column 16 equals 2 to get a truncated 10 percent boost.
            if (Stuff.ATKmin0 > 0)
            {
                if (AF.User.user.Onuse[(Stuff.StaffID * 5)] != null)
                {
                    if (int.Parse (AF.Sys.Gear()[int.Parse (AF.User.user.Onuse[(Stuff.StaffID * 5)][0])][16]) == 2)
                    {
                        Stuff.ATKmin0 = (int) (Stuff.ATKmin0 * 1.1f);
                        Stuff.ATKmax0 = (int) (Stuff.ATKmax0 * 1.1f);
                    }
                }
            }
            if (Stuff.ATKmin1 > 0)
            {
                if (AF.User.user.Onuse[(Stuff.StaffID * 5 + 1)] != null)
                {
                    if (int.Parse (AF.Sys.Gear()[int.Parse (AF.User.user.Onuse[(Stuff.StaffID * 5 + 1)][0])][16]) == 2)
                    {
                        Stuff.ATKmin1 = (int) (Stuff.ATKmin1 * 1.1f);
                        Stuff.ATKmax1 = (int) (Stuff.ATKmax1 * 1.1f);
                    }
                }
            }
        }
        // 180: Rocket Nurse 
        if ((Stuff.StaffID == 57) && (Stuff.Staff == true))
        {
            // Same check as the branch above, but it requires column 16 to equal 1.
            if (Stuff.ATKmin0 > 0)
            {
                if (AF.User.user.Onuse[(Stuff.StaffID * 5)] != null)
                {
                    if (int.Parse (AF.Sys.Gear()[int.Parse (AF.User.user.Onuse[(Stuff.StaffID * 5)][0])][16]) == 1)
                    {
                        Stuff.ATKmin0 = (int) (Stuff.ATKmin0 * 1.1f);
                        Stuff.ATKmax0 = (int) (Stuff.ATKmax0 * 1.1f);
                    }
                }
            }
            if (Stuff.ATKmin1 > 0)
            {
                if (AF.User.user.Onuse[(Stuff.StaffID * 5 + 1)] != null)
                {
                    if (int.Parse (AF.Sys.Gear()[int.Parse (AF.User.user.Onuse[(Stuff.StaffID * 5 + 1)][0])][16]) == 1)
                    {
                        Stuff.ATKmin1 = (int) (Stuff.ATKmin1 * 1.1f);
                        Stuff.ATKmax1 = (int) (Stuff.ATKmax1 * 1.1f);
                    }
                }
            }
        }

        // 207 Cross
        if (Stuff.skills.Contains (207))
        {
            // 207 and 209 stack, so a record with both gets SkillRate + 3.
            Stuff.SkillRate++;
        }
        // 208 Sword
        if (Stuff.skills.Contains (208))
        {
            Stuff.AttackRate += 2;
        }
        // 209 Staff
        if (Stuff.skills.Contains (209))
        {
            Stuff.SkillRate += 2;
        }
        // 210 Ero
        if (Stuff.skills.Contains (210))
        {
            // This runs after the 208 addition, so a record with both 208 and 210 ends with
            // AttackRate 0.
            Stuff.AttackRate = 0;
        }
        // 211 Fight
        if (Stuff.skills.Contains (211))
        {
            // Adding 0.5f rounds to nearest instead of truncating: ATK 15 gives 16.5 + 0.5 = 17,
            // while the truncating branches like 214 give 16. 211, 212 and 213 multiply in turn,
            // so all three together give about 1.716 times.
            Stuff.ATKmin0 = (int) (Stuff.ATKmin0 * 1.1f + 0.5f);
            Stuff.ATKmax0 = (int) (Stuff.ATKmax0 * 1.1f + 0.5f);
            Stuff.ATKmin1 = (int) (Stuff.ATKmin1 * 1.1f + 0.5f);
            Stuff.ATKmax1 = (int) (Stuff.ATKmax1 * 1.1f + 0.5f);
        }
        // 212 Weapon staff
        if (Stuff.skills.Contains (212))
        {
            Stuff.ATKmin0 = (int) (Stuff.ATKmin0 * 1.2f + 0.5f);
            Stuff.ATKmax0 = (int) (Stuff.ATKmax0 * 1.2f + 0.5f);
            Stuff.ATKmin1 = (int) (Stuff.ATKmin1 * 1.2f + 0.5f);
            Stuff.ATKmax1 = (int) (Stuff.ATKmax1 * 1.2f + 0.5f);
        }
        // 213 Cross Staff
        if (Stuff.skills.Contains (213))
        {
            Stuff.ATKmin0 = (int) (Stuff.ATKmin0 * 1.3f + 0.5f);
            Stuff.ATKmax0 = (int) (Stuff.ATKmax0 * 1.3f + 0.5f);
            Stuff.ATKmin1 = (int) (Stuff.ATKmin1 * 1.3f + 0.5f);
            Stuff.ATKmax1 = (int) (Stuff.ATKmax1 * 1.3f + 0.5f);
        }
        // 214 Strong Sword
        if (Stuff.skills.Contains (214))
        {
            // 214, 215 and 216 repeat the per-hand column-16 == 2 check with factors 1.1, 1.2 and
            // 1.3, truncating; each works on the current value, so they compound with one another
            // and with 211 to 213.
            if (Stuff.ATKmin0 > 0)
            {
                if (AF.User.user.Onuse[(Stuff.StaffID * 5)] != null)
                {
                    if (int.Parse (AF.Sys.Gear()[int.Parse (AF.User.user.Onuse[(Stuff.StaffID * 5)][0])][16]) == 2)
                    {
                        Stuff.ATKmin0 = (int) (Stuff.ATKmin0 * 1.1f);
                        Stuff.ATKmax0 = (int) (Stuff.ATKmax0 * 1.1f);
                    }
                }
            }
            if (Stuff.ATKmin1 > 0)
            {
                if (AF.User.user.Onuse[(Stuff.StaffID * 5 + 1)] != null)
                {
                    if (int.Parse (AF.Sys.Gear()[int.Parse (AF.User.user.Onuse[(Stuff.StaffID * 5 + 1)][0])][16]) == 2)
                    {
                        Stuff.ATKmin1 = (int) (Stuff.ATKmin1 * 1.1f);
                        Stuff.ATKmax1 = (int) (Stuff.ATKmax1 * 1.1f);
                    }
                }
            }
        }
        // 215 Strong Sword 2
        if (Stuff.skills.Contains (215))
        {
            if (Stuff.ATKmin0 > 0)
            {
                if (AF.User.user.Onuse[(Stuff.StaffID * 5)] != null)
                {
                    if (int.Parse (AF.Sys.Gear()[int.Parse (AF.User.user.Onuse[(Stuff.StaffID * 5)][0])][16]) == 2)
                    {
                        Stuff.ATKmin0 = (int) (Stuff.ATKmin0 * 1.2f);
                        Stuff.ATKmax0 = (int) (Stuff.ATKmax0 * 1.2f);
                    }
                }
            }
            if (Stuff.ATKmin1 > 0)
            {
                if (AF.User.user.Onuse[(Stuff.StaffID * 5 + 1)] != null)
                {
                    if (int.Parse (AF.Sys.Gear()[int.Parse (AF.User.user.Onuse[(Stuff.StaffID * 5 + 1)][0])][16]) == 2)
                    {
                        Stuff.ATKmin1 = (int) (Stuff.ATKmin1 * 1.2f);
                        Stuff.ATKmax1 = (int) (Stuff.ATKmax1 * 1.2f);
                    }
                }
            }
        }
        // 216 Strong Sword 3
        if (Stuff.skills.Contains (216))
        {
            if (Stuff.ATKmin0 > 0)
            {
                if (AF.User.user.Onuse[(Stuff.StaffID * 5)] != null)
                {
                    if (int.Parse (AF.Sys.Gear()[int.Parse (AF.User.user.Onuse[(Stuff.StaffID * 5)][0])][16]) == 2)
                    {
                        Stuff.ATKmin0 = (int) (Stuff.ATKmin0 * 1.3f);
                        Stuff.ATKmax0 = (int) (Stuff.ATKmax0 * 1.3f);
                    }
                }
            }
            if (Stuff.ATKmin1 > 0)
            {
                if (AF.User.user.Onuse[(Stuff.StaffID * 5 + 1)] != null)
                {
                    if (int.Parse (AF.Sys.Gear()[int.Parse (AF.User.user.Onuse[(Stuff.StaffID * 5 + 1)][0])][16]) == 2)
                    {
                        Stuff.ATKmin1 = (int) (Stuff.ATKmin1 * 1.3f);
                        Stuff.ATKmax1 = (int) (Stuff.ATKmax1 * 1.3f);
                    }
                }
            }
        }
        // 226 Soldier
        if (Stuff.skills.Contains (226))
        {
            // DEF is halved here, before the shield branches below add to it, so those additions
            // are not halved. Attributes 1 and 2 are multiplied by 1.25 and truncated: 10 becomes
            // 12.
            Stuff.DEFmin = (int) (Stuff.DEFmin * 0.5f);
            Stuff.DEFmax = (int) (Stuff.DEFmax * 0.5f);
            Stuff.Attribute[2] = (int) (Stuff.Attribute[2] * 1.25f);
            Stuff.Attribute[1] = (int) (Stuff.Attribute[1] * 1.25f);
        }

        /************************* Diamond Skills ************************/
        // 38 : Fire Knight 
        if ((Stuff.StaffID == 38) && (Stuff.Staff == true))
        {
            // Only for party member 38: any hand item with a gear code at or above the Shield code
            // adds 10 percent of its DEF and MDEF columns again, truncated, so DEF 25 adds 2.
            float passiveBoost = 0.1f;
            for (int i = 0; i <= 1; i++)
            {
                if (AF.User.user.Onuse[(Stuff.StaffID * 5 + i)] != null)
                {
                    List<string> Item = AF.User.user.Onuse[(Stuff.StaffID * 5 + i)];
                    if (int.Parse (Item[0]) >= AF.GearCode[(int)AF.GearType.Shield])
                    {
                        Stuff.DEFmin += (int) (float.Parse (Item[3]) * passiveBoost);
                        Stuff.DEFmax += (int) (float.Parse (Item[4]) * passiveBoost);
                        if (int.Parse (Item[5]) > 0)
                        {
                            int aNum = int.Parse (Item[5]);
                            Stuff.MDEFmin[aNum - 1] += (int) (float.Parse (Item[6]) * passiveBoost);
                            Stuff.MDEFmax[aNum - 1] += (int) (float.Parse (Item[7]) * passiveBoost);
                        }
                    }
                }
            }
        }

        // 252, 253, 254 : Defense Increase with Diamond Gear
        // 252 : Increase of Effectiveness to 50%
        if (Stuff.skills.Contains (252))
        {
            // 252, 253 and 254 run the same loop with 50, 75 and 100 percent and stack: a record
            // with all three adds 225 percent of each shield's values on top of the base from
            // CalculateATKDEF.
            float passiveBoost = 0.5f;
            for (int i = 0; i <= 1; i++)
            {
                if (AF.User.user.Onuse[(Stuff.StaffID * 5 + i)] != null)
                {
                    List<string> Item = AF.User.user.Onuse[(Stuff.StaffID * 5 + i)];
                    if (int.Parse (Item[0]) >= AF.GearCode[(int)AF.GearType.Shield])
                    {
                        Stuff.DEFmin += (int) (float.Parse (Item[3]) * passiveBoost);
                        Stuff.DEFmax += (int) (float.Parse (Item[4]) * passiveBoost);
                        if (int.Parse (Item[5]) > 0)
                        {
                            int aNum = int.Parse (Item[5]);
                            Stuff.MDEFmin[aNum - 1] += (int) (float.Parse (Item[6]) * passiveBoost);
                            Stuff.MDEFmax[aNum - 1] += (int) (float.Parse (Item[7]) * passiveBoost);
                        }
                    }
                }
            }
        }

        // 253 : Defense Increase with Diamond Gear
        // 253 : Increase of Effectiveness to 75%
        if (Stuff.skills.Contains (253))
        {
            float passiveBoost = 0.75f;
            for (int i = 0; i <= 1; i++)
            {
                if (AF.User.user.Onuse[(Stuff.StaffID * 5 + i)] != null)
                {
                    List<string> Item = AF.User.user.Onuse[(Stuff.StaffID * 5 + i)];
                    if (int.Parse (Item[0]) >= AF.GearCode[(int)AF.GearType.Shield])
                    {
                        Stuff.DEFmin += (int) (float.Parse (Item[3]) * passiveBoost);
                        Stuff.DEFmax += (int) (float.Parse (Item[4]) * passiveBoost);
                        if (int.Parse (Item[5]) > 0)
                        {
                            int aNum = int.Parse (Item[5]);
                            Stuff.MDEFmin[aNum - 1] += (int) (float.Parse (Item[6]) * passiveBoost);
                            Stuff.MDEFmax[aNum - 1] += (int) (float.Parse (Item[7]) * passiveBoost);
                        }
                    }
                }
            }
        }

        // 254 : Defense Increase with Diamond Gear
        // 254 : Increase of Effectiveness to 100%
        if (Stuff.skills.Contains (254))
        {
            float passiveBoost = 1f;
            for (int i = 0; i <= 1; i++)
            {
                if (AF.User.user.Onuse[(Stuff.StaffID * 5 + i)] != null)
                {
                    List<string> Item = AF.User.user.Onuse[(Stuff.StaffID * 5 + i)];
                    if (int.Parse (Item[0]) >= AF.GearCode[(int)AF.GearType.Shield])
                    {
                        Stuff.DEFmin += (int) (float.Parse (Item[3]) * passiveBoost);
                        Stuff.DEFmax += (int) (float.Parse (Item[4]) * passiveBoost);
                        if (int.Parse (Item[5]) > 0)
                        {
                            int aNum = int.Parse (Item[5]);
                            Stuff.MDEFmin[aNum - 1] += (int) (float.Parse (Item[6]) * passiveBoost);
                            Stuff.MDEFmax[aNum - 1] += (int) (float.Parse (Item[7]) * passiveBoost);
                        }
                    }
                }
            }
        }
        /********************* EXP UP SKILLS **********************/
        // 330, 331, 332 : Heroine Exp Up Battle
        // 330 : Increase of Effectiveness to 10
        if (Stuff.skills.Contains (330))
        {
            Stuff.Attribute[1] += 10;
        }

        // 331, 332 : Heroine Exp Up Battle
        // 331 : Increase of Effectiveness to 100
        if (Stuff.skills.Contains (331))
        {
            Stuff.Attribute[1] += 100;
        }

        // 332 : Heroine Exp Up Battle
        // 332 : Increase of Effectiveness to 30%
        if (Stuff.skills.Contains (332))
        {
            // The percent steps come after the flat ones, so they scale the flat bonus too:
            // Attribute[1] = 50 with 330 and 332 gives 60, then 60 + 18 = 78.
            Stuff.Attribute[1] += (int) (Stuff.Attribute[1] * 0.3f);
        }

        // 333, 334, 335 : Hunting Exp Up Battle
        // 333 : Increase of Effectiveness to 10
        if (Stuff.skills.Contains (333))
        {
            Stuff.Attribute[2] += 10;
        }

        // 334 : Hunting Exp Up Battle
        // 334 : Increase of Effectiveness to 100
        if (Stuff.skills.Contains (334))
        {
            Stuff.Attribute[2] += 100;
        }

        // 335 : Hunting Exp Up Battle
        // 335 : Increase of Effectiveness to 30%
        if (Stuff.skills.Contains (335))
        {
            // Truncated like the others: Attribute[2] = 47 gives 47 + 14 = 61.
            Stuff.Attribute[2] += (int) (Stuff.Attribute[2] * 0.3f);
        }

        // 336, 337, 338 : Smith Exp Up Battle
        // 336 : Increase of Effectiveness to 10
        if (Stuff.skills.Contains (336))
        {
            Stuff.Attribute[3] += 10;
        }

        // 337 : Smith Exp Up Battle
        // 337 : Increase of Effectiveness to 100
        if (Stuff.skills.Contains (337))
        {
            Stuff.Attribute[3] += 100;
        }

        // 338 : Smith Exp Up Battle
        // 338 : Increase of Effectiveness to 30%
        if (Stuff.skills.Contains (338))
        {
            Stuff.Attribute[3] += (int) (Stuff.Attribute[3] * 0.3f);
        }

        // 339, 340, 341 : Warrior Exp Up Battle
        // 339 : Increase of Effectiveness to 10
        if (Stuff.skills.Contains (339))
        {
            Stuff.Attribute[4] += 10;
        }

        // 340 : Warrior Exp Up Battle
        // 340 : Increase of Effectiveness to 100
        if (Stuff.skills.Contains (340))
        {
            Stuff.Attribute[4] += 100;
        }

        // 341 : Warrior Exp Up Battle
        // 341 : Increase of Effectiveness to 30%
        if (Stuff.skills.Contains (341))
        {
            Stuff.Attribute[4] += (int) (Stuff.Attribute[4] * 0.3f);
        }

        // 342, 343, 344 : Scout Exp Up Battle
        // 342 : Increase of Effectiveness to 10
        if (Stuff.skills.Contains (342))
        {
            Stuff.Attribute[5] += 10;
        }

        // 343 : Scout Exp Up Battle
        // 343 : Increase of Effectiveness to 100
        if (Stuff.skills.Contains (343))
        {
            Stuff.Attribute[5] += 100;
        }

        // 344 : Scout Exp Up Battle
        // 344 : Increase of Effectiveness to 30%
        if (Stuff.skills.Contains (344))
        {
            Stuff.Attribute[5] += (int) (Stuff.Attribute[5] * 0.3f);
        }

        // 345 : All exp up battle 30%
        if (Stuff.skills.Contains (345))
        {
            // 345 runs after the single-attribute skills and compounds with them: the 78 from the
            // 330/332 example becomes 78 + 23 = 101.
            Stuff.Attribute[1] += (int) (Stuff.Attribute[1] * 0.3f);
            Stuff.Attribute[2] += (int) (Stuff.Attribute[2] * 0.3f);
            Stuff.Attribute[3] += (int) (Stuff.Attribute[3] * 0.3f);
            Stuff.Attribute[4] += (int) (Stuff.Attribute[4] * 0.3f);
            Stuff.Attribute[5] += (int) (Stuff.Attribute[5] * 0.3f);
        }
    }

    /* *
     * Check and determine if there is a shield in Gear
     * @param    
     * Stuff            The Staff to check
     * 
     * */
    public void CheckShield (ref StaffClass Stuff)
    {
        // Both flags are cleared first, so a member whose shield was removed ends with false.
        Stuff.LeftShield = false;
        Stuff.RightShield = false;

        // The right hand is checked before the left; a shield sets its hand's flag and replaces
        // that hand's magic field with the shield's element column, which can be 0.
        if (AF.User.user.Onuse[(Stuff.StaffID * 5 + 1)] != null)
        {
            List<string> Item = AF.User.user.Onuse[(Stuff.StaffID * 5 + 1)];
            if (int.Parse (Item[0]) >= AF.GearCode[(int)AF.GearType.Shield])
            {
                Stuff.RightShield = true;
                Stuff.magic1 = int.Parse (Item[5]);
            }
        }
        if (AF.User.user.Onuse[(Stuff.StaffID * 5 + 0)] != null)
        {
            List<string> Item = AF.User.user.Onuse[(Stuff.StaffID * 5 + 0)];
            // Same test as the right hand, using the Shield gear code as the lower bound; weapon
            // codes sit below it and leave LeftShield false.
            if (int.Parse (Item[0]) >= AF.GearCode[(int)AF.GearType.Shield])
            {
                Stuff.LeftShield = true;
                Stuff.magic0 = int.Parse (Item[5]);
            }
        }
    }
}
