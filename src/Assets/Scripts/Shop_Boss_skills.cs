/*
 * Builds the boss-skill shop from BossSkill() rows and the player's owned levels. Purchase spends
 * money, records the new level and calls Reset to redraw. Slots 0–4 are levelled skills with four
 * data rows each. Slot 5 is a one-time unlock kept in bossskills[5], and slot 6 is a one-time
 * unlock kept as a string flag in CraftList[10][12]. All buttons stay disabled while the tutorial
 * counter is below 50.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop_Boss_skills : MonoBehaviour
{
    public List<Text> Skill_name;
    public List<Text> Skill_detail;
    public List<Text> Price;
    public GameObject Scrollbar;

    private void OnEnable() {
        Reset();
    }

    private void Reset() {
		// Display slot i shows skill unlockarray[i], so slot 0 lists skill 4 and slots 1–4 list
		// skills 0–3.
		int[] unlockarray = new int[5] { 4, 0, 1, 2, 3 };
		
		bool MaxLevel = true;
		for(int i = 0; i < 5; ++i) {
			MaxLevel = true;
			int Level = 0;
			// A negative stored level means not owned; otherwise Level is the next level to buy,
			// and stored level 3 gives Level 4, the maximum.
			if(AF.User.user.bossskills[unlockarray[i]] < 0) {
				MaxLevel = false;
			}
			else {
				Level = AF.User.user.bossskills[unlockarray[i]] + 1;
				if(Level == 4) {
					MaxLevel = true;
				}
				else {
					MaxLevel = false;
				}
			}
			
			if(MaxLevel) {
				// When maxed, the skill's last row (index*4+3) is shown, and the price slot gets
				// the ShopItem()[7] text instead of a number.
				Skill_name[i].text = AF.Sys.BossSkill()[unlockarray[i] * 4 + 3][AF.LanguageSetting];
				Skill_detail[i].text = AF.Sys.BossSkill()[unlockarray[i] * 4 + 3][AF.LanguageSetting + 4];
				Price[i].text = AF.Sys.ShopItem()[7][AF.LanguageSetting];
				Price[i].transform.parent.GetComponent<Button>().interactable = false;
			}
			else {
				// The row is skill*4+Level, e.g. skill 4 at stored level 1 gives Level 2 and row
				// 18; column LanguageSetting is the name, LanguageSetting+4 the detail and 8 the
				// price.
				Skill_name[i].text = AF.Sys.BossSkill()[unlockarray[i] * 4 + Level][AF.LanguageSetting];
				Skill_detail[i].text = AF.Sys.BossSkill()[unlockarray[i] * 4 + Level][AF.LanguageSetting + 4];
				Price[i].text = AF.Sys.BossSkill()[unlockarray[i] * 4 + Level][8];
				Price[i].transform.parent.GetComponent<Button>().interactable = true;
			}
			if(AF.User.user.tutorial < 50) {
				Price[i].transform.parent.GetComponent<Button>().interactable = false;
			}
		}
		
		MaxLevel = true;
		if(AF.User.user.bossskills[5] < 0) {
			MaxLevel = false;
		}
		else {
			MaxLevel = true;
		}
		if(MaxLevel) {
			Skill_name[5].text = AF.Sys.BossSkill()[20][AF.LanguageSetting];
			Skill_detail[5].text = AF.Sys.BossSkill()[20][AF.LanguageSetting + 4];
			Price[5].text = AF.Sys.ShopItem()[7][AF.LanguageSetting];
			Price[5].transform.parent.GetComponent<Button>().interactable = false;
		}
		else {
			Skill_name[5].text = AF.Sys.BossSkill()[20][AF.LanguageSetting];
			Skill_detail[5].text = AF.Sys.BossSkill()[20][AF.LanguageSetting + 4];
			Price[5].text = AF.Sys.BossSkill()[20][8];
			Price[5].transform.parent.GetComponent<Button>().interactable = true;
		}
		if(AF.User.user.tutorial < 50) {
			Price[5].transform.parent.GetComponent<Button>().interactable = false;
		}
		
		MaxLevel = true;
		// Slot 6 counts as bought when this entry is any string other than "0".
		if(AF.User.user.CraftList[10][12] == 0.ToString()) {
			MaxLevel = false;
		}
		else {
			MaxLevel = true;
		}
		if(MaxLevel) {
			Skill_name[6].text = AF.Sys.BossSkill()[21][AF.LanguageSetting];
			Skill_detail[6].text = AF.Sys.BossSkill()[21][AF.LanguageSetting + 4];
			Price[6].text = AF.Sys.ShopItem()[7][AF.LanguageSetting];
			Price[6].transform.parent.GetComponent<Button>().interactable = false;
		}
		else {
			Skill_name[6].text = AF.Sys.BossSkill()[21][AF.LanguageSetting];
			Skill_detail[6].text = AF.Sys.BossSkill()[21][AF.LanguageSetting + 4];
			Price[6].text = AF.Sys.BossSkill()[21][8];
			Price[6].transform.parent.GetComponent<Button>().interactable = true;
		}
		if(AF.User.user.tutorial < 50) {
			Price[6].transform.parent.GetComponent<Button>().interactable = false;
		}
		Scrollbar.GetComponent<Scrollbar>().value = 1;
    }

    public void Purchase(int itemID) {
        if(itemID == 5) {
			if(AF.User.user.bossskills[itemID] >= 0) {
				return;
			}
			// Slot 5 takes its price from row 15+5, the row 20 that Reset shows; slot 6 likewise
			// uses row 21.
			int Price = int.Parse(AF.Sys.BossSkill()[15 + itemID][8]);
			if(AF.MC.getmoney() < Price) {
				return;
			}
			AF.MC.setmoney(AF.MC.getmoney() - Price);
			AF.User.user.bossskills[itemID] = 0;
			Reset();
		}
		else if(itemID == 6) {
			if(AF.User.user.CraftList[10][12] != 0.ToString()) {
				return;
			}
			
			int Price = int.Parse(AF.Sys.BossSkill()[15 + itemID][8]);
			if(AF.MC.getmoney() < Price) {
				return;
			}
			AF.MC.setmoney(AF.MC.getmoney() - Price);
			AF.User.user.CraftList[10][12] = 1.ToString();
			Reset();
		}
		else {
			int Level = 0;
			if(AF.User.user.bossskills[itemID] < 0) {
				Level = 0;
			}
			else {
				Level = AF.User.user.bossskills[itemID] + 1;
			}
			// The price uses the same row formula as Reset; stored level -1 buys level 0, and each
			// later buy steps up by one.
			int Price = int.Parse(AF.Sys.BossSkill()[itemID * 4 + Level][8]);
			if(AF.MC.getmoney() < Price) {
				return;
			}
			AF.MC.setmoney(AF.MC.getmoney() - Price);
			AF.User.user.bossskills[itemID] = Level;
			if(itemID == 4) {
				// Skill 4 also sets craftnumber to twice its new level plus one, e.g. level 0
				// gives 2 and level 3 gives 8.
				AF.User.user.craftnumber = (Level + 1) * 2;
			}
			Reset();
		}
    }
}
