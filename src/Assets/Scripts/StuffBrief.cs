/*
 * Fills one staff card from its StuffBriefClass and moves that staff into or out of work. Reset
 * copies the sprite, name and four stats. For a working staff, it also shows the gear name and
 * colours the stats that gear uses. workButton asks MC to place or withdraw the staff, mirrors the
 * result into SBC, and refreshes the craft tables and the staff list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StuffBrief : MonoBehaviour
{
	public int StuffID;
    public Image stuffSprite;
    public List<Text> StuffDetail;
	
	public StuffBriefClass SBC;
	public Button B_detail;
	
	public bool working;
	public int itemCode;
	
	public void Reset() {
        StuffID = SBC.StuffID;
        stuffSprite.sprite = AF.item.Character[StuffID];
        StuffDetail[0].text = AF.User.user.Stuff[StuffID][0];
		
		// Language 0 gets the smaller 12-point font for the name.
		if(AF.LanguageSetting == 0) {
			StuffDetail[0].fontSize = 12;
		}
		else {
			StuffDetail[0].fontSize = 14;
		}
		B_detail.GetComponentInChildren<Text>().text = AF.MC.GetString(22);
		
		StuffDetail[1].text = SBC.STR.ToString();
        StuffDetail[2].text = SBC.DEX.ToString();
        StuffDetail[3].text = SBC.INT.ToString();
        StuffDetail[4].text = SBC.VIT.ToString();
		
		StuffDetail[1].color = Color.white;
        StuffDetail[2].color = Color.white;
        StuffDetail[3].color = Color.white;
        StuffDetail[4].color = Color.white;
		
		StuffDetail[5].text = AF.MC.GetString(92);
		StuffDetail[6].text = AF.MC.GetString(189);
		
		if(SBC.Work == true) {
			working = true;
			itemCode = SBC.ItemCode;
			// The gear row is 1101 + itemCode*4 + stored level - 1, e.g. itemCode 2 at level 3
			// gives row 1111; column 1+LanguageSetting holds the name.
			StuffDetail[5].text = AF.Sys.Gear()[1101 + itemCode * 4 + int.Parse(AF.User.user.ShopItem[SBC.ItemID][itemCode]) - 1][1 + AF.LanguageSetting];
			if(AF.LanguageSetting == 0) {
				StuffDetail[5].fontSize = 12;
			}
			else {
				StuffDetail[5].fontSize = 14;
			}
			StuffDetail[6].text = AF.MC.GetString(188);
			// Furnace marks VIT green, advanture marks all four stats yellow, and other codes mark
			// StuffDetail[itemCode] green.
			switch(itemCode) {
				case (int)AF.CraftItemType.furnace:
					StuffDetail[4].color = Color.green;
					break;
				case (int)AF.CraftItemType.advanture:	//ANY
					for(int i = 1; i <= 4; ++i) {
						StuffDetail[i].color = Color.yellow;
					}
					break;
				default:
					StuffDetail[itemCode].color = Color.green;
					break;
			}
		}
    }

    public void ShowStuffDetail() {
        AF.UI_s.Stuff_detail.SetActive(true);
        AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().staffID = StuffID;
        AF.UI_s.Stuff_detail.GetComponent<UI_StuffDetail>().Reset();
    }
	
	public void workButton() {
        if(AF.User.user.tutorial == 7 || AF.User.user.tutorial == 8 || AF.User.user.tutorial == 9) {
			// During tutorial steps 7–9 the button does nothing until the tutor UI reports
			// ManualClose.
			if(AF.UI_s.Tutor_UI.GetComponent<TutorUI>().ManualClose == false) {
				return;
			}
		}
		if(working) {
			if(itemCode == (int)AF.CraftItemType.advanture) {
				//ANY
                foreach(GameObject CheckCraft in GameObject.FindGameObjectsWithTag("hay")) {
                    if(CheckCraft.GetComponent<CraftControl>().crafting && CheckCraft.GetComponent<CraftControl>().StaffID == StuffID) {
						return;
					}
				}
			}
			AF.MC.RedrawStuffFromWork(StuffID);
			SBC.Work = false;
			SBC.ItemCode = -1;
			SBC.ItemID = 0;
			working = false;
		}
		else {
			int CraftGear = -1;
			int GearID = 0;
			AF.MC.PutStaffIntoGame(StuffID, ref CraftGear, ref GearID);
			
			// CraftGear stays -1 when MC places the staff nowhere, and the card then stays idle.
			if(CraftGear != -1) {
				SBC.Work = true;
				SBC.ItemCode = CraftGear;
				SBC.ItemID = GearID;
				working = true;
			}
		}
		AF.MC.ResetCraftTables();
        AF.UI_s.Stuff_Overview.GetComponent<StuffOverview>().DS.ResetExist();
	}
}
