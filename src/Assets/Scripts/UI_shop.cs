/*
 * Drives the shop scene's main screen: it opens and closes the shop's panels, reads keyboard and
 * mouse shortcuts each frame, and gates buttons by tutorial step. It also moves gear records
 * between three string-list stores on the user record: Storage, the Temp slot array and the Onuse
 * slot array. Every gear record is a list of strings whose first ten fields follow one fixed
 * order. PutGearInStorage writes that order and the Put...ToGear readers parse it back by
 * position, so the writer and the readers must change together. Equipping or unequipping gear
 * calls CheckSkills, and that can clear skill slots through UnEquipSkill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds references set in the Unity inspector; several lists are read by fixed index, so their
/// order in the inspector matters.
/// </summary>
public class UI_shop : MonoBehaviour {
    public GameObject Mission_UI;
    public GameObject Craft_UI;
    public GameObject ShopItemUpgrade;
    public GameObject Craft_stuff;
    public GameObject Craft_gear;
    public GameObject Craft_Advanture;
    public GameObject Stuff_Overview;
    public GameObject Stuff_detail;

    public GameObject Gear_result;
    public GameObject Storage;
    public GameObject ShopItemGenerator;
    public GameObject Skill_UI;

    public GameObject Tutor_UI;
    public Text Tutor_UI_text;

    public GameObject ShopUpgradeUI;

    public Text money;
    public Text Info;
	
	public GameObject Adv_UI;
	public GameObject Purse_UI;

    public GameObject ItemPlusPrefab;


    /// <summary>
    /// Start and tutorial read entries 2 to 6 as buttons, so the list needs at least seven entries
    /// with Button components from index 2 on.
    /// </summary>
    public List<GameObject> MyGameobjects;

    public GameObject Advanture;
    public GameObject Advanture_result;

    public List<GameObject> lines;
    public GameObject line_prefab;

    /// <summary>
    /// ResetShopBackground writes indices 0 to 8, so nine images are needed.
    /// </summary>
    public List<Image> Shop_Background;
    public List<Button> ShopItemButtons;
    public GameObject button_move;
	public GameObject Shop_new;
    public GameObject Mission_new;
    public GameObject Book_new;
    public GameObject Stuff_new;
    public GameObject Move_new;
    public GameObject Advanture_new;
    /// <summary>
    /// Index 0 is shown when drag mode turns off and index 1 when it turns on.
    /// </summary>
    public List<Sprite> movesIcon;
    public Image moveSprite;


    public GameObject PetCoin;
    public GameObject Clock;
    public Button AdvButton;

    /// <summary>
    /// Lookup order is priority order: the close handlers act on the first active entry only, and
    /// they treat index 2 (craft result) and index 8 (adventure result) specially.
    /// </summary>
    public List<GameObject> Windows;

    public GameObject SpeedSet;
    public GameObject Save;

    public TimeControl tc;
    public GameObject UI_setting;
    public GameObject UI_material;

    public int petID;

    
    public AnimationCurve buttonMoveCurve;

    /// <summary>
    /// Each entry is moved between its normal and hidden anchored position by the two button
    /// coroutines.
    /// </summary>
    public AnimateButton[] AnimateButtons;

    public Text timer;

    // Use this for initialization
    void Start()
    {
        // Hides the sub-panels so the scene opens on the bare shop.
        Craft_UI.SetActive(false);
        Stuff_Overview.SetActive(false);
        ShopItemUpgrade.SetActive(false);
        Stuff_detail.SetActive(false);
        Gear_result.SetActive(false);
        Skill_UI.SetActive(false);
        ShopItemGenerator.GetComponent<ShopItemGenerator>().Reset();
        ResetShopBackground();
        lines = new List<GameObject>();
        Shop_new.SetActive(false);
        Mission_new.SetActive(false);
        Book_new.SetActive(false);
        Stuff_new.SetActive(false);
        Move_new.SetActive(false);
        AF.MC.ResetCraftTables();

        // Slides the animated buttons from hidden to normal on load.
        ButtonAnimate(false);
    }

    // Update is called once per frame
    void Update()
    {
        int time = (int)Time.realtimeSinceStartup;


        // Converts whole seconds of unscaled real time into hours and minutes, e.g. 3725 s gives
        // 3725/3600 = 1 hour and (3725 % 3600)/60 = 2 minutes. It runs before the early returns,
        // so the clock keeps ticking during the tutorial and events.
        timer.text = "游戏时间" + (time / 3600).ToString() + "小时" + ((time % 3600) / 60).ToString() + "分";



        // While the tutorial counter is below 50 and the tutorial panel has not been closed by
        // hand, every shortcut below is ignored.
        if (AF.User.user.tutorial < 50 && !Tutor_UI.GetComponent<TutorUI>().ManualClose)
        {
            return;
        }

        if (AF.EC.Onevent)
        {
            return;
        }

        // Space or the middle mouse button toggles between the shop and the adventure page; each
        // Goto method also guards against the page it is already on.
        if (Input.GetKeyDown("space") || Input.GetMouseButtonDown(2))
        {
            if (AF.OnAdvanturePage)
            {
                GotoShop();
            }
            else
            {
                GotoAdvanture();
            }
        }

        // Right click closes one window but never opens the pause purse, unlike Escape.
        if (Input.GetMouseButtonDown(1))
        {
            CloseCurrentWindow();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseCurrentWindowEsc();
        }


        // F5 save is blocked while the purse panel is open, and also while a save is already
        // running.
        if (Input.GetKeyDown(KeyCode.F5) && !Purse_UI.activeSelf)
        {
            if (AF.User.saving)
            {
                return;
            }
            StartCoroutine(SaveAction());
        }
        

        // Keys 1, 2 and 3 set the global time scale and store the same number in
        // AF.MC.currentspeed. tc.Reset() is only called when that object is active.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Time.timeScale = 1;
            if (tc.gameObject.activeSelf)
            {
                tc.Reset();
            }
            AF.MC.currentspeed = 1;
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Time.timeScale = 2;
            if (tc.gameObject.activeSelf)
            {
                tc.Reset();
            }
            AF.MC.currentspeed = 2;
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Time.timeScale = 3;
            if (tc.gameObject.activeSelf)
            {
                tc.Reset();
            }
            AF.MC.currentspeed = 3;
        }
    }

    // save action. It takes time so seperated into a coroutine
    IEnumerator SaveAction()
    {
        // SaveAction has no yield before SaveAll, so the whole save runs in the frame the
        // coroutine starts.
        if (AF.User.saving)
        {
            yield break;
        }
        Save.SetActive(true);
        AF.User.SaveAll();
        Save.SetActive(false);
        yield break;
    }

    public void tutorial(int i)
    {
        // Once the tutorial panel was closed by hand, any requested step becomes step 8, which
        // unlocks every main button.
        if (Tutor_UI.GetComponent<TutorUI>().ManualClose)
        {
            i = 8;
        }

        //other functionlized part should be with an if statement to take them appart
        MyGameobjects[2].GetComponent<Button>().interactable = false;
        MyGameobjects[3].GetComponent<Button>().interactable = false;
        MyGameobjects[5].GetComponent<Button>().interactable = false;
        MyGameobjects[6].GetComponent<Button>().interactable = false;
        MyGameobjects[4].GetComponent<Button>().interactable = false;
        button_move.GetComponent<Button>().interactable = false;
        Shop_new.SetActive(false);
        Mission_new.SetActive(false);
        Book_new.SetActive(false);
        Stuff_new.SetActive(false);
        Move_new.SetActive(false);
        Advanture_new.SetActive(false);
        switch (i)
        {
            case 0:
                MyGameobjects[4].GetComponent<Button>().interactable = true;
                Shop_new.SetActive(true);
                break;

            case 1:
                MyGameobjects[2].GetComponent<Button>().interactable = true;
                Stuff_new.SetActive(true);
                break;

            case 3:
                MyGameobjects[5].GetComponent<Button>().interactable = true;
                Mission_new.SetActive(true);
                break;

            case 4:
                button_move.GetComponent<Button>().interactable = true;
                Move_new.SetActive(true);
                break;

            case 5:
                MyGameobjects[6].GetComponent<Button>().interactable = true;
                break;

            // Step 6 unlocks all buttons like step 8, but it also shows three of the "new"
            // markers.
            case 6:
                MyGameobjects[2].GetComponent<Button>().interactable = true;
                MyGameobjects[3].GetComponent<Button>().interactable = true;
                MyGameobjects[5].GetComponent<Button>().interactable = true;
                MyGameobjects[6].GetComponent<Button>().interactable = true;
                MyGameobjects[4].GetComponent<Button>().interactable = true;
                button_move.GetComponent<Button>().interactable = true;
                Shop_new.SetActive(true);
                Mission_new.SetActive(true);
                Book_new.SetActive(true);
                Advanture_new.SetActive(false);
                break;
            case 7:
                MyGameobjects[6].GetComponent<Button>().interactable = true;
                Advanture_new.SetActive(true);
                break;
            case 8:
                MyGameobjects[2].GetComponent<Button>().interactable = true;
                MyGameobjects[3].GetComponent<Button>().interactable = true;
                MyGameobjects[5].GetComponent<Button>().interactable = true;
                MyGameobjects[6].GetComponent<Button>().interactable = true;
                MyGameobjects[4].GetComponent<Button>().interactable = true;
                button_move.GetComponent<Button>().interactable = true;
                break;

            default:
                break;
        }
    }

    public void ButtonStuff()
    {
        // Tutorial counters 2 and 7 move the tutorial panel to pages 4 and 16 when the staff
        // overview opens.
        if (AF.User.user.tutorial == 2)
        {
            AF.MC.SetTutorUI(4);
        }
        else if (AF.User.user.tutorial == 7)
        {
            AF.MC.SetTutorUI(16);
        }
        Stuff_Overview.SetActive(true);
        Stuff_Overview.GetComponent<StuffOverview>().Reset(0);
    }

    public void ButtonEnemy()
    {
        Skill_UI.SetActive(true);
        // The enemy flag must be set before Reset so that the skill panel builds in enemy mode.
        Skill_UI.GetComponent<UI_Skill>().enemy = true;
        Skill_UI.GetComponent<UI_Skill>().Reset();
    }

    public void ButtonShop()
    {
        ShopUpgradeUI.SetActive(true);
        ShopUpgradeUI.GetComponent<ShopUpgradeUI>().Reset();
    }

    public void ButtonMission()
    {
        Mission_UI.SetActive(true);
    }

    public void ButtonPurse()
    {
        Purse_UI.SetActive(true);
    }

    public void ButtonMaterial()
    {
        UI_material.SetActive(true);
    }


    //gear system

    public void PutGearInStorage(GearClass gear)
    {
        // Serializes the gear in the fixed field order that PutTempInGear and PutStorageToGear
        // parse back by index 0 to 9. There is no capacity check here; callers such as UnEquipGear
        // compare Storage.Count with the user's storage limit first.
        AF.User.user.Storage.Add(new List<string>{
            gear.gearID.ToString(),
            gear.ATKname.ToString(),
            gear.MATKname.ToString(),
            gear.ATKmin.ToString(),
            gear.ATKmax.ToString(),
            gear.magic.ToString(),
            gear.mATK_min.ToString(),
            gear.mATK_max.ToString(),
            gear.crafter.ToString(),
            gear.price.ToString(),
        });
        AF.MC.CheckChestIsFull();
        // Redraws the open storage view unless it is in view-only mode, and redraws the craft
        // panel's gear tab when the magic craft type is shown, so both panels match the new list.
        if (AF.UI_s.Storage.activeSelf && AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().Mode != DisplayStorage.STORAGEMODE.OnlySeeStorage)
        {
            AF.UI_s.Storage.GetComponentInChildren<DisplayStorage>().ResetStorage(-1);

        }

        if (AF.UI_s.Craft_UI.activeSelf && AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemCode == (int)AF.CraftItemType.magic)
        {
            AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ResetGearTab();
        }
    }

    public void DeleteGearInStorage(int StorageID)
    {
        // RemoveAt shifts every later Storage entry down by one, so any storage index a caller
        // still holds after this is stale.
        AF.User.user.Storage.RemoveAt(StorageID);
        // Lets craft items that are waiting for room retry now that a slot is free.
        NewSpaceMadeInStorage();
        AF.MC.CheckChestIsFull();
    }

    public void PutGearInTemp(GearClass gear, int ItemID, int ItemCode)
    {
        // Temp uses four slots per item code, with codes starting at 1. For example, ItemCode 2
        // and ItemID 3 give (2-1)*4+3 = 7.
        int number = (ItemCode - 1) * 4 + ItemID;

        // Field 10 is set to 1 here; CheckGearInTemp reads this field to decide that the slot is
        // occupied.
        AF.User.user.Temp[number] = new List<string>{
            gear.gearID.ToString(),
            gear.ATKname.ToString(),
            gear.MATKname.ToString(),
            gear.ATKmin.ToString(),
            gear.ATKmax.ToString(),
            gear.magic.ToString(),
            gear.mATK_min.ToString(),
            gear.mATK_max.ToString(),
            gear.crafter.ToString(),
            gear.price.ToString(),
            1.ToString(),
        };
    }

    /// <summary>
    /// Temp entries hold at least ten fields; if one of them does not parse, int.Parse throws
    /// before the gear object is fully filled.
    /// </summary>
    public void PutTempInGear(ref GearClass gear, int tempID)
    {

        List<string> tempGear = AF.User.user.Temp[tempID];

        gear.gearID = int.Parse(tempGear[0]);
        gear.ATKname = int.Parse(tempGear[1]);
        gear.MATKname = int.Parse(tempGear[2]);
        gear.ATKmin = int.Parse(tempGear[3]);
        gear.ATKmax = int.Parse(tempGear[4]);
        gear.magic = int.Parse(tempGear[5]);
        gear.mATK_min = int.Parse(tempGear[6]);
        gear.mATK_max = int.Parse(tempGear[7]);
        gear.crafter = int.Parse(tempGear[8]);
        gear.price = int.Parse(tempGear[9]);
    }

    public void PutTempInStorage(int ItemID, int ItemCode)
    {
        int number = (ItemCode - 1) * 4 + ItemID;

        GearClass gear = new GearClass();

        PutTempInGear(ref gear, number);

        PutGearInStorage(gear);

        // The slot is cleared only after the gear is copied into storage, so it is never lost
        // between the two steps.
        AF.User.user.Temp[number] = null;
    }

    public void PutTempInStorageMagic(int TempID)
    {

        GearClass gear = new GearClass();

        PutTempInGear(ref gear, TempID);

        PutGearInStorage(gear);

        deleteGearInTemp(TempID);
    }

    public void PutStorageInTempForMagic(int storage, int elementID, ref int tempID)
    {
        // Looks for an empty Temp slot starting from the highest index. If none is empty, tempID
        // keeps the value the caller passed in, and that slot is overwritten.
        for (int i = AF.User.user.Temp.Length - 1; i >= 0; i--)
        {
            if (AF.User.user.Temp[i] == null)
            {
                tempID = i;
                break;
            }
        }

        // The storage record list itself gains the element ID as field 10 and is moved into Temp.
        // No copy is made, so Temp then owns the same list that Storage held.
        List<string> gearinStorage = AF.User.user.Storage[storage];
        gearinStorage.Add(elementID.ToString());
        AF.User.user.Temp[tempID] = gearinStorage;

        DeleteGearInStorage(storage);
        NewSpaceMadeInStorage();
    }

    public bool CheckGearInTemp(int ItemID, int ItemCode)
    {
        int number = (ItemCode - 1) * 4 + ItemID;

        if (AF.User.user.Temp[number] == null)
        {
            return false;
        }

        // Occupancy depends on field 10 being at least 1. Entries stored by
        // PutStorageInTempForMagic carry the element ID there, so for them the test depends on
        // that ID.
        if (int.Parse(AF.User.user.Temp[number][10]) >= 1)
        {
            return true;
        }

        return false;
    }

    public void deleteGearInTemp(int tempID)
    {
        AF.User.user.Temp[tempID] = null;
    }



    public void NewSpaceMadeInStorage()
    {
        // FindGameObjectsWithTag returns only active objects, so inactive craft items are not
        // asked to retry.
        GameObject[] craftItem = GameObject.FindGameObjectsWithTag("CraftItem");
        foreach (GameObject item in craftItem)
        {
            item.GetComponent<CraftControl>().TryFindSpaceInstorage();
        }
    }










    //onuse

    public void PutOnuseToGear(int ID, ref GearClass gear)
    {
        // Onuse uses the same ten-field layout as Storage, at index stuffID*5 + position.
        List<string> storageGear = AF.User.user.Onuse[ID];

        gear.gearID = int.Parse(storageGear[0]);
        gear.ATKname = int.Parse(storageGear[1]);
        gear.MATKname = int.Parse(storageGear[2]);
        gear.ATKmin = int.Parse(storageGear[3]);
        gear.ATKmax = int.Parse(storageGear[4]);
        gear.magic = int.Parse(storageGear[5]);
        gear.mATK_min = int.Parse(storageGear[6]);
        gear.mATK_max = int.Parse(storageGear[7]);
        gear.crafter = int.Parse(storageGear[8]);
        gear.price = int.Parse(storageGear[9]);
    }

    public void PutStorageToGear(int ID, ref GearClass gear)
    {
        List<string> storageGear = AF.User.user.Storage[ID];

        gear.gearID = int.Parse(storageGear[0]);
        gear.ATKname = int.Parse(storageGear[1]);
        gear.MATKname = int.Parse(storageGear[2]);
        gear.ATKmin = int.Parse(storageGear[3]);
        gear.ATKmax = int.Parse(storageGear[4]);
        gear.magic = int.Parse(storageGear[5]);
        gear.mATK_min = int.Parse(storageGear[6]);
        gear.mATK_max = int.Parse(storageGear[7]);
        gear.crafter = int.Parse(storageGear[8]);
        gear.price = int.Parse(storageGear[9]);
    }

    /// <summary>
    /// Each staff member owns five Onuse slots, at stuffID*5 + position. For example, staff 3's
    /// off-hand (position 1) is slot 16. Any item already in the target slot is appended to Storage
    /// before the chosen entry is taken. Appending at the end keeps storageID pointing at the same
    /// entry, and only then is that entry removed.
    /// </summary>
    public void EquipGear(int stuffID, int storageID, int position)
    {
        if (position == 0)
        { //武器
            if (AF.User.user.Onuse[stuffID * 5 + position] != null)
            { //如果本来有
                AF.User.user.Storage.Add(AF.User.user.Onuse[stuffID * 5 + position]); //放仓库
                AF.User.user.Onuse[stuffID * 5 + position] = null;
            }
            AF.User.user.Onuse[stuffID * 5 + position] = AF.User.user.Storage[storageID];
            DeleteGearInStorage(storageID);
            //武器脱双持
            int weaponID = int.Parse(AF.User.user.Onuse[stuffID * 5 + position][0]);
            // IDs below the Shield gear code count as weapons, and gear table column 16 equal to 2
            // marks one-handed. Only that case can conflict with an item in the off-hand.
            if (weaponID < AF.GearCode[(int)AF.GearType.Shield] && int.Parse(AF.Sys.Gear()[weaponID][16]) == 2)
            { //如果equip武器且单手
                if (AF.User.user.Onuse[stuffID * 5 + 1] != null)
                { //如果副手有
                  //检查是否有副手技能
                    List<int> skills = new List<int>();
                    for (int i = 0; i < 5; i++)
                    {
                        // Skill slots are columns 13 to 17 of the staff record, and "999" marks an
                        // empty slot.
                        if (AF.User.user.Stuff[stuffID][13 + i] != 999.ToString())
                        { //检查装备技能
                            skills.Add(int.Parse(AF.User.user.Stuff[stuffID][13 + i]));
                        }
                    }
                    // Without skill 202 among the equipped skills, the off-hand item goes back to
                    // Storage whenever a one-handed weapon is equipped.
                    if (!skills.Contains(202))
                    {
                        //没有副手脱双持副手
                        AF.User.user.Storage.Add(AF.User.user.Onuse[stuffID * 5 + 1]); //放仓库
                        AF.User.user.Onuse[stuffID * 5 + 1] = null;
                    }
                    else
                    {
                        //有副手 不做变化
                    }
                }
            }
        }
        else if (position == 1)
        { //副手
            if (AF.User.user.Onuse[stuffID * 5 + position] != null)
            { //如果本来有
                AF.User.user.Storage.Add(AF.User.user.Onuse[stuffID * 5 + position]); //放仓库
                AF.User.user.Onuse[stuffID * 5 + position] = null;
            }
            AF.User.user.Onuse[stuffID * 5 + position] = AF.User.user.Storage[storageID];
            DeleteGearInStorage(storageID);
            //装备双持单手武器脱武器
            if (AF.User.user.Onuse[stuffID * 5] != null)
            { //武器有
                int weaponID = int.Parse(AF.User.user.Onuse[stuffID * 5][0]);
                if (weaponID < AF.GearCode[(int)AF.GearType.Shield] && int.Parse(AF.Sys.Gear()[weaponID][16]) == 2)
                { //是单手武器
                  //检查是否有副手技能
                    List<int> skills = new List<int>();
                    for (int i = 0; i < 5; i++)
                    {
                        if (AF.User.user.Stuff[stuffID][13 + i] != 999.ToString())
                        { //检查装备技能
                            skills.Add(int.Parse(AF.User.user.Stuff[stuffID][13 + i]));
                        }
                    }
                    if (!skills.Contains(202))
                    { //没有副手-》装备 脱下武器
                        AF.User.user.Storage.Add(AF.User.user.Onuse[stuffID * 5]);
                        AF.User.user.Onuse[stuffID * 5] = null;
                    }
                    else
                    {
                        //有副手 不做变化
                    }
                }
            }
        }
        else
        { //其他部位
            if (AF.User.user.Onuse[stuffID * 5 + position] != null)
            { //如果本来有
                AF.User.user.Storage.Add(AF.User.user.Onuse[stuffID * 5 + position]); //放仓库
                AF.User.user.Onuse[stuffID * 5 + position] = null;
            }
            AF.User.user.Onuse[stuffID * 5 + position] = AF.User.user.Storage[storageID];
            DeleteGearInStorage(storageID);
        }

        // Equipping any gear while the tutorial counter is 7 advances it to 8.
        if (AF.User.user.tutorial == 7)
        {
            AF.User.user.tutorial = 8;
        }

        // Gear changes can remove the gear that grants a skill, so the equipped skills are checked
        // again after every change.
        CheckSkills(stuffID);
    }

    public void CheckSkills(int stuffID)
    {
        // Goes through the staff member's five skill slots. A skill is kept when any equipped
        // item's gear column 13 matches it, or when its StuffSkill entry exists and holds "999"
        // for this staff member. Otherwise the skill is removed from slot i.
        List<int> StuffSkill = AF.StaffDB.StaffSkills(stuffID);
        for (int i = 0; i < 5; i++)
        {
            if (StuffSkill[i] == 999)
            {
                continue;
            }

            if (AF.User.user.StuffSkill[StuffSkill[i]] == null || int.Parse(AF.User.user.StuffSkill[StuffSkill[i]][stuffID]) != 999)
            { //遍历装备 对应技能 找技能
                bool unEquip = false;
                for (int j = 0; j < 5; j++)
                {
                    if (AF.User.user.Onuse[stuffID * 5 + j] != null && int.Parse(AF.Sys.Gear()[int.Parse(AF.User.user.Onuse[stuffID * 5 + j][0])][13]) == StuffSkill[i])
                    {
                        unEquip = true;
                    }
                }
                if (!unEquip)
                {
                    //踢出本技能
                    UnEquipSkill(i, stuffID);
                }
            }
        }
    }

    public bool UnEquipGear(int stuffID, int position)
    {
        if (AF.User.user.Onuse[stuffID * 5 + position] != null)
        {
            // Refuses to unequip when Storage has reached the user's limit and shows a message
            // instead. The caller gets false and the gear stays on.
            if (AF.User.user.Storage.Count >= AF.User.user.storage)
            { //如果仓库满
                AF.MC.ShowOverallUI(AF.MC.GetString(47), AF.MC.GetString(102), AF.MC.GetString(18));
                return false;
            }

            List<string> s = AF.User.user.Onuse[stuffID * 5 + position];
            AF.User.user.Storage.Add(s);
            AF.User.user.Onuse[stuffID * 5 + position] = null;
        }
        // Runs even when the slot was already empty, so skills are checked again on every call
        // that succeeds.
        CheckSkills(stuffID);

        return true;
    }

    /// <summary>
    /// Returns column 13 of each equipped item's gear table row in slot order, one entry per filled
    /// slot. Empty slots add nothing, so the list can be shorter than five.
    /// </summary>
    public List<int> StuffEquipmentSkill(int stuffID)
    {
        List<int> returnList = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            if (AF.User.user.Onuse[stuffID * 5 + i] != null)
            {
                returnList.Add(int.Parse(AF.Sys.Gear()[int.Parse(AF.User.user.Onuse[stuffID * 5 + i][0])][13]));
            }
        }
        return returnList;
    }

    /// <summary>
    /// Clears one skill slot, first taking off any gear that the skill requires. It returns false
    /// and leaves the skill in place when removing that gear fails because Storage is full. An
    /// already empty slot returns true at once.
    /// </summary>
    public bool UnEquipSkill(int SkillPosition, int stuffID)
    {
        if (AF.User.user.Stuff[stuffID][13 + SkillPosition] == 999.ToString())
        { //如果本来就是空的
            return true;
        }
        int skillID = int.Parse(AF.User.user.Stuff[stuffID][13 + SkillPosition]);
        //技能：需要道具的：脱不脱
        if (skillID == 201)
        {
            //副手道具t脱
            if (AF.User.user.Onuse[stuffID * 5 + 1] != null && int.Parse(AF.User.user.Onuse[stuffID * 5 + 1][0]) < AF.GearCode[(int)AF.GearType.Shield])
            { //副本有道具
                if (!UnEquipGear(stuffID, 1))
                { //没脱成功
                    return false;
                }
            }
        }
        else if (skillID == 202)
        {
            //双手道具t脱 单加副手也脱
            if (AF.User.user.Onuse[stuffID * 5] != null)
            { //有主手
                int weaponID = int.Parse(AF.User.user.Onuse[stuffID * 5][0]);
                // When the main-hand gear has no value in column 16, the skill is cleared right
                // away and the off-hand check below is skipped.
                if (string.IsNullOrEmpty(AF.Sys.Gear()[weaponID][16]))
                {
                    AF.User.user.Stuff[stuffID][13 + SkillPosition] = 999.ToString();
                    AF.MC.ResetCraftTables();
                    return true;
                }
                if (int.Parse(AF.Sys.Gear()[weaponID][16]) == 2)
                { //单手
                    // A one-handed main weapon together with an off-hand item is taken off at
                    // position 0.
                    if (AF.User.user.Onuse[stuffID * 5 + 1] != null)
                    { //副手有
                        if (!UnEquipGear(stuffID, 0))
                        {
                            return false;
                        } //不能脱下
                    }
                }
            }
            if (AF.User.user.Onuse[stuffID * 5 + 1] != null)
            { //副手有
                int equipID = int.Parse(AF.User.user.Onuse[stuffID * 5 + 1][0]);
                if (string.IsNullOrEmpty(AF.Sys.Gear()[equipID][16]))
                { //如果副手没有type
                    AF.User.user.Stuff[stuffID][13 + SkillPosition] = 999.ToString();
                    AF.MC.ResetCraftTables();
                    return true;
                }
                // A one-handed item in the off-hand is also taken off, so skill 202 leaves no
                // off-hand weapon behind.
                if (int.Parse(AF.Sys.Gear()[equipID][16]) == 2)
                { //单手(equip)
                    if (!UnEquipGear(stuffID, 1))
                    {
                        return false;
                    } //不能脱 因为是位置1
                }
            }
        }
        else if (skillID == 204)
        {
            //远程脱 并检查远程有无
            if (AF.User.user.Onuse[stuffID * 5] != null && int.Parse(AF.User.user.Onuse[stuffID * 5][0]) >= AF.GearCode[(int)AF.GearType.Shield])
            {
                if (!UnEquipGear(stuffID, 0))
                {
                    return false;
                }
            }
        }
        //其他
        AF.User.user.Stuff[stuffID][13 + SkillPosition] = 999.ToString();
        //刷新技能条
        AF.MC.ResetCraftTables();
        return true;
    }










    //main page

    public void DragModeStart()
    {
        if (AF.Dragable)
        {
            // At tutorial step 6, leaving drag mode is blocked until field 10 of the first shop
            // item is no longer "0", unless the tutorial was closed by hand. When allowed, it
            // advances to step 7 and unlocks only the staff button.
            if (AF.User.user.tutorial == 6)
            {
                if (AF.User.user.ShopItem[0][10] == 0.ToString() && !Tutor_UI.GetComponent<TutorUI>().ManualClose)
                {
                    return;
                }
                else
                {
                    //出现完成技能
                    AF.User.user.tutorial = 7;
                    AF.MC.SetTutorUI(15);
                    tutorial(1);
                }
            }

            // Leaving drag mode shows the shop item buttons and main buttons again; entering it
            // hides them so that dragging does not trigger them.
            AF.Dragable = false;
            moveSprite.sprite = movesIcon[0];
            foreach (Button item in ShopItemButtons)
            {
                item.gameObject.SetActive(true);
            }
            foreach (GameObject item in MyGameobjects)
            {
                item.SetActive(true);
            }
        }
        else
        {
            if (AF.User.user.tutorial == 6)
            {
                AF.MC.SetTutorUI(14);
            }

            AF.Dragable = true;
            moveSprite.sprite = movesIcon[1];
            foreach (Button item in ShopItemButtons)
            {
                item.gameObject.SetActive(false);
            }

            foreach (GameObject item in MyGameobjects)
            {
                item.SetActive(false);
            }
        }
    }

    public void GotoAdvanture()
    {
        if (AF.OnAdvanturePage)
        { return; }
        // The adventure panel is brought to the origin to show it. GotoShop hides it again by
        // moving it up one screen height.
        Advanture.transform.position = new Vector3(0, 0, 0);
        AF.OnAdvanturePage = true;

        foreach (AdvantureControl item in Adv_UI.GetComponent<UI_advanture>().ACs)
        {
            if(item != null)
            {
                // Starts each adventure controller with a new empty prefab list, dropping the
                // references from the last visit; their objects were destroyed in GotoShop.
                item.Prefabs = new List<GameObject>();
            }
        }

        AF.AC.ResetAudio();
    }

    public void GotoShop()
    {
        if (!AF.OnAdvanturePage)
        { return; }
        Advanture.transform.position = new Vector3(0, Screen.height, 0);
        AF.OnAdvanturePage = false;
        foreach (AdvantureControl item in Adv_UI.GetComponent<UI_advanture>().ACs)
        {
            if (item != null)
            {
                foreach (GameObject item2 in item.Prefabs)
                {
                    // Destroys the objects spawned while on the adventure page. The lists
                    // themselves are only replaced on the next GotoAdvanture.
                    Destroy(item2);
                }
            }
        }
        AF.AC.ResetAudio();
    }




    //shop

    public void ResetShopBackground()
    {
        // Each image takes its sprite from the user's decoration index for that layer. Images 7
        // and 8 both read decoration[7], so the two fence sets always change together.
        Shop_Background[0].sprite = AF.item.Walls[AF.User.user.decoration[0]];
        Shop_Background[1].sprite = AF.item.Floor0[AF.User.user.decoration[1]];
        Shop_Background[2].sprite = AF.item.Floor1[AF.User.user.decoration[2]];
        Shop_Background[3].sprite = AF.item.Floor2[AF.User.user.decoration[3]];
        Shop_Background[4].sprite = AF.item.Rug[AF.User.user.decoration[4]];
        Shop_Background[5].sprite = AF.item.Rug[AF.User.user.decoration[5]];
        Shop_Background[6].sprite = AF.item.Rug[AF.User.user.decoration[6]];
        Shop_Background[7].sprite = AF.item.fence0[AF.User.user.decoration[7]];
        Shop_Background[8].sprite = AF.item.fence1[AF.User.user.decoration[7]];
    }

    public void ShowBossClicked()
    {
        if (AF.EC.Onevent)
        {
            return;
        }
        CharacterSpeak chara = AF.MC.Boss.GetComponent<CharacterSpeak>();
        chara.DestroySpeek();
        // Integer Random.Range excludes the top value, so the boss says one of strings 226 to 231.
        chara.Speak(AF.MC.GetString(Random.Range(226, 232)));
    }

    public void PetOnClick()
    {
        if (AF.EC.Onevent)
        {
            return;
        }
        // Rolls 0 to 99, so values 0 to 29 (a 30% chance) drop a coin and the rest make the pet
        // speak.
        if (Random.Range(0, 100) < 30)
        {
            GameObject coin = Instantiate(PetCoin, AF.MC.Pet.transform.position - new Vector3(0, 5, 0), Quaternion.identity);
            AF.MC.PlayAudio(coin.GetComponent<AudioSource>());
            if (petID < 4)
            {
                AF.MC.PlayAudio(AF.item.AudioShop[4].GetComponent<AudioSource>());
            }
            else
            {
                AF.MC.PlayAudio(AF.item.AudioShop[6].GetComponent<AudioSource>());
            }


            int petMoney = 0;
            // Staff slot 40 being filled raises the reward from 1–2 to 2–4 money, since the upper
            // bound is excluded.
            if (AF.User.user.Stuff[40] != null)
            {
                petMoney = Random.Range(2, 5);
            }
            else
            {
                petMoney = Random.Range(1, 3);
            }

            // The amount is passed to the achievement stat before it is added to the money.
            CheckPetAchievement(petMoney);
            AF.MC.setmoney(AF.MC.getmoney() + petMoney);

        }
        else
        {
            if (petID < 4)
            {
                AF.MC.Pet.GetComponent<CharacterSpeak>().Speak(AF.MC.GetString(279));
                AF.MC.PlayAudio(AF.item.AudioShop[3].GetComponent<AudioSource>());
            }
            else
            {
                AF.MC.Pet.GetComponent<CharacterSpeak>().Speak(AF.MC.GetString(280));
                AF.MC.PlayAudio(AF.item.AudioShop[5].GetComponent<AudioSource>());
            }
        }
    }

    public void ShowClock()
    {
        if (AF.EC.Onevent)
        {
            return;
        }
        SpeedSet.SetActive(true);
    }

    public void CloseCurrentWindow()
    {
        for (int i = 0; i < Windows.Count; i++)
        {
            if (Windows[i].activeSelf)
            {
                // Window 8 and window 2 are closed through their own close methods instead of
                // SetActive(false); window 2's method is found on Gear_result.
                if(i == 8)
                {
                    Windows[i].GetComponent<AdvantureResult>().close();
                }
                else if(i == 2)
                {
                    Gear_result.GetComponentInChildren<CraftResult>().Close();
                }
                else
                {
                    Windows[i].SetActive(false);
                }
                // Stops after the first active window, so each right click closes one window in
                // list order.
                break;
            }
        }
    }

    public void CloseCurrentWindowEsc()
    {
        for (int i = 0; i < Windows.Count; i++)
        {
            if (Windows[i].activeSelf)
            {
                if(i == 8)
                {
                    Windows[i].GetComponent<AdvantureResult>().close();
                }
                else if(i == 2)
                {
                    Gear_result.GetComponentInChildren<CraftResult>().Close();
                }
                else
                {
                    Windows[i].SetActive(false);
                }
                return;
            }
        }

        // With no listed window open, Escape opens the purse; if the purse is open, it resumes,
        // unless the settings panel is also open.
        if (Purse_UI.activeSelf)
        {
            if (UI_setting.activeSelf)
            {
                return;
            }
            else
            {
                Purse_UI.GetComponent<Purse>().Resume();
            }
        }
        else
        {
            Purse_UI.SetActive(true);
        }
    }

    //when system.ontouch try to tell if any UIs open, if yes, then the touch will not work.
    public bool CheckCurrentWindow()
    {
        // Returns false as soon as any listed window is active, and true only when all of them are
        // closed.
        for (int i = 0; i < Windows.Count; i++)
        {
            if (Windows[i].activeSelf)
            {
                return false;
            }
        }
        return true;
    }

    private void CheckPetAchievement(int money)
    {
        AF.ach.SetStatPetMoney(money);
    }

    public void Picture_cap()
    {
        PlatFormPointer.pf.CapturePic();
    }

    public void ButtonAnimate(bool GotoEvent)
    {
        if (GotoEvent)
        {
            StartCoroutine(gotoEventCorotine());
        }
        else
        {
            StartCoroutine(goBackFromEventCorotine());
        }
    }
    IEnumerator gotoEventCorotine()
    {
        // Steps the curve input by 0.1 from 0 while it stays below 1, about ten frames 0.02 s
        // apart. WaitForSeconds uses scaled time, so the 1–3 speed keys change how fast it plays.
        // The loop below then snaps each button exactly to the hidden position, since the curve
        // never reaches 1.
        for (float i = 0; i < 1; i = i + 0.1f)
        {
            for(int b = 0; b < AnimateButtons.Length; b++)
            {
                AnimateButtons[b].buttonObj.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(AnimateButtons[b].getNormalPosition(), AnimateButtons[b].getHidenPosition(), buttonMoveCurve.Evaluate(i));
                
            }
            yield return new WaitForSeconds(0.02f);
        }

        for (int b = 0; b < AnimateButtons.Length; b++)
        {
            AnimateButtons[b].buttonObj.GetComponent<RectTransform>().anchoredPosition = AnimateButtons[b].getHidenPosition();
            
        }
    }

    IEnumerator goBackFromEventCorotine()
    {
        // Mirrors the hide animation, from hidden to normal, ending with the same exact snap.
        for (float i = 0; i < 1; i = i + 0.1f)
        {
            for (int b = 0; b < AnimateButtons.Length; b++)
            {
                AnimateButtons[b].buttonObj.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(AnimateButtons[b].getHidenPosition(), AnimateButtons[b].getNormalPosition(), buttonMoveCurve.Evaluate(i));

            }
            yield return new WaitForSeconds(0.02f);
        }

        for (int b = 0; b < AnimateButtons.Length; b++)
        {
            AnimateButtons[b].buttonObj.GetComponent<RectTransform>().anchoredPosition = AnimateButtons[b].getNormalPosition();

        }
    }

    [System.Serializable]
    public struct AnimateButton{
        public GameObject buttonObj;
        public Vector2 normalPosition;
        public Vector2 hidenPosition;
        public Vector2 XnormalPosition;
        public Vector2 XhidenPosition;

        public Vector2 getNormalPosition()
        {
            if (PlatFormPointer.pf.isIphoneX)
            {
                return XnormalPosition;
            }
            else
            {
                return normalPosition;
            }
        }

        public Vector2 getHidenPosition()
        {
            if (PlatFormPointer.pf.isIphoneX)
            {
                return XhidenPosition;
            }
            else
            {
                return hidenPosition;
            }
        }
    }
}
