/*
 * Skill browser panel with two modes, chosen by setting enemy before Reset. Staff mode lists skill
 * categories for staff member StuffID, from skills at value 999 or granted by equipment, and lets
 * one be put into slot SkillPo. Enemy mode lists categories of Advanture entries with positive
 * values and shows an enemy's image, magic type and drop materials. Reset enables tab buttons and
 * ChangeTab hands a tab's category to DisplaySkills; DisplaySkillDetail stores DisplayingSkillID,
 * which ChangeSkill and ShowEnemyMaterial then use. Staff tabs sit in Buttons from index 0 and
 * enemy tabs from index 5.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Skill : MonoBehaviour
{
    /// <summary>
    /// Staff member being edited: a row index into Stuff and a column index into StuffSkill.
    /// </summary>
    public int StuffID;


    /// <summary>
    /// Slot being replaced; ChangeSkill writes Stuff column 13 + SkillPo.
    /// </summary>
    public int SkillPo;

    public Text title;
    public List<GameObject> Buttons;
    public DisplaySkills DS;
    public Text skillName;
    public Text skillCode;
    public Text skillDetail;
    public Image skillImage;
    public int DisplayingSkillID;
    public Text skillExp;

    public bool enemy;
    public GameObject enemyDisplay;
    public GameObject skillDisplay;

    public List<Text> enemy_texts;
    public List<Image> enemy_images;

    public bool hard = false;
    public void Reset()
    {
        if (enemy)
        {
            title.text = AF.MC.GetString(63);
            enemyDisplay.SetActive(true);
            skillDisplay.SetActive(false);
            
    

            List<bool> tabUsed = new List<bool>();
            for (int i = 0; i < 5; i++)
            {
                tabUsed.Add(false);

            }

            foreach(GameObject g in Buttons)
            {
                g.SetActive(false);
            }

            // For tabs 0–3, enemy ids are i * 4 + s over eight rows, so tab 1 covers 1, 5, ...,
            // 29; tab 4 covers 32–39. A tab is used when any of its entries has a positive value
            // in columns 15 to 21, and once set, its remaining entries are not checked.
            for (int s = 0; s < 5; s++)
            {
                for (int i = 0; i < 8; i++)
                {
                    int advID = 0;
                    if (s == 4)
                    {
                        advID = i + 32;
                    }
                    else
                    {
                        advID = i * 4 + s;
                    }
                
                    if (AF.User.user.Advanture[advID] != null && !tabUsed[s])
                    {
                        for (int a = 15; a <= 21; a++)
                        {
                            if (int.Parse(AF.User.user.Advanture[advID][a]) > 0)
                            {
                                tabUsed[s] = true;
                            }
                        }

                    }
                }
            }

            // Enemy tabs fill Buttons from index 5 in category order, skipping unused ones. If
            // only categories 1 and 3 are used, they land on Buttons[5] and Buttons[6] with
            // SkillCode 1 and 3.
            int b = 0;
            for (int s = 0; s < 5; s++)
            {
                if (tabUsed[s])
                {
                    if (s == 4)
                    {
                        Buttons[b+5].SetActive(true);
                        Buttons[b+5].GetComponentInChildren<Text>().text = AF.MC.GetString(350);
                        Buttons[b + 5].GetComponent<SkillTabButton>().SkillCode = s;

                    }
                    else
                    {
                        Buttons[b + 5].SetActive(true);
                        Buttons[b + 5].GetComponentInChildren<Text>().text = AF.MC.GetString(35 + s);
                        Buttons[b + 5].GetComponent<SkillTabButton>().SkillCode = s;

                    }
                    b++;
                }

            }

            // Always opens Buttons[5], the first enemy tab.
            ChangeTab(5);

        }
        else
        {
            // At tutorial step 8, opening the staff browser shows tutor page 21; ChangeSkill later
            // advances the step to 9.
            if (AF.User.user.tutorial == 8)
            {
                AF.MC.SetTutorUI(21);
            }
     
            title.text = AF.MC.GetString(56);
            enemyDisplay.SetActive(false);
            skillDisplay.SetActive(true);


            List<bool> tabUsed = new List<bool>();
            for (int i = 0; i < 5; i++)
            {
                tabUsed.Add(false);

            }

            foreach (GameObject g in Buttons)
            {
                g.SetActive(false);
            }

            // A category is used when the staff member has any skill at value 999 within
            // [SkillCode[s], SkillCode[s+1]). With s up to 4, AF.SkillCode needs at least six
            // boundaries.
            for (int i = 0; i < AF.User.user.StuffSkill.Length; i++)
            {
                if (AF.User.user.StuffSkill[i] != null)
                {
                    if (int.Parse(AF.User.user.StuffSkill[i][StuffID]) == 999)
                    {
                        for (int s = 0; s < 5; s++)
                        {
                            if (!tabUsed[s] && i >= AF.SkillCode[s] && i<AF.SkillCode[s+1])
                            {
                                tabUsed[s] = true;

                            }
                        }

                    }
                }


                
            }
            // Skills granted by equipment open their category even without the 999 value.
            List<int> SSkill = AF.UI_s.StuffEquipmentSkill(StuffID);
            foreach(int a in SSkill)
            {
                for (int s = 0; s < 5; s++)
                {
                    if (a >= AF.SkillCode[s] && a < AF.SkillCode[s + 1])
                    {
                        tabUsed[s] = true;

                    }
                }
            }

            // Staff tabs fill Buttons from index 0 in category order; category 4 uses string 347
            // and the others string 93 + category.
            int b = 0;
            for (int s = 0; s < 5; s++)
            {
                if (tabUsed[s])
                {
                    Buttons[b].SetActive(true);
                    if(s == 4)
                    {
                        Buttons[b].GetComponentInChildren<Text>().text = AF.MC.GetString(347);

                    }
                    else
                    {
                        Buttons[b].GetComponentInChildren<Text>().text = AF.MC.GetString(93 + s);


                    }
                    Buttons[b].GetComponent<SkillTabButton>().SkillCode = s;
                    b++;
                }

            }
            // With no category at all, a message is shown and the panel closes before any tab
            // opens.
            if (!tabUsed[0] && !tabUsed[1] && !tabUsed[2] && !tabUsed[3] && !tabUsed[4])
            {
                AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(27), AF.MC.GetString(18));
                Close();
                return;
            }

            ChangeTab(0);

        }

        
        
    }
    /// <summary>
    /// TabID is an index into Buttons, not a category. Every button is re-enabled, then the chosen
    /// one is disabled to mark it selected.
    /// </summary>
    public void ChangeTab(int TabID)
    {
        foreach (GameObject g in Buttons)
        {
            g.GetComponent<Button>().interactable = true;
        }

        Buttons[TabID].GetComponent<Button>().interactable = false;
        DS.Display(Buttons[TabID].GetComponent<SkillTabButton>().SkillCode);
    }


    public void DisplaySkillDetail(int skillID)
    {
        if (enemy)
        {
            DisplayingSkillID = skillID;
            // Sprite index: 178 uses sprite 79, ids from 200 subtract 200 and ids from 100
            // subtract 100, so 215 gives 15 and 134 gives 34. Smaller ids map directly.
            if(skillID == 178)
            {
                enemy_images[0].sprite = AF.item.Enemys[79];
            }
            else if (skillID >= 200)
            {
                enemy_images[0].sprite = AF.item.Enemys[skillID - 200];

            }
            else if (skillID >= 100)
            {
                enemy_images[0].sprite = AF.item.Enemys[skillID - 100];

            }
            else
            {
                enemy_images[0].sprite = AF.item.Enemys[skillID];

            }
            enemy_texts[0].text = AF.Sys.Enemy()[skillID][AF.LanguageSetting];

            // Enemy column 14 holds the magic value. 0 shows string 44 in white; otherwise the
            // text is string 4 + magic, coloured MagicColor[magic - 1] scaled down by 255.
            int magic = int.Parse(AF.Sys.Enemy()[skillID][14]);
            if(magic == 0)
            {
                enemy_texts[1].text = AF.MC.GetString(44);
                enemy_texts[1].color = Color.white;

            }
            else
            {
                enemy_texts[1].text = AF.MC.GetString(4 + magic);
                enemy_texts[1].color = AF.MagicColor[magic - 1] / 255;

            }
            enemy_texts[2].text = AF.Sys.Enemy()[skillID][AF.LanguageSetting + 4];
            ShowEnemyMaterial();
        }
        else
        {
            skillName.text = AF.Sys.Skill()[skillID][AF.LanguageSetting];
            // Only the first four ranges set a category label, so a skill in range 4 keeps the
            // previous skillCode text.
            for (int c = 0; c < 5; c++)
            {
                if (skillID >= AF.SkillCode[c] && skillID < AF.SkillCode[c + 1] && c != 4)
                {
                    skillCode.text = AF.MC.GetString(12 + c);

                }

            }
            skillImage.sprite = AF.item.Skills[skillID];
            skillDetail.text = AF.Sys.Skill()[skillID][4 + AF.LanguageSetting];
            DisplayingSkillID = skillID;

            int exp = 0;
            if (AF.User.user.StuffSkill[skillID] != null)
            {
                exp = int.Parse(AF.User.user.StuffSkill[skillID][StuffID]);
            }
            else
            {
                exp = 0;
            }

            // Value 999 shows string 28 in yellow; any other value is shown with label 359 against
            // Skill column 8.
            if (exp == 999)
            {
                skillExp.text = AF.MC.GetString(28);
                skillExp.color = Color.yellow;
            }
            else
            {
                skillExp.text = AF.MC.GetString(359) + " " + exp + " / " + int.Parse(AF.Sys.Skill()[skillID][8]);

                skillExp.color = Color.white;
            }
        }

        
        
    }
    void ShowEnemyMaterial()
    {
        // Each of the three drop slots shows the material from Enemy column 9 + i only when
        // EnemyAvailable column 1 + i is "1". A missing row or a parse or index failure is caught
        // and shows the unknown sprite and string 91.
        for (int i = 0; i < 3; i++)
        {
            try
            {
                if (AF.User.user.EnemyAvailable[DisplayingSkillID][1 + i] == 1.ToString())
                {
                    int a = int.Parse(AF.Sys.Enemy()[DisplayingSkillID][9 + i]);
                    enemy_images[i + 1].sprite = AF.item.GearList[a];
                    enemy_texts[3 + i].text = AF.Sys.Gear()[a][1 + AF.LanguageSetting];
                }
                else
                {
                    enemy_images[i + 1].sprite = AF.item.sprite_unknow;
                    enemy_texts[3 + i].text = AF.MC.GetString(91);
                }
            }
            catch
            {
                enemy_images[i + 1].sprite = AF.item.sprite_unknow;
                enemy_texts[3 + i].text = AF.MC.GetString(91);
            }
        }
    }
    public void ChangeSkill()
    {
        // A skill the staff member already has, according to StaffSkills, is refused with a
        // message.
        if (AF.StaffDB.StaffSkills(StuffID).Contains(DisplayingSkillID) == true)
        {
            AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(50), AF.MC.GetString(18));
            return;
        }

        // The slot's current skill is removed first; if UnEquipSkill returns false, the change
        // stops here.
        if(AF.UI_s.UnEquipSkill(SkillPo, StuffID) == false)
        {
            return;
        }

        // Skill 203 first needs slot 1 emptied. In slot 0, it also removes gear at or past the
        // Shield boundary, or weapons whose Gear column 16 is 2. Any unequip that returns false
        // stops before the skill is written.
        if (DisplayingSkillID == 203)
        {
            if(AF.User.user.Onuse[StuffID * 5 + 1] != null && AF.UI_s.UnEquipGear(StuffID, 1) == false)
            {
                return;
            }

            if(AF.User.user.Onuse[StuffID * 5] != null)
            {
                int id = int.Parse(AF.User.user.Onuse[StuffID * 5][0]);
                if(id >= AF.GearCode[(int)AF.GearType.Shield])
                {
                    if (AF.UI_s.UnEquipGear(StuffID, 0) == false)
                    {
                        return;
                    }
                }
                else if(int.Parse(AF.Sys.Gear()[id][16]) == 2 && AF.UI_s.UnEquipGear(StuffID, 0) == false)
                {
                    return;
                }
               
            }
        }
        // Stores the id as a string, then runs CheckSkills for this staff member and refreshes the
        // detail panel.
        AF.User.user.Stuff[StuffID][13+SkillPo] = DisplayingSkillID.ToString();

        AF.UI_s.CheckSkills(StuffID);
        AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().Reset();
        // Finishing tutorial step 8 moves it to 9, shows page 23, and closes both staff panels.
        if(AF.User.user.tutorial == 8)
        {
            AF.User.user.tutorial = 9;
            AF.MC.SetTutorUI(23);
            AF.UI_s.tutorial(5);
            AF.UI_s.Stuff_detail.SetActive(false);
            AF.UI_s.Stuff_Overview.SetActive(false);
        }

        AF.MC.ResetCraftTables();
        Close();
    }
    public void Close()
    {
        // Enemy mode also hides Book_new. OnDisable repeats this, so disabling the object by any
        // other route does the same.
        if (enemy)
        {
            AF.UI_s.Book_new.SetActive(false);
        }
        gameObject.SetActive(false);
    }
    private void OnDisable()
    {
        if (enemy)
        {
            AF.UI_s.Book_new.SetActive(false);
        }
    }

}
