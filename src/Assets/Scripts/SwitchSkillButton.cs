/*
 * Skill slot button on the staff detail panel. Click opens UI_Skill in staff mode for this slot,
 * and TakeOffSkill removes the slot's skill and redraws the panel. ShowSkillInfo shows the
 * equipped skill's name, description and progress in a popup; each method reads the staff ID from
 * UI_StuffDetail.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SwitchSkillButton : MonoBehaviour
{
    /// <summary>
    /// Offset of this slot from Stuff column 13, so slot 0 reads column 13.
    /// </summary>
    public int SkillPosition;
    public void Click()
    {
        AF.UI_s.Skill_UI.SetActive(true);
        AF.UI_s.Skill_UI.GetComponent<UI_Skill>().enemy = false;
        AF.UI_s.Skill_UI.GetComponent<UI_Skill>().StuffID = AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().staffID;
        AF.UI_s.Skill_UI.GetComponent<UI_Skill>().SkillPo = SkillPosition;
        // The fields are set first because Reset builds its tabs from enemy and StuffID.
        AF.UI_s.Skill_UI.GetComponent<UI_Skill>().Reset();
    }

    public void TakeOffSkill()
    {
        int id = AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().staffID;
        AF.UI_s.UnEquipSkill(SkillPosition, id);
        AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().Reset();
    }

    public void ShowSkillInfo()
    {
        int id = AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().staffID;
        // "999" marks an empty slot, so no popup is shown.
        if (AF.User.user.Stuff[id][13+SkillPosition] == 999.ToString())
        {
            return;
        }
        int skillid = int.Parse(AF.User.user.Stuff[id][13 + SkillPosition]);
        int exp = 0;
        string effect = null;

        if(AF.User.user.StuffSkill[skillid]!= null)
        {
            exp = int.Parse(AF.User.user.StuffSkill[skillid][id]);
        }
        else
        {
            exp = 0;
        }

        // Progress 999 replaces the count with string 28, coloured yellow through a rich-text tag;
        // any other value is shown against Skill column 8.
        if (exp == 999)
        {
            effect = "<color=#ffff00ff>" + AF.MC.GetString(28) + "</color>";
        }
        else
        {
            effect = "EXP " + exp + " / " + int.Parse(AF.Sys.Skill()[skillid][8]);

            
        }

        AF.MC.ShowOverallUI(AF.Sys.Skill()[skillid][AF.LanguageSetting], AF.Sys.Skill()[skillid][AF.LanguageSetting + 4] + "\n" + effect, AF.MC.GetString(18));
    }
}
