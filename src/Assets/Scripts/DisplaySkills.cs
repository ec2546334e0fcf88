/*
 * Builds the skill UI's two-column list of buttons for one category code, either as an enemy list
 * or as a skill list for the UI's current StuffID. In enemy mode it collects enemies found in the
 * user's adventure data for that category and adds one fixed enemy for each code from 0 to 3. It
 * then sorts them by magic, then by ID, and colours names by magic. In skill mode it lists skills
 * in the code's ID range, flagged ones first, then equipment skills. It then sizes the scrollbar
 * and clicks the first button, which fills the detail panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DisplaySkills : MonoBehaviour
{
    public GameObject prefab;

    public List<GameObject> Buttons;
    public GameObject Scrollbar;

    public void Display(int SkillCode)
    {
        foreach (GameObject o in Buttons)
        {
            Destroy(o);
        }
        Buttons = new List<GameObject>();
        int Row = 0;
        int RowLength = 0;
        // Enemy mode is chosen by the skill UI's enemy flag, not by SkillCode.
        if (AF.UI_s.Skill_UI.GetComponent<UI_Skill>().enemy)
        {
            List<EnemyDisplayClass> RawList = new List<EnemyDisplayClass>();
            // Codes 0 to 3 read adventure records i * 4 + SkillCode for i from 0 to 7, so code 2
            // reads 2, 6, ..., 30; any higher code reads records 32 to 39.
            if (SkillCode <= 3)
            {
                for (int i = 0; i < 8; i++)
                {
                    if (AF.User.user.Advanture[i * 4 + SkillCode] != null)
                    {
                        // User record columns 15 to 21 each refer to one enemy slot; a value above
                        // zero lists that enemy.
                        for (int l = 15; l <= 21; l++)
                        {

                            if (int.Parse(AF.User.user.Advanture[i * 4 + SkillCode][l]) > 0)
                            {
                                EnemyDisplayClass x = new EnemyDisplayClass();
                                // Columns 15 to 19 map to Adv() columns 4 to 8, and columns 20 to
                                // 21 map to columns 23 to 24; column 14 of the enemy row gives its
                                // magic.
                                if (l >= 15 && l <= 19)
                                {
                                    x.enmeyID = int.Parse(AF.Sys.Adv()[i * 4 + SkillCode][4 + l - 15]);
                                    x.magic = int.Parse(AF.Sys.Enemy()[x.enmeyID][14]);
                                }
                                else
                                {
                                    x.enmeyID = int.Parse(AF.Sys.Adv()[i * 4 + SkillCode][23 + l - 20]);
                                    x.magic = int.Parse(AF.Sys.Enemy()[x.enmeyID][14]);
                                }
                                // Each enemy ID is kept once, however many records list it.
                                bool listed = false;
                                foreach (EnemyDisplayClass c in RawList)
                                {
                                    if (c.enmeyID == x.enmeyID)
                                    {
                                        listed = true;
                                    }
                                }
                                if (!listed)
                                {
                                    RawList.Add(x);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < 8; i++)
                {
                    if (AF.User.user.Advanture[i + 32] != null)
                    {
                        for (int l = 15; l <= 21; l++)
                        {
                            if (int.Parse(AF.User.user.Advanture[i + 32][l]) > 0)
                            {
                                EnemyDisplayClass x = new EnemyDisplayClass();
                                if (l >= 15 && l <= 19)
                                {
                                    x.enmeyID = int.Parse(AF.Sys.Adv()[i + 32][4 + l - 15]);
                                    x.magic = int.Parse(AF.Sys.Enemy()[x.enmeyID][14]);
                                }
                                else
                                {
                                    x.enmeyID = int.Parse(AF.Sys.Adv()[i + 32][23 + l - 20]);
                                    x.magic = int.Parse(AF.Sys.Enemy()[x.enmeyID][14]);
                                }
                                bool listed = false;
                                foreach (EnemyDisplayClass c in RawList)
                                {
                                    if (c.enmeyID == x.enmeyID)
                                    {
                                        listed = true;
                                    }
                                }
                                if (!listed)
                                {
                                    RawList.Add(x);
                                }
                            }
                        }
                    }
                }
            }
            // Codes 0 to 3 each add one fixed enemy (IDs 0, 1, 100, 101) without the duplicate
            // check; higher codes add none.
            if(SkillCode == 0)
            {
                EnemyDisplayClass x = new EnemyDisplayClass();
                x.enmeyID = 0;
                x.magic = int.Parse(AF.Sys.Enemy()[x.enmeyID][14]);
                RawList.Add(x);
            }
            else if (SkillCode == 1)
            {
                EnemyDisplayClass x = new EnemyDisplayClass();
                x.enmeyID = 1;
                x.magic = int.Parse(AF.Sys.Enemy()[x.enmeyID][14]);
                RawList.Add(x);
            }else if (SkillCode == 2)
            {
                EnemyDisplayClass x = new EnemyDisplayClass();
                x.enmeyID = 100;
                x.magic = int.Parse(AF.Sys.Enemy()[x.enmeyID][14]);
                RawList.Add(x);
            }
            else if (SkillCode == 3)
            {
                EnemyDisplayClass x = new EnemyDisplayClass();
                x.enmeyID = 101;
                x.magic = int.Parse(AF.Sys.Enemy()[x.enmeyID][14]);
                RawList.Add(x);
            }
            // Sorted by magic value, with ties broken by enemy ID, so magic 0 enemies come first.
            RawList = RawList.OrderBy(x => x.magic).ThenBy(x => x.enmeyID).ToList();
            for(int i=0;i<RawList.Count;i++)
            {
                GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                Buttons.Add(go);
                go.transform.SetParent(this.gameObject.transform);
                go.GetComponent<DisplaySkillButton>().SkillName.text = AF.Sys.Enemy()[RawList[i].enmeyID][AF.LanguageSetting];
                // Magic 0 is white; magic m uses MagicColor[m - 1], divided by 255 to bring it to
                // Unity's 0 to 1 colour range.
                if (RawList[i].magic == 0)
                {
                    go.GetComponent<DisplaySkillButton>().SkillName.color = Color.white;
                }
                else
                {
                    go.GetComponent<DisplaySkillButton>().SkillName.color = AF.MagicColor[RawList[i].magic-1]/255f;
                }
                // Sprite index: enemy 178 uses Enemys[79]; IDs from 200 drop 200 and IDs from 100
                // drop 100, so 215 uses 15 and 101 uses 1; lower IDs map directly.
                if (RawList[i].enmeyID == 178)
                {
                    go.GetComponent<DisplaySkillButton>().SkillDisplay.sprite = AF.item.Enemys[79];
                }else if(RawList[i].enmeyID>= 200)
                {
                    go.GetComponent<DisplaySkillButton>().SkillDisplay.sprite = AF.item.Enemys[RawList[i].enmeyID- 200];
                }else if(RawList[i].enmeyID >= 100)
                {
                    go.GetComponent<DisplaySkillButton>().SkillDisplay.sprite = AF.item.Enemys[RawList[i].enmeyID - 100];
                }
                else
                {
                    go.GetComponent<DisplaySkillButton>().SkillDisplay.sprite = AF.item.Enemys[RawList[i].enmeyID];
                }
                // In enemy mode SkillID carries the enemy ID, which is passed to
                // DisplaySkillDetail on click.
                go.GetComponent<DisplaySkillButton>().SkillID = RawList[i].enmeyID;
                RowLength += 1;
                // Two buttons per row; Row counts full rows.
                if (RowLength == 2)
                {
                    RowLength = 0;
                    Row += 1;
                }
            }
        }
        else
        {
            // Skill mode lists IDs from SkillCode[SkillCode] up to, but not including,
            // SkillCode[SkillCode + 1].
            int startID = AF.SkillCode[SkillCode];
            int endID = AF.SkillCode[SkillCode + 1];
            List<int> RawList = new List<int>();
            for (int i = startID; i < endID; i++)
            {
                // A value of 999 in the StuffID column of the skill row puts the skill first, with
                // its name in yellow rich text.
                if (AF.User.user.StuffSkill[i] != null && int.Parse(AF.User.user.StuffSkill[i][AF.UI_s.Skill_UI.GetComponent<UI_Skill>().StuffID]) == 999)
                {
                    RawList.Add(i);
                    GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                    Buttons.Add(go);
                    go.transform.SetParent(this.gameObject.transform);
                    go.GetComponent<DisplaySkillButton>().SkillName.text = "<color=#ffff00ff>" + AF.Sys.Skill()[i][AF.LanguageSetting] + "</color>";
                    go.GetComponent<DisplaySkillButton>().SkillDisplay.sprite = AF.item.Skills[i];
                    go.GetComponent<DisplaySkillButton>().SkillID = i;
                    RowLength += 1;
                    if (RowLength == 2)
                    {
                        RowLength = 0;
                        Row += 1;
                    }
                }
            }
            // Equipment skills in the same range follow in the default colour. Each is skipped
            // when its skill row is null or it is already listed; adding it to RawList also drops
            // duplicates within equipSkills.
            List<int> equipSkills = AF.UI_s.StuffEquipmentSkill(AF.UI_s.Skill_UI.GetComponent<UI_Skill>().StuffID);
            for (int i = 0; i < equipSkills.Count; i++)
            {
                if (equipSkills[i] >= startID && equipSkills[i] < endID)
                {
                    if (AF.User.user.StuffSkill[equipSkills[i]] != null && !RawList.Contains(equipSkills[i]))
                    {
                        GameObject go = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                        Buttons.Add(go);
                        go.transform.SetParent(this.gameObject.transform);
                        go.GetComponent<DisplaySkillButton>().SkillName.text = AF.Sys.Skill()[equipSkills[i]][AF.LanguageSetting];
                        go.GetComponent<DisplaySkillButton>().SkillDisplay.sprite = AF.item.Skills[equipSkills[i]];
                        go.GetComponent<DisplaySkillButton>().SkillID = equipSkills[i];
                        RowLength += 1;
                        if (RowLength == 2)
                        {
                            RowLength = 0;
                            Row += 1;
                        }
                        RawList.Add(equipSkills[i]);
                    }
                }
            }
        }

        // The scrollbar shows with more than six full rows, or six full rows plus a partial one,
        // that is from 13 buttons; 12 buttons give Row 6, RowLength 0 and hide it.
        if (Row > 6)
        {
            Scrollbar.SetActive(true);
        }
        else
        {
            if (Row == 6 && RowLength > 0)
            {
                Scrollbar.SetActive(true);
            }
            else
            {
                Scrollbar.SetActive(false);
            }
        }
        // Clicking the first button fills the detail panel; an empty list triggers no click.
        if (Buttons.Count > 0)
        {
            Buttons[0].GetComponent<DisplaySkillButton>().Click();
        }
    }
}
