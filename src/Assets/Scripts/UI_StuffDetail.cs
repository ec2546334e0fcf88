/*
 * Fills a detail panel for one staff member: name, portrait, six attributes with experience bars,
 * five equipment slots, up to five skills, and a toggled panel of elemental attack and defense
 * ranges. Reset rebuilds all of it from the saved user data for the current staffID. It also
 * decides which gear and skill buttons can be pressed, from tutorial progress and from whether any
 * "hay"-tagged crafting object is busy with this staff member. NextStuff and LastStuff move
 * staffID to the next or previous non-null staff record, wrapping around, then call Reset.
 * ChangeName writes the edited name back into the same record Reset reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_StuffDetail : MonoBehaviour {
    /// <summary>
    /// Row index into Stuff and Character, column index into StuffSkill and StuffEnemy rows, and
    /// base for the five Onuse slots at staffID * 5 onward.
    /// </summary>
    public int staffID = 0;
    public Image stuff_dis;
    public List<Text> attribute;
    public List<Text> attribute_added;
    public List<Image> attribute_exp;
    public List<SpriteRenderer> EquipImage;
    public List<Text> EquipText;
    public List<Image> SkillImage;
    public List<Text> SkillText;
    public GameObject ElementDetail;
    public Text button_text;
    public List<Text> ElementText;
    public List<Text> ElementValue;

    public List<GameObject> Skills;
    public List<Button> GearButtons;
    public List<Button> SkillButtons;
    public GameObject LittleSign;
    public InputField Inputf;
    public GameObject Sign;
    public Text Detail;

    public List<Sprite> GearSigns;
    public List<Sprite> SkillSigns;

    public void Reset() {
        foreach (SpriteRenderer x in EquipImage) {
            x.gameObject.SetActive(true);
        }

        // The tutorial branches apply only while the tutor UI was not closed by hand; otherwise
        // the last branch enables everything. At tutorial 7 or below only the skill buttons are
        // disabled and the gear buttons are left as they were; at exactly 8 gear is disabled and
        // skills enabled.
        if (AF.User.user.tutorial <= 7 && !AF.UI_s.Tutor_UI.GetComponent<TutorUI>().ManualClose) {
            AF.MC.SetTutorUI(17);
            foreach (Button x in SkillButtons) {
                x.interactable = false;
            }
        } else if (AF.User.user.tutorial <= 8 && !AF.UI_s.Tutor_UI.GetComponent<TutorUI>().ManualClose) {
            AF.MC.SetTutorUI(20);
            foreach (Button x in GearButtons) {
                x.interactable = false;
            }
            foreach (Button x in SkillButtons) {
                x.interactable = true;
            }
        } else {
            foreach (Button x in SkillButtons) {
                x.interactable = true;
            }
            foreach (Button x in GearButtons) {
                x.interactable = true;
            }
        }
        // Runs after the tutorial branches, so a crafting job for this staff member disables both
        // button groups whatever those branches set.
        foreach (GameObject x in GameObject.FindGameObjectsWithTag("hay")) {
            if (x.GetComponent<CraftControl>().StaffID == staffID && x.GetComponent<CraftControl>().crafting) {
                foreach (Button y in SkillButtons) {
                    y.interactable = false;
                }
                foreach (Button y in GearButtons) {
                    y.interactable = false;
                }
            }
        }
        ElementDetail.SetActive(false);

        Inputf.transform.Find("Placeholder").GetComponent<Text>().text = AF.User.user.Stuff[staffID][0];
        Inputf.text = AF.User.user.Stuff[staffID][0];
        stuff_dis.sprite = AF.item.Character[staffID];

        StaffClass tmp = new StaffClass();
        AF.StaffDB.PutDBinStaff(ref tmp, staffID);

        Detail.text = AF.Sys.Staff()[staffID][AF.LanguageSetting + 22];
        if (AF.LanguageSetting == 0) {
            Detail.fontSize = 10;
        } else {
            Detail.fontSize = 12;
        }

        Sign.SetActive(false);
        // The sign shows only when StuffEnemy row 178 exists and holds a positive value for this
        // staff member.
        if (AF.User.user.StuffEnemy[178] != null && int.Parse(AF.User.user.StuffEnemy[178][staffID]) > 0) {
            Sign.SetActive(true);
        }

        // Attribute i is shown in attribute[i + 2], so that list needs at least eight entries. The
        // green bonus is total minus base, e.g. base 10 and total 13 gives "+3". Experience sits
        // in Stuff columns 2, 4, … 12; slot 0 is measured against HPEXP, the others against Exp.
        for (int i = 0; i <= 5; i++) { //属性
            int baseValue = tmp.Attribute_o[i];
            int fullValue = tmp.Attribute[i];
            if (fullValue > baseValue) {
                attribute_added[i].gameObject.SetActive(true);
                attribute_added[i].text = "+" + (fullValue - baseValue).ToString();
                attribute_added[i].color = Color.green;
            } else {
                attribute_added[i].gameObject.SetActive(false);
            }
            attribute[i + 2].text = baseValue.ToString();
            // Reset to white here because the equipment loop below may turn it green.
            attribute[i + 2].color = Color.white;
            int exp = int.Parse(AF.User.user.Stuff[staffID][2 + i * 2]);
            int maxexp = 0;
            if (i == 0) {
                maxexp = AF.fomula.HPEXP(baseValue);
            } else {
                maxexp = AF.fomula.Exp(baseValue);
            }
            attribute_exp[i].fillAmount = (float) exp / maxexp;
            attribute_exp[i].color = Color.green;
        }

        // Each staff member owns five Onuse entries, e.g. staff 3 slot 2 is entry 17. Column 0 is
        // the gear id and column 5 an element number that is 1-based into MagicColor, with 0
        // meaning no outline.
        for (int i1 = 0; i1 < 5; i1++) { //裝備
            EquipImage[i1].GetComponent<SpriteOutline>().enabled = false;
            if (AF.User.user.Onuse[staffID * 5 + i1] != null) {
                EquipImage[i1].sprite = AF.item.GearList[int.Parse(AF.User.user.Onuse[staffID * 5 + i1][0])];
                if (int.Parse(AF.User.user.Onuse[staffID * 5 + i1][5]) > 0) {
                    EquipImage[i1].GetComponent<SpriteOutline>().enabled = true;
                    EquipImage[i1].GetComponent<SpriteOutline>().color =
                        AF.MagicColor[int.Parse(AF.User.user.Onuse[staffID * 5 + i1][5]) - 1] / 255;
                }

                GearClass gear = new GearClass();
                AF.UI_s.PutOnuseToGear(staffID * 5 + i1, ref gear);
                EquipText[i1].text = AF.fomula.GearNameGenerater(gear);

                // Column 12 of the gear table names the attribute this gear grows; its label turns
                // green, using the same +2 offset as the attribute loop.
                int growAttribute = int.Parse(AF.Sys.Gear()[int.Parse(AF.User.user.Onuse[staffID * 5 + i1][0])][12]);
                attribute[growAttribute + 2].color = Color.green;
            } else {
                EquipImage[i1].sprite = GearSigns[i1];
                EquipText[i1].text = AF.MC.GetString(48);
            }
        }

        List<int> skills = AF.StaffDB.StaffSkills(staffID);

        for (int i1 = 0; i1 < 5; i1++) { //技能
            Skills[i1].SetActive(false);
        }
        // Stuff column 18 holds how many skill slots are open; the rest stay hidden. A skill id of
        // 999 marks an empty slot, and a StuffSkill value of 999 shows the skill name in yellow.
        for (int i1 = 0; i1 < int.Parse(AF.User.user.Stuff[staffID][18]); i1++) {
            Skills[i1].SetActive(true);
            if (skills[i1] != 999) {
                SkillImage[i1].sprite = AF.item.Skills[skills[i1]];
                if (int.Parse(AF.User.user.StuffSkill[skills[i1]][staffID]) == 999) {
                    SkillText[i1].text = "<color=#ffff00ff>" + AF.Sys.Skill()[skills[i1]][AF.LanguageSetting] + "</color>";
                } else {
                    SkillText[i1].text = AF.Sys.Skill()[skills[i1]][AF.LanguageSetting];
                }
            } else {
                SkillImage[i1].sprite = SkillSigns[i1];
                SkillText[i1].text = AF.MC.GetString(49);
            }
        }

        // Renaming is allowed only while bossskills[5] is zero or more.
        if (AF.User.user.bossskills[5] >= 0) { //可以改名
            Inputf.interactable = true;
            LittleSign.SetActive(true);
        } else {
            Inputf.interactable = false;
            LittleSign.SetActive(false);
        }
    }

    public void Close() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Toggles the element panel and hides the equipment sprites while it is open. Rows 0–5 are
    /// attack per element: the staff member's two magic slots name 1-based elements, and each
    /// matching slot adds its range, so magic0 = magic1 = 2 puts both sums in row 1. Rows 6–11 are
    /// defense per element, 12 physical attack of both slots, 13 physical defense.
    /// </summary>
    public void ElementDetailDisplay() {
        if (ElementDetail.activeSelf) {
            ElementDetail.SetActive(false);
            button_text.text = AF.MC.GetString(22);
            foreach (SpriteRenderer x in EquipImage) {
                x.gameObject.SetActive(true);
            }
        } else {
            foreach (SpriteRenderer x in EquipImage) {
                x.gameObject.SetActive(false);
            }

            StaffClass tmp = new StaffClass();
            AF.StaffDB.PutDBinStaff(ref tmp, staffID);

            ElementDetail.SetActive(true);
            button_text.text = AF.MC.GetString(18);
            for (int i = 0; i < 6; i++) {
                int min = 0;
                int max = 0;
                ElementText[i].text = AF.MC.GetString(5 + i) + AF.MC.GetString(320);
                ElementText[i].color = AF.MagicColor[i] / 255;
                if (tmp.magic0 == (i + 1)) {
                    min += tmp.MATKmin0;
                    max += tmp.MATKmax0;
                }

                if (tmp.magic1 == (i + 1)) {
                    min += tmp.MATKmin1;
                    max += tmp.MATKmax1;
                }

                ElementValue[i].text = min.ToString() + " - " + max.ToString();
            }

            for (int i = 6; i < 12; i++) {
                ElementText[i].text = AF.MC.GetString(5 + i - 6) + AF.MC.GetString(321);
                ElementText[i].color = AF.MagicColor[i - 6] / 255;
                ElementValue[i].text = tmp.MDEFmin[i - 6].ToString() + " - " + tmp.MDEFmax[i - 6].ToString();
            }

            ElementText[12].text = AF.MC.GetString(322) + AF.MC.GetString(320);
            ElementText[13].text = AF.MC.GetString(322) + AF.MC.GetString(321);
            ElementValue[12].text = (tmp.ATKmin0 + tmp.ATKmin1).ToString() + " - " + (tmp.ATKmax0 + tmp.ATKmax1).ToString();
            ElementValue[13].text = tmp.DEFmin.ToString() + " - " + tmp.DEFmax.ToString();
        }
    }

    /// <summary>
    /// The text goes through the platform's word filter before it is stored. Reset is not called,
    /// so the placeholder keeps the old name until the next Reset.
    /// </summary>
    public void ChangeName() {
        string name = Inputf.text;
        name = PlatFormPointer.pf.CheckDirtyWord(name);
        AF.User.user.Stuff[staffID][0] = name;
    }

    public void SignClicked() {
        AF.MC.ShowOverallUI(AF.MC.GetString(282), AF.MC.GetString(283), AF.MC.GetString(74));
    }

    public void NextStuff() {
        // Starts one past the current index, modulo the length. When the last entry is null, i
        // becomes -1 so the increment wraps to 0. With length 4, staffID 2, entry 3 null and entry
        // 0 set, the result is 0. If no other record is set, the search comes back to staffID
        // itself.
        for (int i = (staffID + 1) % AF.User.user.Stuff.Length; i < AF.User.user.Stuff.Length; i++) {
            if (AF.User.user.Stuff[i] != null) {
                staffID = i;
                break;
            } else {
                if (i == AF.User.user.Stuff.Length - 1) {
                    i = -1;
                }
            }
        }
        Reset();
    }

    public void LastStuff() {
        // Adding the length before the modulo keeps the start non-negative, e.g. staffID 0 with
        // length 4 starts at 3. Setting i to the length at a null index 0 makes the decrement wrap
        // to the last entry.
        for (int i = (staffID + AF.User.user.Stuff.Length - 1) % AF.User.user.Stuff.Length; i >= 0; i--) {
            if (AF.User.user.Stuff[i] != null) {
                staffID = i;
                break;
            } else {
                if (i == 0) {
                    i = AF.User.user.Stuff.Length;
                }
            }
        }
        Reset();
    }
}
