/*
 * Shows one mission entry in a Unity UI list. The entry is either one of two timed random missions
 * (IDs -1 and -2), whose state lives in PlayerPrefs, or a table mission read from
 * AF.Sys.Mission(). Reset fills the name, detail, NPC sprite, progress count and reward text, and
 * enables or disables the deliver button. Update counts down the random missions' 5- and 30-minute
 * windows and calls Reset again when one runs out. Deliver and ShowDetail depend on the MissionID,
 * thisMC and MD that Reset stores, so Reset has to run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mission : MonoBehaviour {
	public Text MissionName;
	public Text MissionDetail;
	public Text Reward;
	public Image Character;
	public Button deliver;
	/// <summary>
	/// Owning display, stored by Reset; Deliver uses it to refresh the list or close it.
	/// </summary>
	MissionDisplay MD;
	/// <summary>
	/// Set only in Reset; -1 and -2 select the random missions, and any other value is a row index
	/// into the mission table.
	/// </summary>
	int MissionID;
	public Text Value;
	public Text Time;
	/// <summary>
	/// Kept so Update and Deliver can call Reset again with the same data object.
	/// </summary>
	MissionClass thisMC;

	/// <summary>
	/// Every frame for a random mission, remaining time = stored start time + window − now.
	/// Example: start 10:00:00, now 10:03:20 gives 1:40 left on the 5-minute window. Minutes and
	/// seconds are joined without padding, so 1 min 5 s shows as 1:5.
	/// </summary>
	void Update () {
		if(MissionID == - 1){
			TimeSpan elapsed;
			elapsed = (Convert.ToDateTime(PlayerPrefs.GetString("RMTime"))).AddMinutes(5) - DateTime.Now;
			// Once the window has passed, the mission is regenerated and the entry redrawn; this
			// frame's label still uses the old, negative time.
			if(elapsed.TotalSeconds < 0){
				AF.MC.ResetRandomMission();
				Reset(thisMC, MD);
			}
			// String 307 is used when the mission is finished, string 305 while it is still open.
			if(PlayerPrefs.GetInt("RMFinished") == 1){
				//完成, 顯示重置時間
				Time.text = AF.MC.GetString(307) + elapsed.Minutes.ToString() + ":" + elapsed.Seconds.ToString();
			}else{
				Time.text = AF.MC.GetString(305) + elapsed.Minutes.ToString() + ":" + elapsed.Seconds.ToString();
			}
		}
		if(MissionID == - 2){
			TimeSpan elapsed;
			// Second random mission: same flow with its own "2" keys and a 30-minute window.
			elapsed = (Convert.ToDateTime(PlayerPrefs.GetString("RMTime2"))).AddMinutes(30) - DateTime.Now;
			if(elapsed.TotalSeconds < 0){
				AF.MC.ResetRandomMission2();
				Reset(thisMC, MD);
			}
			if(PlayerPrefs.GetInt("RMFinished2") == 1){
				//完成, 顯示重置時間
				Time.text = AF.MC.GetString(307) + elapsed.Minutes.ToString() + ":" + elapsed.Seconds.ToString();
			}else{
				Time.text = AF.MC.GetString(305) + elapsed.Minutes.ToString() + ":" + elapsed.Seconds.ToString();
			}
		}
	}
	/// <summary>
	/// Builds the entry in fixed stages: NPC sprite, progress value, name and detail, button state,
	/// then reward text. For random missions it also writes Available, displayNumber and both
	/// counts back into MC.
	/// </summary>
	public void Reset(MissionClass MC, MissionDisplay md){
		thisMC = MC;
		MD = md;
		List<string> data = new List<string>();
		// A finished random mission gets completion text and a disabled button, and returns early.
		// MissionID is set before the return so Update keeps counting down to the next reset.
		if(MC.MissionID == -1){ //隨機任務1
			if(PlayerPrefs.GetInt("RMFinished") == 1){
				//完成
				MissionID = MC.MissionID;
				MissionName.text = AF.MC.GetString(298);    //Mission
				MissionDetail.text = AF.MC.GetString(308);  //完成
				Value.text = null;
				Character.sprite = AF.item.Character[PlayerPrefs.GetInt("RMNPC")];//get NPC
				Reward.text = null;
				deliver.interactable = false;
				return;
			}else{
				//沒拿到過
				if(!PlayerPrefs.HasKey("RMNPC")){
					//if don't have this key, reset it
					AF.MC.ResetRandomMission();
				}
			}
		}else if(MC.MissionID == -2){ //隨機任務2
			// Same completion handling for the second random mission; a missing RMNPC2 key
			// triggers a fresh ResetRandomMission2.
			if(PlayerPrefs.GetInt("RMFinished2") == 1){
				MissionID = MC.MissionID;
				MissionName.text = AF.MC.GetString(298);    //Mission
				MissionDetail.text = AF.MC.GetString(308);  //完成
				Value.text = null;
				Character.sprite = AF.item.Character[PlayerPrefs.GetInt("RMNPC2")];//get NPC
				Reward.text = null;
				deliver.interactable = false;
				return;
			}else{
				//沒拿到過
				if(!PlayerPrefs.HasKey("RMNPC2")){
					AF.MC.ResetRandomMission2();
				}
			}
		}else{
			//掛累積
			data = AF.Sys.ReadLineNew(MC.MissionID, AF.Sys.Mission());
		}
		// Assigned only after the random mission's PlayerPrefs keys are known to exist.
		MissionID = MC.MissionID;
		//NPCS is AF.item.Character's ID;
		int NPCS;
		if(MissionID == -1){
			NPCS = PlayerPrefs.GetInt("RMNPC");
			Time.gameObject.SetActive(true);
		}else if(MissionID == -2){
			NPCS = PlayerPrefs.GetInt("RMNPC2");
			Time.gameObject.SetActive(true);
		}else{
			// Column 1 of a table mission row is the NPC index; the staff name lookup further down
			// reuses it.
			NPCS = int.Parse(data[1]);  //先找到準備給那個NPC
			Time.gameObject.SetActive(false);
		}
		// NPC index 0 is swapped by boss: BossID 1 keeps sprite 0, any other BossID shows sprite
		// 1.
		if(NPCS == 0){
			if(AF.User.user.BossID == 1){
				NPCS = 0;
			}else{
				NPCS = 1;
			}
		}
		Character.sprite = AF.item.Character[NPCS];

		// Negative IDs are cleared here, but the random-mission branches below overwrite Value
		// with their own count.
		if(MissionID < 0){
			Value.text = null;
		}else{
			if(MC.displayNumber){
				Value.text = MC.ExistNumber + "/" + MC.RequiredNumber;
			}else{
				Value.text = null;
			}
		}

		if(MissionID == -1){    //第一種隨機任務
			MissionName.text = AF.MC.GetString(298);    //Mission
			string detail = AF.MC.GetString(299) + AF.MC.GetString(306);      //委託內容
			string[] split;
			// Requirement tokens are '@'-separated. Token 0 is the item ID after its first
			// character. Tokens from index 2 are filters: A = minimum attribute, M = exact
			// material type, I = minimum item level. Example: token "A5" gives Element 5.
			split = PlayerPrefs.GetString("RMRequirement").Split('@');
			int ItemID = int.Parse(split[0].Remove(0,1));
			
			// Starts at 2, so the item token and the token at index 1 are never read as filters.
			for(int i = 2; i < split.Length; i++){
				char[] array = split[i].ToCharArray();
				if(array[0] == 'A'){    //屬性
					int Element = int.Parse(split[i].Remove(0,1));
					// IDs below AF.GearCode[7] use the equipment wording (300/303), others the
					// material wording (301/304). Language setting 3 appends suffix 357.
					if(ItemID < AF.GearCode[7]){    //裝備
						detail += AF.MC.GetString(300);
						detail += Element.ToString();
						if(AF.LanguageSetting == 3){    //韓文
							detail += AF.MC.GetString(357);
						}
					}else{  //material
						detail += AF.MC.GetString(301);
						detail += Element.ToString();
						if(AF.LanguageSetting == 3){    //韓文
							detail += AF.MC.GetString(357);
						}
					}
				}else if(array[0] == 'M'){  //MaterialType
					int Material = int.Parse(split[i].Remove(0,1));
					// Material type names sit in the string table at offset 4 + material number.
					detail += AF.MC.GetString(4+Material);
					detail += AF.MC.GetString(302);
				}else if(array[0] == 'I'){  //品質
					int ItemLv = int.Parse(split[i].Remove(0,1));
					if(ItemID < AF.GearCode[7]){    //裝備
						detail += AF.MC.GetString(303);
						detail += ItemLv.ToString();
						if(AF.LanguageSetting == 3){    //韓文
							detail += AF.MC.GetString(357);
						}
					}else{  //material
						detail += AF.MC.GetString(304);
						detail += ItemLv.ToString();
						if(AF.LanguageSetting == 3){    //韓文
							detail += AF.MC.GetString(357);
						}
					}
				}
			}
			if(AF.LanguageSetting == 0){    //中文加空格
				detail += " ";
			}
			// Item name comes from Gear row column 1 + language setting, wrapped in a red
			// rich-text tag.
			detail += "<color=#ff0000ff>" + AF.Sys.Gear()[ItemID][1+AF.LanguageSetting] + "</color>";  //item name
			MissionDetail.text = detail;

			int ExistNumber = 0;
			// Counts storage entries with this item ID. With only two tokens any match counts.
			// Otherwise every filter must pass: column 5 equals the material, column 4 ≥
			// attribute, column 7 ≥ level. Example: filters A5@I2 accept an entry with attribute 6
			// and level 2, and reject one with attribute 4.
			for(int j = 0; j < AF.User.user.Storage.Count; j++){
				if(int.Parse(AF.User.user.Storage[j][0]) == ItemID){
					if(split.Length == 2){
						ExistNumber++;
					}else{
						bool thisOne = true;
						for(int k = 2; k < split.Length; k++){
							char[] array = split[k].ToCharArray();
							if(array[0] == 'M'){    //Material
								int Material = int.Parse(split[k].Remove(0,1));
								if(int.Parse(AF.User.user.Storage[j][5]) != Material){
									thisOne = false;
								}
							}else if(array[0] == 'A'){  //Attribute
								int Element = int.Parse(split[k].Remove(0,1));
								if(int.Parse(AF.User.user.Storage[j][4]) < Element){
									thisOne = false;
								}
							}else if(array[0] == 'I'){  //Item level
								int ItemLevel = int.Parse(split[k].Remove(0,1));
								if(int.Parse(AF.User.user.Storage[j][7]) < ItemLevel){
									thisOne = false;
								}
							}
						}
						if(thisOne){
							ExistNumber ++;
						}
					}
				}
			}
			// The first random mission always needs exactly one matching item.
			if(ExistNumber < 1){
				MC.Available = false;
			}else{
				MC.Available = true;
			}
			MC.displayNumber = true;
			MC.ExistNumber = ExistNumber.ToString();
			MC.RequiredNumber = 1.ToString();
			Value.text = MC.ExistNumber + "/" + MC.RequiredNumber;

		}else if(MissionID == -2){
			MissionName.text = AF.MC.GetString(298);    //Mission
			string[] split;
			split = PlayerPrefs.GetString("RMRequirement2").Split('@');
			// Token 1 holds the required count (text after its first character); it opens the
			// detail, followed by string 88.
			string detail = AF.MC.GetString(299) + int.Parse(split[1].Remove(0,1)).ToString() + AF.MC.GetString(88); //委託內容 個
			int ItemID = int.Parse(split[0].Remove(0,1));

			for(int i = 2; i < split.Length; i++){
				char[] array = split[i].ToCharArray();
				if(array[0] == 'A'){    //屬性
					int Element = int.Parse(split[i].Remove(0,1));
					if(ItemID < AF.GearCode[7]){    //裝備
						detail += AF.MC.GetString(300);
						detail += Element.ToString();
						if(AF.LanguageSetting == 3){    //韓文
							detail += AF.MC.GetString(357);
						}else if(AF.LanguageSetting == 1 || AF.LanguageSetting == 2){   //中英文
							detail += AF.MC.GetString(358);
						}
					}else{  //material
						detail += AF.MC.GetString(301);
						detail += Element.ToString();
						if(AF.LanguageSetting == 3){    //韓文
							detail += AF.MC.GetString(357);
						}else if(AF.LanguageSetting == 1 || AF.LanguageSetting == 2){   //中英文
							detail += AF.MC.GetString(358);
						}
					}
				}else if(array[0] == 'M'){  //MaterialType
					int Material = int.Parse(split[i].Remove(0,1));
					detail += AF.MC.GetString(4+Material);
					detail += AF.MC.GetString(302);
					if(AF.LanguageSetting == 1 || AF.LanguageSetting == 2){ //中英文
						detail += AF.MC.GetString(358);
					}
				}else if(array[0] == 'I'){  //品質
					int ItemLv = int.Parse(split[i].Remove(0,1));
					if(ItemID < AF.GearCode[7]){    //裝備
						detail += AF.MC.GetString(303);
						detail += ItemLv.ToString();
						if(AF.LanguageSetting == 3){    //韓文
							detail += AF.MC.GetString(357);
						}else if(AF.LanguageSetting == 1 || AF.LanguageSetting == 2){   //中英文
							detail += AF.MC.GetString(358);
						}
					}else{  //material
						detail += AF.MC.GetString(304);
						detail += ItemLv.ToString();
						if(AF.LanguageSetting == 3){    //韓文
							detail += AF.MC.GetString(357);
						}else if(AF.LanguageSetting == 1 || AF.LanguageSetting == 2){   //中英文
							detail += AF.MC.GetString(358);
						}
					}
				}
			}
			if(AF.LanguageSetting == 0){    //中文加空格
				detail += " ";
			}
			detail += "<color=#ff0000ff>" + AF.Sys.Gear()[ItemID][1+AF.LanguageSetting] + "</color>";  //item name
			MissionDetail.text = detail;
			
			int ExistNumber = 0;
			for(int j = 0; j < AF.User.user.Storage.Count; j++){
				if(int.Parse(AF.User.user.Storage[j][0]) == ItemID){
					if(split.Length == 2){
						ExistNumber++;
					}else{
						bool thisOne = true;
						for(int k = 2; k < split.Length; k++){
							char[] array = split[k].ToCharArray();
							if(array[0] == 'M'){    //Material
								int Material = int.Parse(split[k].Remove(0,1));
								if(int.Parse(AF.User.user.Storage[j][5]) != Material){
									thisOne = false;
								}
							}else if(array[0] == 'A'){  //Attribute
								int Element = int.Parse(split[k].Remove(0,1));
								if(int.Parse(AF.User.user.Storage[j][4]) < Element){
									thisOne = false;
								}
							}else if(array[0] == 'I'){  //Item level
								int ItemLevel = int.Parse(split[k].Remove(0,1));
								if(int.Parse(AF.User.user.Storage[j][7]) < ItemLevel){
									thisOne = false;
								}
							}
						}
						if(thisOne){
							ExistNumber ++;
						}
					}
				}
			}
            // Available once owned ≥ required. Example: 2 matching items against a count of 3
            // shows "2/3" and keeps the button disabled.
            if(ExistNumber < int.Parse(split[1].Remove(0,1))){
				MC.Available = false;
			}else{
				MC.Available = true;
			}
			MC.displayNumber = true;
			MC.ExistNumber = ExistNumber.ToString();
			MC.RequiredNumber = int.Parse(split[1].Remove(0,1)).ToString();
			Value.text = MC.ExistNumber + "/" + MC.RequiredNumber;
		}else{//掛累積
			// Table mission title is the staff name for the row's NPC, ":", then column 2 +
			// language. The detail is column 6 + language.
			MissionName.text = AF.Sys.Staff()[int.Parse(data[1])][AF.LanguageSetting] + ":" + data[2+AF.LanguageSetting];
			MissionDetail.text = data[6+AF.LanguageSetting];
		}



		// For table missions Available is whatever the caller put in MC; Reset only computes it
		// for random missions.
		if(MC.Available == true){
			deliver.interactable = true;
		}else{
			deliver.interactable = false;
		}

		//Reward
		string rewword;
		if(MissionID == -1){    //Random 1
			rewword = PlayerPrefs.GetString("RMPrice");
		}else if(MissionID == -2){  //Random 2
			rewword = PlayerPrefs.GetString("RMPrice2");
		}else{  //mission etc
			// Column 14 of the mission row holds the reward string.
			rewword = data[14];
		}
		string[] RewordSplit;
		string ShowText = null;
		RewordSplit = rewword.Split('@');
		bool GiveStaff = false;
		bool GiveRes = false;
		bool GiveAtt = false;

		for(int i = 0; i < RewordSplit.Length; i++){
			char[] array = RewordSplit[i].ToCharArray();
			if(array[0] == 'C'){ //CASH
				// ShowText stays null until the first entry, so commas only go between entries.
				if(ShowText != null){
					ShowText += ",";
				}
				int Cash = int.Parse(RewordSplit[i].Remove(0,1));
				ShowText += Cash.ToString() + AF.MC.GetString(370);
			}else if(array[0] == 'G'){   //GEAR
				if(ShowText != null){
					ShowText += ",";
				}
				string[] GearSplit = RewordSplit[i].Split('^');
				int gear = int.Parse(GearSplit[0].Remove(0,1));
				int num = int.Parse(GearSplit[1]);
				ShowText += AF.Sys.Gear()[gear][1+AF.LanguageSetting] + " x " + num.ToString();
			}else if(array[0] == 'I'){   //ING
				if(ShowText != null){
					ShowText += ",";
				}
				ShowText += AF.MC.GetString(186);
			}else if(array[0] == 'D'){   //DP
				if(ShowText != null){
					ShowText += ",";
				}
				ShowText += AF.MC.GetString(284);
			}else if(array[0] == 'S'){   //SP
				GiveStaff = true;
			}else if(array[0] == 'R'){   //Res
				GiveRes = true;
			}else if(array[0] == 'A'){   //Att
				GiveAtt = true;
			}
		}
		
		if(GiveStaff){
			if(ShowText != null){
				ShowText += ",";
			}
			ShowText += AF.MC.GetString(180);
		}
		if(GiveAtt){
			if(ShowText != null){
				ShowText += ",";
			}
			ShowText += AF.MC.GetString(184);
		}
		if(GiveRes){
			if(ShowText != null){
				ShowText += ",";
			}
			ShowText += AF.MC.GetString(185);
		}
		// If no token adds text, ShowText is null and the label is followed by ":" alone.
		Reward.text = AF.MC.GetString(183) + ":" + ShowText;
	}

	/// <summary>
	/// Lite builds send missions 4–16 to the full-version page instead of delivering.
	/// </summary>
	public void Deliver(){
		if(PlatFormPointer.pf.isLite()){
			if(MissionID >= 4 && MissionID <= 16){  //4塊 to 16角
				PlatFormPointer.pf.GotoFullVerionPage();
				return;
			}
		}

		List<string> data = new List<string>();
		// Random missions set their finished flag, and Reset redraws them in the completed state.
		if(MissionID == -1){
			PlayerPrefs.SetInt("RMFinished",1);
			Reset(thisMC, MD);
		}else if(MissionID == -2){
			PlayerPrefs.SetInt("RMFinished2",1);
			Reset(thisMC, MD);
		}else{
			data = AF.Sys.ReadLineNew(MissionID, AF.Sys.Mission());
		}
		// Random missions leave data empty, and the short-circuit keeps data[11] from being read
		// for them. An empty column 11 pays out at once; otherwise column 11 is an event ID.
		if(MissionID < 0 || string.IsNullOrEmpty(data[11])){//如果直接完成
			AF.MC.ReceiveMissionReword(MissionID);
			if(MissionID < 0){  //隨機任務,改累積任務為可完成
				try{
					// Column 12 tokens name mission indexes (text after the first character) that
					// are set to 1 in the user's mission array; any exception is swallowed by the
					// empty catch.
					string[] splits = data[12].Split('@');
					foreach(string split in splits){
						int MissionIDN = int.Parse(split.Remove(0,1));
						AF.User.user.Mission[MissionIDN] = 1;
					}
				}catch{}
			}
		}else{  //需要進入遊戲引導
			// The event path closes the display and returns, skipping the list refresh below.
			AF.EC.Act(int.Parse(data[11]));
			MD.Close();
			return;
		}
	// Redraws the owning list on its current tab so the delivered state shows.
	MD.Reset(MD.CurrentButtonID);
	}

	public void ShowDetail(){
		if(MissionID == -1){
			string[] split;
			split = PlayerPrefs.GetString("RMRequirement").Split('@');
			int ItemID = int.Parse(split[0].Remove(0,1));
			int ItemCode = int.Parse(AF.Sys.Gear()[ItemID][0]);
			// Gear column 0 is the item code. Code 1 shows the name of gear row 1105, code 2 shows
			// row 1109, and any other code opens no popup.
			switch(ItemCode){
				case 1: //1手
					AF.MC.ShowOverallUI(AF.MC.GetString(347), AF.Sys.Gear()[1105][1+AF.LanguageSetting], AF.MC.GetString(18));
					break;
				case 2: //2手
					AF.MC.ShowOverallUI(AF.MC.GetString(347), AF.Sys.Gear()[1109][1+AF.LanguageSetting], AF.MC.GetString(18));
					break;
			}
			return;
		}else if(MissionID == -2){
			string[] split;
			split = PlayerPrefs.GetString("RMRequirement2").Split('@');
			int ItemID = int.Parse(split[0].Remove(0,1));
			int ItemCode = int.Parse(AF.Sys.Gear()[ItemID][0]);
			switch(ItemCode){
				case 1: //1手
					AF.MC.ShowOverallUI(AF.MC.GetString(347), AF.Sys.Gear()[1105][1+AF.LanguageSetting], AF.MC.GetString(18));
					break;
				case 2: //2手
					AF.MC.ShowOverallUI(AF.MC.GetString(347), AF.Sys.Gear()[1109][1+AF.LanguageSetting], AF.MC.GetString(18));
					break;
			}
			return;
		}else{//累積
			// Lite builds redirect mission 308 to the full-version page.
			if(AF.MC.isL() && MissionID == 308){
				PlatFormPointer.pf.GotoFullVerionPage();
				return;
			}else{
				string[] split;
				// Column 9's first token gives the target kind by its letter and the target ID
				// after it.
				split = AF.Sys.Mission()[MissionID][9].Split('@');
				int ID = int.Parse(split[0].Remove(0,1));

				char[] array = split[0].ToCharArray();
				// K: collects adventures whose columns 4–8 or 23–24 match the ID. Unlike the G
				// branch there is no Contains check, so an ID matched in two columns is listed
				// twice.
				if(array[0] == 'K'){    //KILLs
					List<int> ans = new List<int>();
					for(int j = 0; j <= 4; j++){
						List<int> tempAns = AF.Sys.readID(AF.Sys.Adv(), 4+j, ID.ToString());
						if(tempAns != null){
							foreach(int temp in tempAns){
								ans.Add(temp);
							}
						}
					}
					for(int j = 0; j <= 1; j++){
						List<int> tempAns = AF.Sys.readID(AF.Sys.Adv(), 23+j, ID.ToString());
						if(tempAns != null){
							foreach(int temp in tempAns){
								ans.Add(temp);
							}
						}
					}
					ans.Sort();
					//do the content
					string content = null;
					foreach(int id in ans){
						if(content != null){
							content += "\n";
						}
						// Adventures at 32 and above get label 350. Below that, id % 4 picks
						// string 35 + diff. Example: id 6 gives diff 2, so string 37.
						int diff = id % 4;
						string diffName = null;
						if(id >= 32){
							//Hard
							diffName = AF.MC.GetString(350);
						}else if(diff <= 1){
							//Normal
							diffName = AF.MC.GetString(35 + diff);
						}else{
							//Nightmare
							diffName = AF.MC.GetString(35 + diff);
						}
						content += AF.Sys.Adv()[id][AF.LanguageSetting] + " " + diffName;
					}
					AF.MC.ShowOverallUI(AF.MC.GetString(354), content, AF.MC.GetString(18));
				}else if(array[0] == 'W'){  //gears
				//1手為1105    2手為1109
					switch(int.Parse(AF.Sys.Gear()[ID][0])){
						case 1: //1手
							AF.MC.ShowOverallUI(AF.MC.GetString(347), AF.Sys.Gear()[1105][1+AF.LanguageSetting], AF.MC.GetString(18));
							break;
						case 2: //2手
							AF.MC.ShowOverallUI(AF.MC.GetString(347), AF.Sys.Gear()[1109][1+AF.LanguageSetting], AF.MC.GetString(18));
							break;
					}
				}else if(array[0] == 'G'){  //GETs
					//GETall
					List<int> ans = new List<int>();
					// G: adventure columns 9–22 are searched without duplicates, then enemy
					// columns 9–11 the same way.
					for(int j = 0; j <= 13; j++){
						List<int> tempAns = AF.Sys.readID(AF.Sys.Adv(), 9 + j, ID.ToString());
						if(tempAns != null){
							foreach(int temp in tempAns){
								if(!ans.Contains(temp)){
									ans.Add(temp);
								}
							}
						}
					}
					ans.Sort();
					//do the content
					string content = null;
					foreach(int id in ans){
						if(content != null){
							content += "\n";
						}
						int diff = id % 4;
						string diffName = null;
						if(id >= 32){
							//Hard
							diffName = AF.MC.GetString(350);
						}else if(diff <= 1){
							//Normal
							diffName = AF.MC.GetString(35 + diff);
						}else{
							//Nightmare
							diffName = AF.MC.GetString(35 + diff);
						}
						content += AF.Sys.Adv()[id][AF.LanguageSetting] + " " + diffName;
					}

					ans = new List<int>();
					for(int j = 0; j <= 2; j++){
						List<int> tempAns = AF.Sys.readID(AF.Sys.Enemy(), 9 + j, ID.ToString());
						if(tempAns != null){
							foreach(int temp in tempAns){
								if(!ans.Contains(temp)){
									ans.Add(temp);
								}
							}
						}
					}
					ans.Sort();
					foreach(int id in ans){
						//print enemy
						if(content != null){
							content += "\n";
						}
						int diff = 0;
						// Enemy IDs are banded: below 100 shows strings 35/36, 100–199 shows
						// 37/38, 200 and up shows 350. Example: id 150 shows "37/38".
						if(id >= 200){
							diff = 2;
						}else if(id >= 100){
							diff = 1;
						}
						string diffName = null;
						if(diff == 0){
							diffName = AF.MC.GetString(35) + "/" + AF.MC.GetString(36);
						}else if(diff == 1){
							diffName = AF.MC.GetString(37) + "/" + AF.MC.GetString(38);
						}else{
							diffName = AF.MC.GetString(350);
						}
						content += AF.Sys.Enemy()[id][AF.LanguageSetting] + " " + diffName;
					}
					//get gear name
					if(!string.IsNullOrEmpty(AF.Sys.Gear()[ID][0])){
						// Item code 0, 1 or 2 appends the name of gear row 1101, 1105 or 1109.
						// String 356 is shown in brown when CraftAvailable is false for this ID,
						// otherwise string 355 in green.
						int ItemCode = int.Parse(AF.Sys.Gear()[ID][0]);
						if(content != null){
							content += "\n";
						}
						switch(ItemCode){
							case 0:
								content += AF.Sys.Gear()[1101][1+AF.LanguageSetting];
								break;
							case 1:
								content += AF.Sys.Gear()[1105][1+AF.LanguageSetting];
								break;
							case 2:
								content += AF.Sys.Gear()[1109][1+AF.LanguageSetting];
								break;
						}
						if(!AF.User.user.CraftAvailable[ID]){
							content += " <color=#a52a2aff>" + AF.MC.GetString(356) + "</color>";
						}else{
							content += " <color=#008000ff>" + AF.MC.GetString(355) + "</color>";
						}
					}

					AF.MC.ShowOverallUI(AF.MC.GetString(354), content, AF.MC.GetString(18));
				}else if(array[0] == 'S'){  //save
					// S: takes the first gear row whose column 13 equals the ID and shows its
					// name.
					List<int> SaveGears = AF.Sys.readID(AF.Sys.Gear(), 13, ID.ToString());	//13 == this2
					AF.MC.ShowOverallUI(AF.MC.GetString(56), AF.Sys.Gear()[SaveGears[0]][1+AF.LanguageSetting], AF.MC.GetString(18));
				}
			}
		}
	}
}

/// <summary>
/// Per-mission data shared between the list and Reset. Reset writes the counts as strings, ready
/// for the "owned/required" label.
/// </summary>
public class MissionClass{
	public int MissionID;
	public bool Available;  //clear or not
	/// <summary>
	/// For table missions this decides whether Value shows the count; the random-mission branches
	/// always set it to true.
	/// </summary>
	public bool displayNumber;  //squre or not
	public string ExistNumber;
	public string RequiredNumber;
}
