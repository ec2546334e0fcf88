/*
 * Forwards a click to the skill panel's ChangeTab with this button's TabID.
 */
using UnityEngine;

public class SkillTabButton : MonoBehaviour
{
	public int SkillCode;
	public int TabID;
	public void Click() {
		AF.UI_s.Skill_UI.GetComponent<UI_Skill>().ChangeTab(TabID);
	}
}
