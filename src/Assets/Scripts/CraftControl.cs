/*
 * A Unity component that runs one work station: furnace, forge, craft table, magic circle or
 * adventure slot. Its queue lives in AF.User.user.CraftList at column ItemCode * 4 + ItemID, where
 * row 0 is the job in progress, rows 1 to 9 wait and row 10 holds the auto-craft gear.
 * SetCraftingItem picks the next job and works out StaffPoint and WaitingTime, then Update fills
 * craft_rate while the shop runs. When the bar is full, GenerateCraftResult builds gear or
 * materials and stores them, or parks gear in Temp when storage is full. Reorder_CraftList then
 * shifts the queue and calls SetCraftingItem again, and the staff's experience raises an attribute
 * through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CraftControl : MonoBehaviour
{
    public GameObject staff;
    public GameObject LP;
    public GameObject bar;
    public GameObject bar_rate;
    public GameObject bar1;
    public GameObject bar1_rate;
    public GameObject AdvSuccess;
    public GameObject AdvFailed;
    public float craft_rate;
    public int ItemCode;
    //Furnace: 0
    //Forge: 1
    //Craft Table: 2
    //Magic Circle: 3
    //Farm Field: 4
    public int ItemID;
    private int StaffPoint;
    private int WaitingTime;
    public bool crafting;
    public int StaffID;
    public int GearID;
    /// <summary>
    /// Gear being built in GenerateCraftResult; it is replaced with a new GearClass for each
    /// result.
    /// </summary>
    private GearClass gear;
    /// <summary>
    /// Gear ID to craft whenever the queue is empty; -1 turns auto crafting off. CheckAuto sets it.
    /// </summary>
    public int Auto = -1;
    public SpriteRenderer display;
    public GameObject Base;
    public CraftSkillImprove csi;



    public void CheckAuto()
    {
        // Row 10 stores the auto gear ID as a string, and "0" means none. For example, ItemCode 1
        // with ItemID 2 reads column 6. Magic circles are always left at -1.
        if (AF.User.user.CraftList[10][ItemCode * 4 + ItemID] != 0.ToString() && ItemCode != (int)AF.CraftItemType.magic) {
            Auto = int.Parse(AF.User.user.CraftList[10][ItemCode * 4 + ItemID]);
        } else
            Auto = -1;
    }




    public void Click()
    {
        // An adventure slot that is running opens the adventure screen until its rate reaches 1,
        // then shows the result for this ItemID. Any other station opens the craft UI instead.
        if (ItemCode == (int)AF.CraftItemType.advanture && crafting)
        {
            if (gameObject.GetComponent<CraftControl>().craft_rate < 1)
                AF.UI_s.GotoAdvanture();

            else
                AF.UI_s.Adv_UI.GetComponent<UI_advanture>().CallAdvantureResult(ItemID);
        }
        else
        {
            gameObject.GetComponent<CraftControl>().CrafteUIDisplay();
        }
    }


    public void StartWorking()
    {
        // Adventure slots only play idle animations. Every other station tries to start or resume
        // a job.
        if (ItemCode == (int)AF.CraftItemType.advanture) //Adventure
        {
            staff.GetComponent<CharacterAnimator>().Animate_start(1, "idle");
            GetComponentInChildren<HorseAnimator>().Horse_act("idle");
        }
        else
            SetCraftingItem();
    }

    public void StopWorking()
    {
        // Adventure slots ignore this call.
        if (ItemCode == (int)AF.CraftItemType.advanture) //Adventure
        {
            
        }
        else
        {
            if ( crafting) //Still crafting, cancel!
            {
				// Only progress and visuals are reset. The queue in CraftList is not changed, so
				// row 0 still holds the job.
				crafting = false;
                craft_rate = 0;
                Base.SetActive(false);
                SetWorkingAnimate(false);

            }
        }
    }

    //Every second is a time unit!
    void Update()
    {
        // Completion is checked before the shop_running gate, so a full bar resolves even while
        // the shop is paused. crafting is cleared before GenerateCraftResult so that this branch
        // fires only once, and so the SetCraftingItem call reached through Reorder_CraftList is
        // not blocked by its crafting check.
        if (craft_rate >= 1 && crafting == true && ItemCode != (int)AF.CraftItemType.advanture)
        {
            crafting = false;
            craft_rate = 1;
            GenerateCraftResult();

        }
        else
        {
            // The bar is scaled on x by craft_rate, so 0.5 shows a half bar. It is not redrawn on
            // the frame a craft finishes.
            bar_rate.transform.localScale = new Vector3(craft_rate, 1);
            bar_rate.GetComponent<SpriteRenderer>().color = Color.green;
            
        }

        if (!AF.shop_running)
            return;

        if (ItemCode != (int)AF.CraftItemType.advanture)
        {
            if (crafting == true)
            {
                // craftspeed works as the seconds needed for a full bar. If it returns 20, each
                // second adds 0.05 and the bar fills in 20 seconds.
                craft_rate += Time.deltaTime / AF.fomula.craftspeed(StaffPoint, WaitingTime);
            }
        }

    }

    public void SetCraftingItem()
    {
        // If row 0 is empty but row 1 is not, the queue is shifted up first.
        CheckCraftList();//getting the first item.

        // A finished gear left in Temp, which happens when storage was full, takes priority over
        // new work. It is shown at a full bar with no animation. The furnace is excluded, so
        // (ItemCode - 1) * 4 + ItemID is never negative; for example, a forge with ItemID 0 uses
        // Temp index 0.
        if (ItemCode != (int)AF.CraftItemType.furnace && AF.UI_s.CheckGearInTemp(ItemID, ItemCode)) {//Evening items
            Base.SetActive(true);
            craft_rate = 1;
            bar_rate.transform.localScale = new Vector3(1, 1);
            if (ItemCode == (int)AF.CraftItemType.magic)            
                CreateOnDisplayOfTemp( int.Parse( AF.User.user.Temp[( (ItemCode - 1) * 4 + ItemID)][0] ) );            
            else            
                CreateOnDisplay( int.Parse( AF.User.user.Temp[((ItemCode - 1) * 4 + ItemID)][0]));

            SetWorkingAnimate(false);
            // If storage now has room, the gear moves there and the queue advances.
            TryPutTempInStorage();
        }
        else {//Crafting items
            bool CanCraft = false;
            //criteria: Has Craft Gear, make sure there is an empty storage.

            if (crafting || staff == null)
            {
                // Nothing new starts while a job is running or while no staff is assigned.
                Base.SetActive(false);
                craft_rate = 0;
                return;
            }



            if (AF.User.user.CraftList[0][ItemCode * 4 + ItemID] != 0.ToString()) {
                // A queued entry in row 0 always wins over auto crafting.
                GearID = int.Parse ( AF.User.user.CraftList[0][ItemCode * 4 + ItemID] );
                CanCraft = true;
            } else if (Auto >= 0) {//Setting Auto craft
                // With the queue empty, the auto gear is used, but first the price and materials
                // must be paid for.
                GearID = Auto;
                int CraftN = AF.User.user.craftnumber;
                // Auto crafting is refused when the queue row numbered by craftnumber already
                // holds an entry for this station and the auto gear lies in the staff to Accessory
                // range of GearCode.
                if (AF.User.user.CraftList[CraftN][ItemCode * 4 + ItemID] != 0.ToString() && GearID >= AF.GearCode[(int)AF.GearType.staff] && GearID < AF.GearCode[(int)AF.GearType.Accessory] )
                    CanCraft = false;
                else {
                    // Magic prices are computed with gear 0, and other stations with the gear
                    // itself.
                    int craftprice = 0;
                    if(ItemCode == (int)AF.CraftItemType.magic)
                        craftprice = AF.fomula.CostCalculate(StaffID, 0);
                    else
                        craftprice = AF.fomula.CostCalculate(StaffID, GearID);

                    if (AF.MC.getmoney() < craftprice)
                        CanCraft = false;
                    else //Material Check!
                        if (AF.MC.CheckCraftAvialableAndReduceTheMaterial(GearID)) {
                        // Money is taken only after the material check has passed, and that check
                        // also uses up the materials.
                        AF.MC.setmoney(AF.MC.getmoney() - craftprice);
                        //Put new Auto Item into CraftList!
                        PutNewThingsIntoCraft(GearID, 0);
                        // Materials have changed, so an open craft UI showing a non-magic station
                        // redraws its gear list.
                        if (AF.UI_s.Craft_UI.activeSelf && AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().CC.ItemCode < (int)AF.CraftItemType.magic) {
                            AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().AvailableGearDisplay.ResetButtonsColor();
                            AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().DisplayGear( AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().DisplayingGearID );
                        }
                        CanCraft = true;
                    } else
                        CanCraft = false;
                }
            }


            // When nothing can be made, the station is hidden and stopped, and the craft UI is
            // refreshed if it is focused on this station.
            if (!CanCraft) {
                Base.SetActive(false);
                if (AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().CC == this)
                    AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().DisplayCraftingGears();
                SetWorkingAnimate(false);
                return;
            }//There is no craft things and no auto craft 

            /////
            //Has Craft Gear
            ////
            
            if (ItemCode == (int)AF.CraftItemType.magic)//magic does not have craft list, just item id is the original one.
            {
                // For magic, row 0 holds a Temp index rather than a gear ID. Temp column 0 is the
                // base gear and column 10 is the element gear.
                Base.SetActive(true);
                //ID of Crafter.
                StaffID = int.Parse(AF.User.user.ShopItem[ItemID][ItemCode + 6]);
                CreateOnDisplay(int.Parse( AF.User.user.Temp[int.Parse( AF.User.user.CraftList[0][ItemCode * 4 + ItemID] )][0] ));
                //StaffStat.
                StaffPoint = int.Parse(AF.User.user.Stuff[StaffID][(ItemCode) * 2 + 1]);
                //Required time speed.            
                WaitingTime = int.Parse(AF.Sys.Gear()[int.Parse(AF.User.user.Temp[int.Parse(AF.User.user.CraftList[0][ItemCode * 4 + ItemID])][10])][(int)(AF.GearSyS.GearWorkload)]);
                // The workload is scaled by the skill speed factor and truncated.
                WaitingTime = (int)(WaitingTime * csi.Speed);
                //Special Skill
                if (StaffID == 7)
                    WaitingTime = (int)(WaitingTime * 0.9f + 0.5f);
                else if (StaffID == 48)
                    WaitingTime = (int)(WaitingTime * 1.1f + 0.5f);
                else if (StaffID == 55)
                    WaitingTime = (int)(WaitingTime * 0.85f + 0.5f);

                // A negative value skips this step. Level 3 halves the time, level 2 multiplies it
                // by 0.7, level 1 by 0.8 and any other level by 0.9, each truncated. For example,
                // 26 at level 2 becomes 18.
                if(AF.User.user.bossskills[1] >= 0)
                {
                    int MaxLV = AF.User.user.bossskills[1];
                    if (MaxLV == 3)
                        WaitingTime = (int)(WaitingTime * 0.5f);
                    else if (MaxLV == 2)
                        WaitingTime = (int)(WaitingTime * 0.7f);
                    else if (MaxLV == 1)
                        WaitingTime = (int)(WaitingTime * 0.8f);
                    else
                        WaitingTime = (int)(WaitingTime * 0.9f);
                }


                // Progress restarts from zero and Update starts filling the bar on the next frame.
                craft_rate = 0;
                crafting = true;

                //Update the craft UI if it is active and is focusing on the same CC!
                if (AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().CC == this)
                {
                    AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().DisplayCraftingGears();
                }

                SetWorkingAnimate(true);
            } else { //Craft Items
                Base.SetActive(true);
                StaffID = int.Parse(AF.User.user.ShopItem[ItemID][ItemCode + 6]);
                CreateOnDisplay(GearID);
                // The furnace reads column 9, because ItemCode * 2 + 1 would give column 1. This
                // matches attribute ID 4 in CreateAttributeAdd. The forge uses column 3 and the
                // craft table column 5.
                if (ItemCode == (int)AF.CraftItemType.furnace)
                    StaffPoint = int.Parse(AF.User.user.Stuff[StaffID][9]);
                else
                    StaffPoint = int.Parse(AF.User.user.Stuff[StaffID][ItemCode * 2 + 1]);

                WaitingTime = int.Parse(AF.Sys.Gear()[GearID][(int)(AF.GearSyS.GearWorkload)]);
                // Any exception from csi.Speed, for example when csi is unassigned, is swallowed
                // and the unscaled workload is kept.
                try
                {
                    WaitingTime = (int)(WaitingTime * csi.Speed);
                }
                catch { }
                //Special Skill
                if (StaffID == 7)
                    WaitingTime = (int)(WaitingTime * 0.9f);
                else if (StaffID == 48)
                    WaitingTime = (int)(WaitingTime * 1.1f + 0.5f);
                else if (StaffID == 55)
                    WaitingTime = (int)(WaitingTime * 0.85f + 0.5f);

                if (AF.User.user.bossskills[1] >= 0)
                {
                    int MaxLV = AF.User.user.bossskills[1];
                    if (MaxLV == 3)
                        WaitingTime = (int)(WaitingTime * 0.5f);
                    else if (MaxLV == 2)
                        WaitingTime = (int)(WaitingTime * 0.7f);
                    else if (MaxLV == 1)
                        WaitingTime = (int)(WaitingTime * 0.8f);
                    else
                        WaitingTime = (int)(WaitingTime * 0.9f);
                }
                // From here the steps are the same as in the magic branch: reset progress, mark
                // the job as running, refresh the focused UI and start the animation.
                craft_rate = 0;
                crafting = true;
                //Update the craft UI if it is active and is focusing on the same CC!
                if (AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().CC == this)
                {
                    AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().DisplayCraftingGears();
                }
				
                SetWorkingAnimate(true);
            }
			
		}
    }

    private void CreateOnDisplay(int gearID)
    {
        display.enabled = true;
        // The sprite is looked up by gear ID in AF.item.GearList.
        display.sprite = AF.item.GearList[gearID];
        if (ItemCode == (int)AF.CraftItemType.magic) {
            display.GetComponent<SpriteOutline>().enabled = true;
            // The element gear ID minus 1001, taken mod 6, picks the outline colour. For example,
            // 1009 gives 8 % 6, which is 2, the same index GenerateCraftResult gets through magic
            // - 1.
            int colorID = (int.Parse(AF.User.user.Temp[int.Parse(AF.User.user.CraftList[0][ItemCode * 4 + ItemID])][10]) - 1001) % 6;
            // MagicColor is divided by 255 to turn 0 to 255 channels into Unity's 0 to 1 range.
            display.GetComponent<SpriteOutline>().color = AF.MagicColor[colorID] / 255;

            
        }
    }

    /// <summary>
    /// Shows a gear parked in Temp. Temp column 5 holds its magic value counted from 1, so 1 is
    /// taken off to index MagicColor.
    /// </summary>
    private void CreateOnDisplayOfTemp(int gearID) {
        display.enabled = true;
        display.sprite = AF.item.GearList[gearID];
        display.GetComponent<SpriteOutline>().enabled = true;
        int colorID = int.Parse(AF.User.user.Temp[(ItemCode - 1) * 4 + ItemID][5]) - 1;
        display.GetComponent<SpriteOutline>().color = AF.MagicColor[colorID] / 255;

    }
    //Move the pressed bar to the first and renewed CraftList.
    public void Reorder_CraftList()
    {
        // The display is hidden and progress reset before the queue shifts, so SetCraftingItem
        // starts from a blank station.
        display.enabled = false;
        craft_rate = 0;
        int max = 0;
        // max becomes the last occupied row among 1 to 9. Rows that are null are skipped.
        for (int i = 1; i <= 9; i++)
        {
            if (AF.User.user.CraftList[i] != null) {
                if (AF.User.user.CraftList[i][ItemCode * 4 + ItemID] != 0.ToString())
                    max = i;
            }
        }
        // Every row shifts up by one and gaps are kept. For example, A,B,0,C becomes B,0,C,0. If
        // max stays 0, the loop does not run and only row 0 is cleared.
        for (int i = 1; i <= max; i++)
        {
            AF.User.user.CraftList[i - 1][ItemCode * 4 + ItemID] = AF.User.user.CraftList[i][ItemCode * 4 + ItemID];
        }
        AF.User.user.CraftList[max][ItemCode * 4 + ItemID] = 0.ToString();
        // This starts the next job, or the next auto craft, right away.
        SetCraftingItem();
    }



    //Generate Craft Results!
    private void GenerateCraftResult()
    {

        CheckCraftAchievement();
        //Calculate Craft result number!
        int gearnum = 0;
        // For magic, the luck bonuses below use the base gear from Temp rather than the element.
        if (ItemCode == (int)AF.CraftItemType.magic)
            gearnum = int.Parse(AF.User.user.Temp[int.Parse(AF.User.user.CraftList[0][ItemCode * 4 + ItemID])][0]);
        else
            gearnum = GearID;



        // Only the first staff branch that matches applies, because each later branch is an
        // else-if.
        float LukRate = AF.fomula.LukRateCalculate(StaffID);


        //craft skill!
        if (StaffID == 5 && ItemCode == (int)AF.CraftItemType.forge)//Skilled in armor.
            LukRate *= 1.15f;
        else if (StaffID == 11 && (ItemCode == (int)AF.CraftItemType.forge || ItemCode == (int)AF.CraftItemType.handwork) && gearnum >= AF.GearCode[(int)AF.GearType.Head] && gearnum < AF.GearCode[(int)AF.GearType.Body])//Mr. Armor, allways makes armor good.
            LukRate *= 1.2f;
        else if(StaffID == 12 && ItemCode == (int)AF.CraftItemType.magic)//MS, make astor!
            LukRate *= 1.1f;
        else if (StaffID == 14 && ItemCode == (int)AF.CraftItemType.handwork)//RED
            LukRate *= 1.15f;
        else if (StaffID == 48)
            LukRate *= 1.1f;
        else if (StaffID == 28)
        {
            if (gearnum >= AF.GearCode[(int)AF.GearType.Accessory] && gearnum < AF.GearCode[(int)AF.GearType.ItemStart])
                LukRate *= 1.1f;
        }
        else if (StaffID == 39)
        {
            if(gearnum >= AF.GearCode[(int)AF.GearType.staff] && gearnum < AF.GearCode[(int)AF.GearType.Shield])
                LukRate *= 1.1f;
        }
        else if (StaffID == 46)
        {
            // This range uses raw GearCode indices 5 and 6 instead of GearType names.
            if (gearnum >= AF.GearCode[5] && gearnum < AF.GearCode[6])
                LukRate *= 1.15f;
        }




        //Good in Weapon!
        if (gearnum < AF.GearCode[(int)AF.GearType.Shield] && gearnum >= AF.GearCode[(int)AF.GearType.staff])
        {
            // Gear ranges run from each GearCode entry up to, but not including, the next one.
            // Weapons get WeaponAdd, then OnhandAdd when Gear column 16 is "1" and TwohandAdd
            // otherwise.
            LukRate *= csi.WeaponAdd;
            if (AF.Sys.Gear()[gearnum][16] == 1.ToString()) {
                LukRate *= csi.OnhandAdd;
            } else {
                LukRate *= csi.TwohandAdd;
            }

        } else if (gearnum < AF.GearCode[(int)AF.GearType.Accessory] && gearnum >= AF.GearCode[(int)AF.GearType.Shield]) {
            // Shields, helmets and body gear get GearAdd and then one bonus for their slot.
            // Anything from Body up to Accessory counts as body gear.
            LukRate *= csi.GearAdd;
            if (gearnum < AF.GearCode[(int)AF.GearType.Head] && gearnum >= AF.GearCode[(int)AF.GearType.Shield]) {
                LukRate *= csi.SheldAdd;
            } else if (gearnum < AF.GearCode[(int)AF.GearType.Body] && gearnum >= AF.GearCode[(int)AF.GearType.Head]) {
                LukRate *= csi.HeadAdd;
            } else {
                LukRate *= csi.BodyAdd;
            }

        } else if (gearnum < AF.GearCode[(int)AF.GearType.ItemStart] && gearnum >= AF.GearCode[(int)AF.GearType.Accessory])
        {
            LukRate *= csi.AccessaryAdd;
        }

        // Luck is capped at 2. Values above 1.2 play the success effect and values below 0.7 count
        // as a failure; anything in between shows no effect.
        if (LukRate > 2)
            LukRate = 2;
        if (LukRate > 1.2f) {
            Instantiate(AF.item.Partical_Shop[1], LP.transform.position, Quaternion.identity);
            GameObject AudioS = Instantiate(AF.item.AudioShop[1], LP.transform.position, Quaternion.identity);
            AF.MC.PlayAudio(AudioS.GetComponent<AudioSource>());
        } else if(LukRate < 0.7f)
        {
            CheckFailAchievement();
            Instantiate(AF.item.Partical_Shop[2], LP.transform.position + new Vector3(0, 10), Quaternion.identity);
            GameObject AudioS = Instantiate(AF.item.AudioShop[2], LP.transform.position, Quaternion.identity);
            AF.MC.PlayAudio(AudioS.GetComponent<AudioSource>());
        }


        SetWorkingAnimate(false);

        if (ItemCode == (int)AF.CraftItemType.magic) {//Magic
            gear = new GearClass();

            //Find the last Element!
            int LastElementID = int.Parse(AF.User.user.CraftList[0][ItemCode * 4 + ItemID]);
            AF.UI_s.PutTempInGear(ref gear, LastElementID);

            // gearnum now becomes the element gear ID, so the experience at the end uses the
            // element's workload.
            gearnum = int.Parse(AF.User.user.Temp[LastElementID][10]);
            gear.magic = gearnum - 1000;

            int magicnum = 1;
            AF.UI_s.deleteGearInTemp(LastElementID);

            // The magic value is folded into the range 1 to 6, and magicnum counts the wraps. For
            // example, element 1009 gives magic 9, which becomes 3 with magicnum 2.
            while (gear.magic > 6) {
                gear.magic -= 6;
                magicnum++;
            }

            // Accessories and gear IDs 801 to 849 use the ring formula, and everything else uses
            // MATKcalculate. The station's ShopItem value minus one is passed, which is the same
            // value CalculateEXP switches on.
            if((gear.gearID >= AF.GearCode[(int)AF.GearType.Accessory] && gear.gearID < AF.GearCode[(int)AF.GearType.ItemStart]) || (gear.gearID >= 801 && gear.gearID < 850))
                AF.fomula.RingSecondCalculate(gear.gearID, StaffID, int.Parse(AF.User.user.ShopItem[ItemID][ItemCode]) - 1, LukRate, ref gear.mATK_min, ref gear.mATK_max, magicnum, this);
            else
                AF.fomula.MATKcalculate(gear.gearID, StaffID, int.Parse(AF.User.user.ShopItem[ItemID][ItemCode]) - 1, LukRate, ref gear.mATK_min, ref gear.mATK_max, magicnum, this);

            // crafter is set before the gear is named and priced, because both calls take the
            // finished gear by ref.
            gear.crafter = StaffID;
            AF.fomula.GearNameSetter(ref gear);
            AF.fomula.PriceCalculate(ref gear);
            //Change info
            string GearName = AF.fomula.GearNameGenerater(gear);



            AF.MC.RenewInfoColor(AF.User.user.Stuff[StaffID][0] + AF.MC.GetString(87) + GearName + "!", AF.MagicColor[gear.magic - 1] / 255);


            //Put new gear into Storage!
            int storageMax = AF.User.user.storage;
            int nowstorage = AF.User.user.Storage.Count;
            // When storage has room, the gear is stored and the queue advances. Otherwise it is
            // parked in Temp under this station and row 0 stays filled until TryPutTempInStorage
            // moves it out.
            if (storageMax > nowstorage)//Has an empty storage!
            {
                AF.UI_s.PutGearInStorage(gear);
                //Item plus animation
                CreateItemPlus(gear.gearID, 1, gear.magic, false);
                Reorder_CraftList();
            }
            else  //no empty storage, leave the gear in Temp, and let player decide.
            {
                AF.UI_s.PutGearInTemp(gear, ItemID, ItemCode);
                AF.MC.RenewInfoColor(AF.MC.GetString(287), Color.red);
            }


            //Achievement
            AF.ach.SetMatk(gear.mATK_max);
        } else {

            // IDs from staff up to ItemStart, or above GearCode[12], become gear. All other IDs
            // are treated as gathered materials.
            if ((GearID >= AF.GearCode[(int)AF.GearType.staff] && GearID < AF.GearCode[(int)AF.GearType.ItemStart]) || GearID > AF.GearCode[12])//Non- Accessory
            {
                gear = new GearClass();
                gear.gearID = GearID;
                CheckGearAchievement(gear.gearID);

                gearnum = GearID;
                //ATK MINMAX
                if((gear.gearID >= AF.GearCode[(int)AF.GearType.Accessory] && gear.gearID < AF.GearCode[(int)AF.GearType.ItemStart]) || (gear.gearID >= 801 && gear.gearID < 850))
                    AF.fomula.RingFirstCalculate(GearID, StaffID, int.Parse(AF.User.user.ShopItem[ItemID][ItemCode]) - 1, LukRate, ref gear.ATKmin, ref gear.ATKmax, this);
                else
                    AF.fomula.ATKcalculate(GearID, StaffID, int.Parse(AF.User.user.ShopItem[ItemID][ItemCode]) - 1, LukRate, ref gear.ATKmin, ref gear.ATKmax, this);

                gear.crafter = StaffID;
                AF.fomula.GearNameSetter(ref gear);
                AF.fomula.PriceCalculate(ref gear);
                //Change info
                string GearName = AF.fomula.GearNameGenerater(gear);
                // String 86 here is the crafted message, while magic results use string 87 with a
                // colour.
                AF.MC.RenewInfo(AF.User.user.Stuff[StaffID][0] + AF.MC.GetString(86) + GearName + "!");

                //Put new gear into temp.
                //storage:
                int storageMax = AF.User.user.storage;
                int nowstorage = AF.User.user.Storage.Count;
                if (storageMax > nowstorage)//Has an empty storage!
                {
                    AF.UI_s.PutGearInStorage(gear);
                    //Item plus animation
                    CreateItemPlus(gear.gearID, 1, 0, false);
                    Reorder_CraftList();
                }
                else  //no empty storage.
                {
                    AF.UI_s.PutGearInTemp(gear, ItemID, ItemCode);
                    AF.MC.RenewInfoColor(AF.MC.GetString(287), Color.red);
                }


                //Achievement
                AF.ach.SetAtk(gear.ATKmax);

                //tutorial
                if (AF.User.user.tutorial == 4)
                {
                    AF.MC.StopShowingTutor();
                    AF.MC.ShowTutorial(10, 11);
                    AF.UI_s.tutorial(3);

                }
            } else {
                gearnum = GearID;
                //Non crafted Gear
                int AddUpMaterial = 0;
                int AddUpStone = 0;
                //Calculate material number!
                AF.fomula.MaterialQuantityCalculate(StaffID, int.Parse(AF.User.user.ShopItem[ItemID][ItemCode]) - 1, LukRate, ref AddUpMaterial, ref AddUpStone, this);

                if (StaffID == 9) {
                    // Random.Range(0, 100) with ints returns 0 to 99, so <= 66 adds one extra
                    // material 67 times in 100. For staff 51 below, <= 30 gives a 31 in 100
                    // chance.
                    if (GearID >= 726 && GearID <= 736)
                        if (Random.Range(0, 100) <= 66)
                            AddUpMaterial++;
                } else if (StaffID == 51) {
                    if (GearID >= 201 && GearID <= 212)
                        if (Random.Range(0, 100) <= 30)
                            AddUpMaterial++;
                }

                AF.User.user.Material[GearID] += AddUpMaterial;
                //Item plus animation
                CreateItemPlus(GearID, AddUpMaterial, 0, false);

                // Gear column 11 names the material that receives the stones.
                int ExtraID = int.Parse(AF.Sys.Gear()[GearID][11]);
                AF.User.user.Material[ExtraID] += AddUpStone;
                if (AddUpStone > 0) {
                    // The stone popup appears 0.5 s after the main one. The item names come from
                    // the Gear column offset by LanguageSetting.
                    StartCoroutine( CreateItemPlusDelay(ExtraID, AddUpStone, 0, true) );
                    AF.MC.RenewInfo(AF.User.user.Stuff[StaffID][0] + AF.MC.GetString(86) + AddUpMaterial.ToString() + AF.MC.GetString(88) + AF.Sys.Gear()[GearID][1 + AF.LanguageSetting] + AF.MC.GetString(89) + AddUpStone.ToString() + AF.MC.GetString(88) + AF.Sys.Gear()[ExtraID][1 + AF.LanguageSetting] + "!");                                       
                } else {                    
                    AF.MC.RenewInfo(AF.User.user.Stuff[StaffID][0] + AF.MC.GetString(86) + AddUpMaterial.ToString() + AF.MC.GetString(88) + AF.Sys.Gear()[GearID][1 + AF.LanguageSetting] + "!");
                }
                // Materials need no storage slot, so the queue always advances here.
                Reorder_CraftList();

                if (AF.UI_s.Craft_UI.activeSelf && AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemCode < (int)AF.CraftItemType.magic) {
                    AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().DisplayGear(AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().DisplayingGearID);
                    AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().AvailableGearDisplay.ResetButtonsColor();
                }

                // Column 12 of row 10 falls on the first magic station's auto slot, which
                // CheckAuto never uses, so it serves as a switch. When it is "1", every idle
                // station tagged CraftItem that has Auto on gets another try through StartWorking.
                if (AF.User.user.CraftList[10][12] == 1.ToString()) {
                    GameObject[] ResetCrafts = GameObject.FindGameObjectsWithTag("CraftItem");
                    foreach (GameObject r in ResetCrafts) {
                        if (r.gameObject.GetComponent<CraftControl>().crafting == false && r.gameObject.GetComponent<CraftControl>().Auto >= 0) {
                            r.gameObject.GetComponent<CraftControl>().StartWorking();
                        }
                    }
                }
            }

        }


        //Audio
        GameObject AudioB = Instantiate(AF.item.AudioShop[0], LP.transform.position, Quaternion.identity);
        AF.MC.PlayAudio(AudioB.GetComponent<AudioSource>());

        // Experience is worked out from gearnum, which is the element gear for magic results.
        GetEXP(CalculateEXP(gearnum), false);
    }

    //Display Craft UI movement function!
    public void CrafteUIDisplay()
    {
        // The target fields are set before Reset, so the UI rebuilds for this station.
        AF.UI_s.Craft_UI.SetActive(true);
        //Focusing on the current craft item.
        AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().CC = gameObject.GetComponent<CraftControl>();
        AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemCode = ItemCode;
        AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().ItemID = ItemID;
        AF.UI_s.Craft_UI.GetComponent<CraftUIControl>().Reset();
    }

    //Put Things into CraftList!
    public void PutNewThingsIntoCraft(int gearID, int elementID)
    {
        // Stations without staff ignore new jobs.
        if (staff == null)
            return;

        int CraftListNum = 0;
        if (ItemCode == (int)AF.CraftItemType.magic) {
            //Move to InTemp first.
            int tempID = 0;
            // Magic moves the storage gear and its element into Temp, and the queue then holds the
            // Temp index instead of a gear ID.
            AF.UI_s.PutStorageInTempForMagic(gearID, elementID, ref tempID);
            //Put into CraftList
            CraftListNum = GetCraftListNum();
            AF.User.user.CraftList[CraftListNum][ItemCode * 4 + ItemID] = tempID.ToString();
        } else {
            CraftListNum = GetCraftListNum();
            AF.User.user.CraftList[CraftListNum][ItemCode * 4 + ItemID] = gearID.ToString();
        }
        // A job written to row 0 starts at once. A job written to a later row waits for
        // Reorder_CraftList.
        if (CraftListNum == 0)
            SetCraftingItem();
    }

    //When finding out there is an extra space in the Storage (when doesn't have enough space)
    public void TryPutTempInStorage()
    {
        // Furnace results never go to Temp, so there is nothing to move.
        if (ItemCode == (int)AF.CraftItemType.furnace)
            return;

        if (!AF.UI_s.CheckGearInTemp(ItemID, ItemCode))
            return;

        int storageSize = AF.User.user.storage;
        int nowstorage = AF.User.user.Storage.Count;

        if (storageSize <= nowstorage)
            return;

        AF.UI_s.PutTempInStorage(ItemID, ItemCode);
        // Moving the gear frees row 0's job, and the shift then starts the next job.
        Reorder_CraftList();
    }

    public void TryFindSpaceInstorage() {
        // Only forge, craft table and magic stations can have gear parked in Temp.
        if (ItemCode == (int)AF.CraftItemType.furnace || ItemCode >= (int)AF.CraftItemType.advanture)
            return;
        if(AF.UI_s.CheckGearInTemp(ItemID, ItemCode))
            TryPutTempInStorage();
    }






    //Create ItemPlus animation!
    void CreateItemPlus(int GEARID, int number, int magic, bool special)
    {
        // The popup spawns at the station's Base position and is parented to the UI. Magic is
        // counted from 1, so 0 means no outline. special turns the text green, which is used for
        // stones.
        GameObject ItemCloneP = Instantiate(AF.UI_s.ItemPlusPrefab, Base.transform.position, Quaternion.identity);
        ItemCloneP.transform.SetParent(AF.UI_s.transform);
        ItemCloneP.GetComponentInChildren<SpriteRenderer>().sprite = AF.item.GearList[GEARID];
        ItemCloneP.GetComponentInChildren<Text>().text = "+ " + number.ToString();
        if (magic > 0) {
            ItemCloneP.GetComponentInChildren<SpriteOutline>().enabled = true;
            ItemCloneP.GetComponentInChildren<SpriteOutline>().color = AF.MagicColor[magic - 1] / 255;

        }
        if (special) {
            ItemCloneP.GetComponentInChildren<Text>().color = Color.green;
        }
    }
    //Create delayed ItemPlus animation!
    IEnumerator CreateItemPlusDelay(int GEARID, int number, int magic, bool special)
    {
        yield return new WaitForSeconds(0.5f);
        CreateItemPlus(GEARID, number, magic, special);
    }


    //calculate the exp that the staff gets.
    private int CalculateEXP(int gearID)
    {
        int EXP = 0;

        // The base is 1, 4 or 9 for ShopItem values 1, 2 and 3 or more. The workload is divided by
        // 5 in integers before multiplying. For example, workload 23 with base 9 gives 9 * 4 = 36,
        // and any workload under 5 gives 0.
        switch (int.Parse(AF.User.user.ShopItem[ItemID][ItemCode]) - 1)
        {
            case 0:
                EXP = 1;
                break;
            case 1:
                EXP = 4;
                break;
            default:
                EXP = 9;
                break;
        }
        EXP *= int.Parse(AF.Sys.Gear()[gearID][(int)(AF.GearSyS.GearWorkload)]) / 5;
        //skill related add up!
        List<int> staffskills = AF.StaffDB.StaffSkills(this.StaffID);
        // Skills 519 to 521 stack, and the result is truncated after each one.
        if (staffskills.Contains(519))
            EXP = (int)(EXP * 1.1f);
        if (staffskills.Contains(520))
            EXP = (int)(EXP * 1.2f);
        if (staffskills.Contains(521))
            EXP = (int)(EXP * 1.3f);

        return EXP;

    }


    //EXP mechanism!
    public void GetEXP(int exp, bool Shared) {
        if (staff == null)
            return;
        // The staff is given the full amount either way. Only unshared experience is offered to
        // ShareCraftEXP; passing true skips that step.
        if (!Shared) {
            List<int> staffskills = AF.StaffDB.StaffSkills(this.StaffID);
            //Share Craft EXP with other staffs!
            if (staffskills.Contains(525) || staffskills.Contains(526) ||
                staffskills.Contains(527)) {
                AF.MC.ShareCraftEXP(this, exp, staffskills);
            }
        }

        StartCoroutine(CreateAttributeAdd(exp));
    }

    IEnumerator CreateAttributeAdd(int AddPoint)
    {
        int AtrributeID = 0;
        // Attribute IDs index Stuff columns, with ID * 2 + 1 for the value and ID * 2 + 2 for
        // stored experience. Any ItemCode not listed keeps ID 0.
        switch (ItemCode)//these attributes follow the {id} in lang. files. 
        {
            case (int)AF.CraftItemType.furnace://Furnace
                AtrributeID = 4;//charisma
                break;
            case (int)AF.CraftItemType.forge://Forge
                AtrributeID = 1;//dexterity
                break;
            case (int)AF.CraftItemType.handwork:
                AtrributeID = 2;//intelligence
                break;
            case (int)AF.CraftItemType.magic:
                AtrributeID = 3;//confidence.
                break;
        }

        int exp = int.Parse(AF.User.user.Stuff[StaffID][AtrributeID * 2 + 2]);
        int attribute = int.Parse(AF.User.user.Stuff[StaffID][AtrributeID * 2 + 1]);

        // An attribute already at 999 gains nothing, and its stored experience is left untouched.
        if (attribute >= 999)
            yield break;

        int expLeft = exp + AddPoint;
        int RealAdd = 0;

        // Each level costs Exp(attribute) at the current value. For example, 5 stored plus 20
        // added with a flat cost of 10 gives two levels and keeps 5 left over. The value never
        // ends above 999.
        while (expLeft >= AF.fomula.Exp(attribute))
        {
            expLeft -= AF.fomula.Exp(attribute);
            attribute++;
            RealAdd++;

            if (attribute >= 999)
            {
                attribute = 999;
            }
        }

        // Leftover experience is always saved, but the attribute is written only when at least one
        // level was gained.
        AF.User.user.Stuff[StaffID][AtrributeID * 2 + 2] = expLeft.ToString();


        if (RealAdd > 0)
        {
            AF.User.user.Stuff[StaffID][AtrributeID * 2 + 1] = attribute.ToString();

            CheckStuffAchievement(attribute);
            if (attribute == 999)
                CheckStuffAchievementAllAttribute(StaffID);

            // The attribute popup appears one second later, so it follows the result popups. Its
            // label is string AtrributeID + 314.
            yield return new WaitForSeconds(1);

            GameObject CreateP = Instantiate(AF.item.AttributeAdd, Base.transform.position, Quaternion.identity);
            CreateP.transform.SetParent(AF.UI_s.transform);

            CreateP.GetComponent<Text>().text = AF.MC.GetString(AtrributeID + 314);
            CreateP.transform.Find("Text").GetComponent<Text>().text = "+" + RealAdd.ToString();

        }


    }

    //action animate to boss!
    public void SetWorkingAnimate(bool start)
    {
        // reset starts a station's animation and close stops it. Each station type needs its own
        // animator component on this object.
        if (start)
        {
            switch (ItemCode)
            {
                case (int)AF.CraftItemType.furnace:
                    GetComponent<FurnaceAnimator>().reset();
                    break;
                case (int)AF.CraftItemType.forge:
                    GetComponent<ForgeAnimator>().reset();
                    break;
                case (int)AF.CraftItemType.handwork:
                    GetComponent<CraftTableAnimator>().reset();
                    break;
                case (int)AF.CraftItemType.magic:
                    GetComponent<MagicAnimator>().reset();
                    break;
                case (int)AF.CraftItemType.advanture:
                    GetComponent<HayAnimator>().reset();
                    break;
            }
        }
        else
        {
            switch (ItemCode)
            {
                case (int)AF.CraftItemType.furnace:
                    GetComponent<FurnaceAnimator>().close();
                    break;
                case (int)AF.CraftItemType.forge:
                    GetComponent<ForgeAnimator>().close();
                    break;
                case (int)AF.CraftItemType.handwork:
                    GetComponent<CraftTableAnimator>().close();
                    break;
                case (int)AF.CraftItemType.magic:
                    GetComponent<MagicAnimator>().close();
                    break;
                case (int)AF.CraftItemType.advanture:
                    GetComponent<HayAnimator>().close();
                    break;
            }
        }
    }

    public void SetAdvanture(int AdvID)
    {
        // Stores the adventure ID and starts the hay animation. No craft timing is involved.
        GetComponent<AdvantureControl>().AdvID = AdvID;
        SetWorkingAnimate(true);
    }

    public void CheckCraftList()
    {
        // This promotes row 1 only when row 0 is empty. Reorder_CraftList leaves row 0 filled, so
        // it does not loop.
        if (int.Parse(AF.User.user.CraftList[0][ItemCode * 4 + ItemID]) == 0 && int.Parse(AF.User.user.CraftList[1][ItemCode * 4 + ItemID]) != 0)
        {
            this.Reorder_CraftList();
        }

    }

    private int GetCraftListNum()
    {
        // Returns one past the last occupied row among 0 to 9, or 0 when all are empty. For
        // example, rows 0 and 1 filled give 2, and only row 3 filled gives 4.
        int CraftListNum = 0;
        for (int i = 0; i <= 9; i++)
        {
            if (AF.User.user.CraftList[i][ItemCode * 4 + ItemID] != 0.ToString())
            {
                CraftListNum = i + 1;
            }
        }
        return CraftListNum;
    }

    //achievement system.
    void CheckCraftAchievement()
    {
        AF.ach.SetStatCraft(1);
    }

    void CheckFailAchievement()
    {
        AF.ach.SetAchfail(1);
    }
    void CheckGearAchievement(int gearID)
    {
        // A fixed set of gear IDs each unlock one achievement the first time they are crafted
        // here. Other IDs do nothing.
        switch (gearID)
        {
            case 331://short sword
                AF.MC.UnlockAchievement(61);
                break;

            case 516://bronz armor
                AF.MC.UnlockAchievement(62);
                break;
            case 581://bronz shield
                AF.MC.UnlockAchievement(63);
                break;
            case 631:
                AF.MC.UnlockAchievement(64);
                break;

            case 332:
                AF.MC.UnlockAchievement(66);
                break;
            case 517:
                AF.MC.UnlockAchievement(67);
                break;
            case 582:
                AF.MC.UnlockAchievement(68);
                break;
            case 632:
                AF.MC.UnlockAchievement(69);
                break;

        }
    }

    private void CheckStuffAchievement(int attributeValue)
    {
        // The thresholds add up, so a value of 200 unlocks achievements 4, 5 and 6.
        if (attributeValue >= 50)
            AF.MC.UnlockAchievement(4);
        if (attributeValue >= 100)
            AF.MC.UnlockAchievement(5);
        if (attributeValue >= 200)
            AF.MC.UnlockAchievement(6);
        if (attributeValue >= 500)
            AF.MC.UnlockAchievement(7);
        if (attributeValue >= 999)
            AF.MC.UnlockAchievement(8);
    }

    private void CheckStuffAchievementAllAttribute(int stuffID)
    {
        // Columns 3, 5, 7, 9 and 11 are the values of attributes 1 to 5. Achievement 9 needs all
        // of them at 999.
        if (int.Parse(AF.User.user.Stuff[stuffID][3]) == 999 && int.Parse(AF.User.user.Stuff[stuffID][5]) == 999 &&
           int.Parse(AF.User.user.Stuff[stuffID][7]) == 999 && int.Parse(AF.User.user.Stuff[stuffID][9]) == 999
           && int.Parse(AF.User.user.Stuff[stuffID][11]) == 999)
            AF.MC.UnlockAchievement(9);
    }
}
