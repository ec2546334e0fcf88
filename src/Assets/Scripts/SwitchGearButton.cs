/*
 * Handles one gear slot on a staff member's detail panel. button() chooses a storage filter mode
 * from the slot index and the staff member's equipped skills, then opens the storage list.
 * unequip() removes the slot's gear and redraws the panel, and displayGearDetail() fills the
 * shared CraftResult view with the equipped item's stats. Every method reads the current staff ID
 * from UI_StuffDetail, so that panel must be set up first. Equipped gear sits in
 * AF.User.user.Onuse at index staffID * 5 + code, so code picks one of a block of five entries per
 * staff member.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SwitchGearButton : MonoBehaviour
{
    /// <summary>
    /// Slot index of this button: the offset into the staff member's Onuse block and the
    /// GearPosition handed to DisplayStorage.
    /// </summary>
    public int code;
    public void button()
    {
        // Filter mode passed to DisplayStorage. Slots above 1 use code + 3, so slot 2 gives 5 and
        // slot 4 gives 7; slots 0 and 1 depend on the equipped skills.
        int mod = 0;
        int id = AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().staffID;

        if(code > 1)
        {
            mod = code + 3;
        }
        else
        {
            // Collects the equipped skill codes from Stuff columns 13 to 17. The string "999"
            // marks an empty slot and is skipped, so int.Parse only sees filled slots.
            List<int> skills = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                if (AF.User.user.Stuff[id][13 + i] != 999.ToString())
                {
                    skills.Add(int.Parse(AF.User.user.Stuff[id][13 + i]));
                }
            }
            // Slot 0: skill 203 wins over 204, giving mode 9, then 4, else 1.
            if (code == 0)
            {
                if (skills.Contains(203))
                {
                    mod = 9;
                }
                else if (skills.Contains(204))
                {
                    mod = 4;
                }
                else
                {
                    mod = 1;
                }
            }
            else if (code == 1)
            {
                // Slot 1 starts at 2, becomes 3 with skill 201 and 4 with both 201 and 202. Skill
                // 203 then overrides any of these with 10.
                if (skills.Contains(201))
                {
                    if (skills.Contains(202))
                    {
                        mod = 4;
                    }
                    else
                    {
                        mod = 3;
                    }
                }
                else
                {
                    mod = 2;
                }
                if (skills.Contains(203))
                {
                    mod = 10;
                }
            }
            else
            {
                // Only reached for negative code values, which get code + 3 like the upper slots.
                mod = code + 3;
            }
        }
     

        // Mode and GearPosition are set before Display(0), so the list is built with this slot's
        // filter.
        AF.UI_s.Gear_result.SetActive(true);
        AF.UI_s.Storage.SetActive(true);
        AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Mode = mod;
        AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().GearPosition = code;
        AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Display(0);
    }
    public void unequip()
    {
        int id = AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().staffID;
        AF.UI_s.UnEquipGear(id, code);
        // Reset redraws the detail panel so the emptied slot shows its new state.
        AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().Reset();
    }

    public void displayGearDetail()
    {
        int id = AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().staffID;
        // An empty slot shows nothing and leaves the result panel as it was.
        if (AF.User.user.Onuse[id*5+code] == null)
        {
            return;
        }
        AF.UI_s.Gear_result.SetActive(true);
        AF.UI_s.Gear_result.transform.Find("Background").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
        AF.UI_s.Storage.SetActive(false);
        // Configures the shared CraftResult view for an equipped item: shows the stat, growth,
        // skill, detail and crafter fields and hides the second button.
        CraftResult CR = AF.UI_s.Gear_result.GetComponentInChildren<CraftResult>();
        CR.GearMATK.gameObject.SetActive(true);
        CR.Grow.transform.parent.gameObject.SetActive(true);
        CR.Skill.transform.parent.gameObject.SetActive(true);
        CR.Detail.gameObject.SetActive(true);
        CR.Crafter.gameObject.SetActive(true);
        CR.Button.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(135f, 30f);
        CR.Button1.transform.parent.gameObject.SetActive(false);
        CR.gameObject.transform.position = new Vector3(0f, -11f, 0f);
        CR.titleText.transform.parent.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(150f, 34f);
        CR.titleText.transform.parent.gameObject.GetComponent<RectTransform>().localPosition = new Vector2(76f, 160f);
        CR.titleText.text = AF.MC.GetString(55);

        // Column 0 of the Onuse entry is the gear code, which indexes both the GearList sprites
        // and the AF.Sys.Gear() rows.
        int gearcode = int.Parse(AF.User.user.Onuse[id * 5 + code][0]);
        AF.UI_s.Gear_result.GetComponentInChildren<CraftResult>().gearID = gearcode;
        CR.Display.sprite = AF.item.GearList[gearcode];
        // Codes below the Shield boundary in AF.GearCode take a hand label from Gear column 16,
        // where 1 and 2 map to strings 3 and 4. Any other value leaves the previous text in place.
        // Shields and later get a single space.
        if (gearcode < AF.GearCode[(int)AF.GearType.Shield])
        {
            int hand = int.Parse(AF.Sys.Gear()[gearcode][16]);
            switch (hand)
            {
                case 1:
                    CR.hand.text = AF.MC.GetString(3);
                    break;
                case 2:
                    CR.hand.text = AF.MC.GetString(4);
                    break;
            }
        }
        else
        {
            CR.hand.text = " ";

        }

        GearClass NG = new GearClass();
        // PutOnuseToGear fills NG by ref from the Onuse entry; its fields drive the name, attack
        // and magic texts.
        AF.UI_s.PutOnuseToGear(id * 5 + code, ref NG);
        CR.GearName.text = AF.fomula.GearNameGenerater(NG);
        // Codes from Accessory up to ItemStart, plus 801–849, use bonus-style text where ATKmin
        // picks a stat name. For example, ATKmin 2 and ATKmax 5 give string 316 followed by " +
        // 5". Codes below Shield show a min-max range with label 324; the rest use label 323.
        if ((gearcode >= AF.GearCode[(int)AF.GearType.Accessory] && gearcode < AF.GearCode[(int)AF.GearType.ItemStart]) || (gearcode >= 801 && gearcode < 850))
        {
            CR.GearATK.text = AF.MC.GetString(314 + NG.ATKmin) + " + " + NG.ATKmax;
        }
        else if (gearcode < AF.GearCode[(int)AF.GearType.Shield])
        {
            CR.GearATK.text = AF.MC.GetString(324) + " " + NG.ATKmin + "-" + NG.ATKmax;
        }
        else
        {
            CR.GearATK.text = AF.MC.GetString(323) + " " + NG.ATKmin + "-" + NG.ATKmax;
        }
        // magic 0 means no magic: the text is blanked and the outline turned off. Otherwise the
        // name is string magic + 4, and MagicColor is read at magic - 1, so magic must be at least
        // 1.
        if (NG.magic == 0)
        {
            CR.GearMATK.text = " ";
            CR.Display.GetComponent<SpriteOutline>().enabled = false;
        }
        else
        {
            if ((gearcode >= AF.GearCode[(int)AF.GearType.Accessory] && gearcode < AF.GearCode[(int)AF.GearType.ItemStart]) || (gearcode >= 801 && gearcode < 850))
            {
                // For bonus-style gear, mATK_min selects the format. Values 0 and 1 use label 324,
                // values 2 and 3 use label 323, and odd values append "%". mATK_max is the amount,
                // and any other mATK_min leaves the text unchanged.
                switch (NG.mATK_min)
                {
                    case 0:
                        CR.GearMATK.text = AF.MC.GetString(NG.magic + 4) + " " + AF.MC.GetString(324) + " " + NG.mATK_max;
                        break;
                    case 1:
                        CR.GearMATK.text = AF.MC.GetString(NG.magic + 4) + " " + AF.MC.GetString(324) + " " + NG.mATK_max + "%";
                        break;
                    case 2:
                        CR.GearMATK.text = AF.MC.GetString(NG.magic + 4) + " " + AF.MC.GetString(323) + " " + NG.mATK_max;
                        break;
                    case 3:
                        CR.GearMATK.text = AF.MC.GetString(NG.magic + 4) + " " + AF.MC.GetString(323) + " " + NG.mATK_max + "%";
                        break;
                }
            }
            else if (gearcode < AF.GearCode[(int)AF.GearType.Shield])
            {
                CR.GearMATK.text = AF.MC.GetString(NG.magic + 4) + " " + AF.MC.GetString(324) + " " + NG.mATK_min + "-" + NG.mATK_max;
            }
            else
            {
                CR.GearMATK.text = AF.MC.GetString(NG.magic + 4) + " " + AF.MC.GetString(323) + " " + NG.mATK_min + "-" + NG.mATK_max;

            }
            CR.GearMATK.color = AF.MagicColor[NG.magic - 1] / 255f;
            CR.Display.GetComponent<SpriteOutline>().enabled = true;
            CR.Display.GetComponent<SpriteOutline>().color = AF.MagicColor[NG.magic - 1] / 255f;
        }

        // The growth line takes a stat name from string 314 plus Gear column 12, and appends Gear
        // column 11 as raw text.
        CR.Grow.text = AF.MC.GetString(314+int.Parse(AF.Sys.Gear()[gearcode][12])) + " " + AF.MC.GetString(11) + " " + AF.MC.GetString(371) + AF.Sys.Gear()[gearcode][11];

        // Gear column 13 is the gear's skill code. The loop finds which of the first four
        // AF.SkillCode ranges holds it and uses label 12 + range index. A code in none of them
        // leaves skilltype at 0, and codes 500 and up use label 346 instead.
        int skillcode = int.Parse(AF.Sys.Gear()[gearcode][13]);
        CR.SkillSprite.sprite = AF.item.Skills[skillcode];
        int skilltype = 0;
        for (int i = 0; i < 4; i++)
        {
            if (skillcode >= AF.SkillCode[i] && skillcode < AF.SkillCode[i+1])
            {
                skilltype = 12 + i;
            }
        }
        if (skillcode < 500)
        {
            CR.Skill.text = AF.MC.GetString(skilltype) + "\n" + AF.Sys.Skill()[skillcode][AF.LanguageSetting];
        }
        else
        {
            CR.Skill.text = AF.MC.GetString(346) + "\n" + AF.Sys.Skill()[skillcode][AF.LanguageSetting];

        }
        // Language index offsets the column, so each language reads the next consecutive Gear
        // column from 5.
        CR.Detail.text = AF.Sys.Gear()[gearcode][5+AF.LanguageSetting];
        // Price comes from Onuse column 9, and NG.crafter indexes Stuff to show that member's
        // column 0 as the crafter.
        CR.Price.text = AF.MC.GetString(16) + int.Parse(AF.User.user.Onuse[id * 5 + code][9]);
        CR.Crafter.text = AF.MC.GetString(17) + " " + AF.User.user.Stuff[NG.crafter][0];
        CR.Button.text = AF.MC.GetString(18);

        CR.SkillExp.gameObject.SetActive(true);
        int exp = 0;
        // StuffSkill rows are per skill and columns per staff member; a null row counts as 0. A
        // value of 999 shows string 28 in yellow instead of progress against Skill column 8.
        if(AF.User.user.StuffSkill[skillcode] != null)
        {
            exp = int.Parse(AF.User.user.StuffSkill[skillcode][id]);
        }
        else
        {
            exp = 0;
        }
        
        if(exp == 999)
        {
            CR.SkillExp.text = AF.MC.GetString(28);
            CR.SkillExp.color = Color.yellow;
        }
        else
        {
            CR.SkillExp.text = "经验值 " + exp + " / " + int.Parse(AF.Sys.Skill()[skillcode][8]);

            CR.SkillExp.color = Color.white;
        }
    }
}
