/*
 * Draws and sells two kinds of shop goods held in the player's ShopItem table, up to four string
 * rows of 13 entries where "0" means not owned. Items 0–4 can be bought once per row, and the
 * price rises by one base price for each copy already owned. Items 5–8 each belong to row i-5,
 * whose column 5 holds a level counter that is bought and then upgraded up to a cap. Purchase
 * spends money, writes the table, asks ShopItemGenerator to create the object, advances some
 * tutorial steps and calls Reset to redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop_item_purchase : MonoBehaviour
{
    public List<Text> Descriptions;
	public List<Text> Prices;
	public List<Button> Buttons;
	public List<Image> Displays;
	
	public GameObject Scrollbar;

    private void OnEnable() {
        Reset();
    }

    private void Reset() {
        for(int i = 0; i < 9; ++i) {
			bool MaxLevel = true;
			
			// Slots 0–4 count how many of the four rows already own item i; all four owned means
			// maxed.
			if(i < 5) {
				Buttons[i].interactable = true;
				int count = 0;
				for(int j = 0; j < 4; ++j) {
                    if(AF.User.user.ShopItem[j] == null) {
						MaxLevel = false;
					}
					else if(AF.User.user.ShopItem[j][i] == 0.ToString()) {
						MaxLevel = false;
					}
					else {
						count++;
					}
				}
				if(MaxLevel) {
					Descriptions[i].text = "<size=20>" + AF.Sys.ShopItem()[7][AF.LanguageSetting] + "</size>\n" + AF.Sys.ShopItem()[7][AF.LanguageSetting + 4];
					Prices[i].text = AF.Sys.ShopItem()[7][AF.LanguageSetting];
					Prices[i].transform.parent.GetComponent<Button>().interactable = false;
					Buttons[i].interactable = false;
				}
				else {
					Descriptions[i].text = "<size=20>" + AF.Sys.ShopItem()[i][AF.LanguageSetting] + "</size>\n" + AF.Sys.ShopItem()[i][AF.LanguageSetting + 4];
					// The price is base times (owned + 1), e.g. base 100 with two rows owning the
					// item shows 300.
					Prices[i].text = (int.Parse(AF.Sys.ShopItem()[i][8]) * (count + 1)).ToString();
				}
			}
			else {
				// level -1 means nothing bought; otherwise it is the stored counter minus one, so
				// stored "5" is level 4, the cap.
				int level = -1;
				Buttons[i].interactable = true;
				if(AF.User.user.ShopItem[i - 5] == null) {
					MaxLevel = false;
				}
				else if(AF.User.user.ShopItem[i - 5][5] == 0.ToString()) {
					MaxLevel = false;
				}
				else {
					level = int.Parse(AF.User.user.ShopItem[i - 5][5]) - 1;
					if(level >= 4) {
						MaxLevel = true;
					}
					else {
						MaxLevel = false;
					}
				}
				if(MaxLevel) {
					Displays[i - 5].sprite = AF.item.GearList[1125];
					Descriptions[i].text = "<size=20>" + AF.Sys.ShopItem()[7][AF.LanguageSetting] + "</size>\n" + AF.Sys.ShopItem()[7][AF.LanguageSetting + 4];
					Prices[i].text = AF.Sys.ShopItem()[7][AF.LanguageSetting];
					Prices[i].transform.parent.GetComponent<Button>().interactable = false;
					Buttons[i].interactable = false;
				}
				else if(level == -1) {
					// Sprites run from GearList[1121] when unbought up to 1125 when maxed, one per
					// level.
					Displays[i - 5].sprite = AF.item.GearList[1121];
					Descriptions[i].text = "<size=20>" + AF.Sys.ShopItem()[5][AF.LanguageSetting] + "</size>\n" + AF.Sys.ShopItem()[5][AF.LanguageSetting + 4];
					Prices[i].text = AF.Sys.ShopItem()[5][8];
					Prices[i].transform.parent.GetComponent<Button>().interactable = true;
				}
				else {
					Displays[i - 5].sprite = AF.item.GearList[1121 + level + 1];
					Descriptions[i].text = "<size=20>" + AF.Sys.ShopItem()[6][AF.LanguageSetting] + "</size>\n" + AF.Sys.ShopItem()[6][AF.LanguageSetting + 4];
					// The upgrade price is the ShopItem()[6] base times level + 1, e.g. stored "2"
					// gives level 1 and twice the base.
					Prices[i].text = (int.Parse(AF.Sys.ShopItem()[6][8]) * (level + 1)).ToString();
					Prices[i].transform.parent.GetComponent<Button>().interactable = true;
				}
			}
		}
		
		// Tutorial steps 0, 1 and 5 lock every button except items 2, 5 and 4 respectively, and
		// lock that one too once row 0 owns it.
		if(AF.User.user.tutorial == 0) {
			foreach(Button btn in Buttons) {
				btn.interactable = false;
			}
			Buttons[2].interactable = true;
			if(AF.User.user.ShopItem[0] != null) {
				if(AF.User.user.ShopItem[0][2] != 0.ToString()) {
					Buttons[2].interactable = false;
				}
			}
		}
		else if(AF.User.user.tutorial == 1) {
			foreach(Button btn in Buttons) {
				btn.interactable = false;
			}
			Buttons[5].interactable = true;
			if(AF.User.user.ShopItem[0][5] != 0.ToString()) {
				Buttons[5].interactable = false;
			}
		}
		else if(AF.User.user.tutorial == 5) {
			foreach(Button btn in Buttons) {
				btn.interactable = false;
			}
			Buttons[4].interactable = true;
			if(AF.User.user.ShopItem[0][4] != 0.ToString()) {
				Buttons[4].interactable = false;
			}
		}
		
		Scrollbar.GetComponent<Scrollbar>().value = 1;
    }

	public void Purchase(int itemID) {
		if(itemID < 5) {
			int count = 0;
			// count advances only while row count exists and already owns the item, so it ends at
			// the first row without it; 4 means every row has it.
			for(int i = 0; i < 4; ++i) {
				if(AF.User.user.ShopItem[count] != null) {
					if(AF.User.user.ShopItem[count][itemID] != 0.ToString()) {
						count++;
					}
				}
			}
			if(count >= 4) {
				return;
			}
			int Price = int.Parse(AF.Sys.ShopItem()[itemID][8]) * (count + 1);
			if(AF.MC.getmoney() < Price) {
				return;
			}
			AF.MC.setmoney(AF.MC.getmoney() - Price);
			// A missing row is created as 13 "0" entries before the item flag is set.
			if(AF.User.user.ShopItem[count] == null) {
				List<string> placeholder = new List<string>();
				for(int k = 0; k < 13; ++k) {
					placeholder.Add(0.ToString());
				}
				AF.User.user.ShopItem[count] = placeholder;
			}
			AF.User.user.ShopItem[count][itemID] = 1.ToString();
			AF.UI_s.ShopItemGenerator.GetComponent<ShopItemGenerator>().CreateItem(itemID, count, false);
		}
		else {
			if(AF.User.user.ShopItem[itemID - 5] != null) {
				if(AF.User.user.ShopItem[itemID - 5][5] != 0.ToString()) {
					int Level = int.Parse(AF.User.user.ShopItem[itemID - 5][5]) - 1;
					if(Level >= 4) {
						return;
					}
					int Price = int.Parse(AF.Sys.ShopItem()[6][8]) * (Level + 1);
					if(AF.MC.getmoney() < Price) {
						return;
					}
					AF.MC.setmoney(AF.MC.getmoney() - Price);
					// The counter goes from Level+1 to Level+2, e.g. stored "2" becomes "3", and
					// each purchase of these items adds 10 storage.
					AF.User.user.ShopItem[itemID - 5][5] = (Level + 2).ToString();
                    AF.User.user.storage += 10;
					AF.UI_s.ShopItemGenerator.GetComponent<ShopItemGenerator>().CreateItem(5, itemID - 5, false);
				}
				else {
					int Price = int.Parse(AF.Sys.ShopItem()[5][8]);
					if(AF.MC.getmoney() < Price) {
						return;
					}
					AF.MC.setmoney(AF.MC.getmoney() - Price);
					if(AF.User.user.ShopItem[itemID - 5] == null) {
						List<string> placeholder = new List<string>();
						for(int k = 0; k < 13; ++k) {
							placeholder.Add(0.ToString());
						}
						AF.User.user.ShopItem[itemID - 5] = placeholder;
					}
					AF.User.user.ShopItem[itemID - 5][5] = 1.ToString();
                    AF.User.user.storage += 10;
					AF.UI_s.ShopItemGenerator.GetComponent<ShopItemGenerator>().CreateItem(5, itemID - 5, false);
				}
			}
			else {
				int Price = int.Parse(AF.Sys.ShopItem()[5][8]);
				if(AF.MC.getmoney() < Price) {
					return;
				}
				AF.MC.setmoney(AF.MC.getmoney() - Price);
				if(AF.User.user.ShopItem[itemID - 5] == null) {
					List<string> placeholder = new List<string>();
					for(int k = 0; k < 13; ++k) {
						placeholder.Add(0.ToString());
					}
					AF.User.user.ShopItem[itemID - 5] = placeholder;
				}
				AF.User.user.ShopItem[itemID - 5][5] = 1.ToString();
                AF.User.user.storage += 10;
				AF.UI_s.ShopItemGenerator.GetComponent<ShopItemGenerator>().CreateItem(5, itemID - 5, false);
			}
			// Reached only by completed purchases of items 5–8, since failed checks return
			// earlier.
			AF.UI_s.NewSpaceMadeInStorage();
		}
		
		// Any completed purchase advances tutorial step 0 to 1, 1 to 2 and 5 to 6; steps 1 and 5
		// also close the upgrade window.
		if(AF.User.user.tutorial == 0) {
			AF.User.user.tutorial = 1;
			AF.UI_s.tutorial(0);
			AF.MC.SetTutorUI(2);
			Reset();
		}
		else if(AF.User.user.tutorial == 1) {
			AF.User.user.tutorial = 2;
			AF.UI_s.tutorial(1);
			AF.MC.SetTutorUI(3);
			
			AF.UI_s.ShopUpgradeUI.SetActive(false);
		}
		else if(AF.User.user.tutorial == 5) {
			AF.User.user.tutorial = 6;
			AF.UI_s.tutorial(4);
			AF.MC.SetTutorUI(13);
			
			AF.UI_s.ShopUpgradeUI.SetActive(false);
		}
		AF.MC.ResetCraftTables();
		Reset();
	}
}
