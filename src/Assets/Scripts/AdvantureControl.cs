/*
 * Runs one automated adventure for a staff member in a single shop slot: Reset reads the
 * adventure's data row, rolls ten encounter codes into AdvObjects, spawns matching sprites and a
 * scrolling background, and starts the Actions coroutine. Actions then walks the ten slots in
 * turn, while Update slides the staff, the encounter objects and the background by interpolating
 * between fixed ItemLocations. Each step waits for a tag-specific coroutine, such as
 * FightPreparation for enemies, before it advances position, until position reaches 10 or MoveBack
 * diverts it. The fields here are shared state between the coroutine, which sets flags and
 * position, and Update, which reads them every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class AdvantureControl : MonoBehaviour
{
    public List<string> AdvantureData;//冒險資料

    private Vector3 ScreenPosition;//螢幕差
    /// <summary>
    /// Interpolation parameter for the staff walk; Update adds movespeed*deltaTime to it and
    /// Vector3.Lerp clamps it, so once it passes 1 the staff stays at the end point.
    /// </summary>
    private float stuff_move;//員工移動計時
    /// <summary>
    /// Index of the encounter being handled, from 0 up to 10; it also decides which GOs have slid
    /// off screen and how far the background has scrolled.
    /// </summary>
    private int position;//目前位置
    /// <summary>
    /// Slot offsets relative to the adventure base; GOs[a] starts at ItemLocations[a+2] and moves
    /// one index left per step, so at least 12 entries are read.
    /// </summary>
    public List<Vector3> ItemLocations;//位置
    /// <summary>
    /// Interpolation parameter for the encounter and background slide, reset to 0 at the start of
    /// every step.
    /// </summary>
    private float other_move;//其他事情移動計時
    private StaffClass CurrentStaff;//當前員工
    private StaffClass CurrentEnemy;//當前敵人
    public int staffID;//員工ID
    private int itemID;//冒險位置ID
    /// <summary>
    /// Ten encounter codes, one per slot: 0-4 pick a regular enemy column, 5 and 6 pick the boss
    /// ids in data columns 24 and 25, and higher values are compared against AF.AdvCode thresholds.
    /// </summary>
    public List<int> AdvObjects;//冒險內容
    public int assistItem;//輔助物品
    /// <summary>
    /// The six rate fields below are relative weights in AdvObjectsAdd, not percentages; only their
    /// share of the total matters.
    /// </summary>
    public float enemyrate;
    public float minerate;
    public float treerate;
    public float chestrate;
    public float mimicorate;
    public float foodrate;

    public int AdvID;//冒險ID
    private GameObject Staff;//員工
    /// <summary>
    /// Spawned encounter objects, kept index-aligned with AdvObjects so GOs[position] is the one
    /// the staff currently faces.
    /// </summary>
    public List<GameObject> GOs;//其他物件
    /// <summary>
    /// Offset of the background locator from the adventure base, captured once in CreateBGs so
    /// Update can scroll relative to it.
    /// </summary>
    private Vector3 BGposition;//背景的位置
    private List<GameObject> BGs;//背景
    private bool moveStaff;//開始動
    private bool moveOthers;//開始動
    private bool movebackStaff;//後退動
    public bool MoveBack;//後退
    public List<int> Inventory;//冒險取得物品

    CharacterAnimator characterAnimator;
    public GameObject Item_prefab;
    List<GameObject> ItemDisplay;

    public int JP;

    UI_advanture UA;

    /// <summary>
    /// Collects spawned effect objects such as the shock markers.
    /// </summary>
    public List<GameObject> Prefabs;
    public GameObject MyStaffStatus;
    public GameObject Partical;

    public bool StaffAct;

    /// <summary>
    /// Each flag drives its own interpolation; Actions sets and clears them, and this method only
    /// reads them, so the moves last as long as Actions waits.
    /// </summary>
    void Update()
    {
        if (moveStaff)
        {
            stuff_move += movespeed * Time.deltaTime;
            Staff.transform.position = UA.AdvantureBase[itemID].transform.position + Vector3.Lerp(StaffPosition_origin + ScreenPosition, StaffPosition_normal + ScreenPosition, stuff_move);
        }
        if (movebackStaff)
        {
            stuff_move += movespeed * Time.deltaTime;
            // Walking back ends 40 units further left than the origin.
            Staff.transform.position = UA.AdvantureBase[itemID].transform.position + Vector3.Lerp(StaffPosition_normal + ScreenPosition, StaffPosition_origin + ScreenPosition - new Vector3(40, 0, 0), stuff_move);
        }
        if (moveOthers)
        {
            other_move += movespeed * Time.deltaTime;
            // A fixed count of 10 means GOs must hold ten entries, which CreateObjects provides.
            for (int a = 0; a < 10; a++)
            {
                // Destroys objects two or more slots behind the current one; at position 4,
                // GOs[0], GOs[1] and GOs[2] are destroyed, and GOs[3] slides from ItemLocations[2]
                // to ItemLocations[1].
                if (1 + a - position < 0)
                {
                    Destroy(GOs[a]);
                }

                if (GOs[a] != null)
                {
                    // Every surviving object moves one slot left per step; for example, at
                    // position 3 GOs[5] goes from ItemLocations[5] to ItemLocations[4], so the
                    // current GOs[position] always ends at ItemLocations[2].
                    GOs[a].transform.position = UA.AdvantureBase[itemID].transform.position + Vector3.Lerp(ItemLocations[3 + a - position] + ScreenPosition, ItemLocations[2 + a - position] + ScreenPosition, other_move);
                }
            }

            for (int m = 0; m < BGs.Count; m++)
            {
                // The background scrolls 128 units left per step, from -128*(position-1) to
                // -128*position; at position 3 that is -256 to -384. Each pass of the loop writes
                // the same value.
                UA.BGsLocator[itemID].transform.position = UA.AdvantureBase[itemID].transform.position + Vector3.Lerp(BGposition + new Vector3(-128 * (position - 1), 0, 0), BGposition + new Vector3(-128 * position, 0, 0), other_move);
            }
        }
    }

    /// <summary>
    /// Sets up a new run. The order matters: ScreenPosition must exist before objects are placed,
    /// CurrentStaff must be loaded before LocateAdvObjects checks its skills, and AdvantureData
    /// must be read before anything indexes it.
    /// </summary>
    public void Reset()//重置
    {
        if (AF.User.user.tutorial == 9)
        {
            AF.UI_s.tutorial(7);
        }
        CheckAdvAchievement();

        itemID = GetComponent<CraftControl>().ItemID;
        MoveBack = false;
        Prefabs = new List<GameObject>();
        UA = AF.UI_s.Adv_UI.GetComponent<UI_advanture>();
        // Registers this controller in the UI so the slot's controls can reach it by item id.
        UA.ACs[GetComponent<CraftControl>().ItemID] = this;
        UA.Mission_text[itemID].gameObject.SetActive(false);
        UA.Button_text[itemID].text = AF.MC.GetString(119);//回家
        UA.win[itemID] = true;

        ItemDisplay = new List<GameObject>();

        JP = 0;

        LocateScreenPosition();//找螢幕位置
        staffID = GetComponent<CraftControl>().StaffID;
        GetComponent<CraftControl>().bar.SetActive(true);
        // craft_rate starts at 0 and gains 0.1 per completed step in Actions, so it works as the
        // progress of the ten slots.
        GetComponent<CraftControl>().craft_rate = 0;
        GetComponent<CraftControl>().bar1.SetActive(true);
        GetComponent<CraftControl>().bar1_rate.transform.localScale = new Vector3(1, 1, 1);
        GetComponent<CraftControl>().bar1_rate.GetComponent<SpriteRenderer>().color = Color.green;
        StartCoroutine(ShowText(AF.MC.GetString(72)));//開始冒險

        Staff = GetComponent<CraftControl>().staff;
        characterAnimator = Staff.GetComponent<CharacterAnimator>();

        itemID = gameObject.GetComponent<CraftControl>().ItemID;
        // Column 11 of the shop item is the assist item id stored as text; the string "0" means
        // none, and int.Parse throws on any other non-numeric text.
        if (AF.User.user.ShopItem[itemID][11] != 0.ToString())
        {
            assistItem = int.Parse(AF.User.user.ShopItem[itemID][11]);
        }
        else
        {
            assistItem = 0;
        }

        CurrentStaff = new StaffClass();
        AF.StaffDB.PutDBinStaff(ref CurrentStaff, staffID);

        AdvantureData = new List<string>();
        // The adventure's row of text columns; later code reads enemy ids from 5-9, boss ids from
        // 24-25, rates from 26-27 and mine and tree indexes from 28-29.
        AdvantureData = AF.Sys.ReadLineNew(AdvID, AF.Sys.Adv());

        AF.MC.RenewInfo(CurrentStaff.PlainName + AF.MC.GetString(275) + AdvantureData[1 + AF.LanguageSetting]);
        RestoreRates();
        AF.RS.RenewAdvantureControl(this, CurrentStaff);
        AdvObjects = new List<int>();
        // Fills AdvObjects through the ref parameter; it must hold ten codes before CreateObjects,
        // which indexes slots 0-9.
        LocateAdvObjects(ref AdvObjects);//找冒險物品跟敵人

        UA.Advanture[itemID].SetActive(true);
        RenewStaff();
        CreateObjects();
        CreateBGs();

        // position is set to 0 only after all objects exist, because the first Actions pass reads
        // it immediately.
        position = 0;
        Inventory = new List<int>();
        StartCoroutine(Actions());
    }

    /// <summary>
    /// One step of the run. The coroutine does not loop; it starts a fresh copy of itself at the
    /// end, so each step is a new coroutine instance.
    /// </summary>
    private IEnumerator Actions()
    {
        // At step 0 the staff walks in from the origin over 2.5 seconds and then acts on GOs[0]
        // without any scrolling.
        if (position == 0)
        {
            stuff_move = 0;

            characterAnimator.Animate_start(1f, "right");
            moveStaff = true;
            yield return new WaitForSeconds(2.5f);
        }
        else if (position == 10)
        {
            // After the tenth encounter Success ends the chain, and no further Actions is started.
            Success();
            yield break;
        }
        // MoveBack is checked only between steps, so a retreat takes effect after the current
        // encounter finishes. StopAllCoroutines also stops any running ShowText before the retreat
        // coroutine starts.
        if (MoveBack)
        {
            StopAllCoroutines();
            StartCoroutine(MoveBackCoroutine());
            yield break;
        }
        // Every middle step scrolls the world for 2.5 seconds instead of moving the staff.
        if (position != 10 && position != 0)
        {
            characterAnimator.Animate_start(1f, "right");

            other_move = 0;
            moveOthers = true;
            yield return new WaitForSeconds(2.5f);
        }

        moveStaff = false;
        moveOthers = false;
        // Marks the slot as busy while the encounter resolves.
        UA.actAvailable[itemID] = false;
        characterAnimator.Animate_start(1f, "right_still");

        GameObject go = Instantiate(AF.item.Shock, Staff.transform.position + new Vector3(0, 40, 0), Quaternion.identity);
        Prefabs.Add(go);

        go.transform.parent = Staff.transform;
        // The action is chosen by the prefab's tag; an object with any other tag is passed with no
        // action, and position still advances.
        if (GOs[position].tag == "enemy")
        {
            yield return StartCoroutine(FightPreparation());
        }
        else if (GOs[position].tag == "mine")
        {
            yield return StartCoroutine(mineAct());
        }
        else if (GOs[position].tag == "tree")
        {
            yield return StartCoroutine(treeAct());
        }
        else if (GOs[position].tag == "chest")
        {
            yield return StartCoroutine(chestAct());
        }
        else if (GOs[position].tag == "food")
        {
            yield return StartCoroutine(foodAct());
        }

        position++;
        // Ten steps of 0.1 bring the bar to about 1.0 at position 10.
        GetComponent<CraftControl>().craft_rate += 0.1f;

        StartCoroutine(Actions());
        yield break;
    }

    /// <summary>
    /// Rolls nine random slots, then may fill the tenth from the tutorial or the assist item, and
    /// rolls it at random only if it is still empty. Codes 5 and 6 go straight to the boss columns
    /// 24 and 25.
    /// </summary>
    private void LocateAdvObjects(ref List<int> AdvObjects)//找出冒險裏有甚麼
    {//0~4:敵人 5:礦石 6:樹 7:寶箱 8:擬態怪 9:食物
        // Rolled once, before any skill bonus, and used only for the tenth slot; the range is 0 to
        // 99.
        int rand = UnityEngine.Random.Range(0, 100);
        int treerandrate = int.Parse(AdvantureData[26]);
        int chestrandrate = int.Parse(AdvantureData[27]);
        int bossID = int.Parse(AdvantureData[24]);
        int chestboss = int.Parse(AdvantureData[25]);

        //检验技能
        if (CurrentStaff.skills.Contains(309))
        {
            // Raises the chance that the tenth slot becomes code 5.
            treerandrate += 20;
        }
        if (CurrentStaff.skills.Contains(310))
        {
            chestrandrate += 20;
        }
        if (CurrentStaff.StaffID == 42)
        {
            chestrandrate += 20;
        }


        for (int a = 0; a < 9; a++)
        {
            AdvObjectsAdd(ref AdvObjects);
        }

        // A forced tenth slot: in this tutorial state on adventure 29 it is always code 5.
        if (AF.User.user.tutorial == 99 && AdvID == 29)
        {
            AdvObjects.Add(5);
        }
        else if (assistItem >= 701 && assistItem <= 725)
        {
            // An assist item from 701 to 725 forces the tenth slot only when this adventure's boss
            // ids match the item; a match on bossID gives code 5, a match on chestboss gives code
            // 6, and no match leaves the slot to the random roll below.
            if (assistItem == 701)
            {
                if (bossID == 7 || bossID == 8 || bossID == 107 || bossID == 108)
                {
                    // With the integer overload the upper bound is excluded, so this adds 5 or 6
                    // with equal chance.
                    AdvObjects.Add(UnityEngine.Random.Range(5, 7));
                }
            }
            else if (assistItem == 702)
            {
                if (bossID == 18 || bossID == 118)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 18 || chestboss == 118)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 703)
            {
                if (bossID == 25 || bossID == 125)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 25 || chestboss == 125)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 704)
            {
                if (bossID == 42 || bossID == 142)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 42 || chestboss == 142)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 705)
            {
                if (bossID == 28 || bossID == 128)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 28 || chestboss == 128)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem >= 706 && assistItem <= 709)
            {
                // Four ids per item, derived by subtraction; for example, 707 matches 44, 144, 55
                // or 155.
                if (bossID == assistItem - 663 || bossID == assistItem - 663 + 100 || bossID == assistItem - 652 || bossID == assistItem - 652 + 100)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == assistItem - 663 || chestboss == assistItem - 663 + 100 || chestboss == assistItem - 652 || chestboss == assistItem - 652 + 100)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 710)
            {
                if (bossID == 60 || bossID == 160)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 60 || chestboss == 160)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 711)
            {
                if (bossID == 59 || bossID == 159)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 59 || chestboss == 159)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 712)
            {
                if (bossID == 65 || bossID == 165)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 65 || chestboss == 165)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 713)
            {
                if (bossID == 66 || bossID == 166)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 66 || chestboss == 166)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 714)
            {
                if (bossID == 71 || bossID == 171)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 71 || chestboss == 171)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 715)
            {
                if (bossID == 77 || bossID == 177)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 77 || chestboss == 177)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 716)
            {
                if (bossID == 178)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 178)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 717)
            {
                if (bossID == 13 || bossID == 113)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 13 || chestboss == 113)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 718)
            {
                if (bossID == 14 || bossID == 114)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 14 || chestboss == 114)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 719)
            {
                if (bossID == 21 || bossID == 121)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 21 || chestboss == 121)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 720)
            {
                if (bossID == 39 || bossID == 139)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 39 || chestboss == 139)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 721)
            {
                if (bossID == 35 || bossID == 135)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 35 || chestboss == 135)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 722)
            {
                if (bossID == 52 || bossID == 152)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 52 || chestboss == 152)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 723)
            {
                if (bossID == 53 || bossID == 153)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 53 || chestboss == 153)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 724)
            {
                if (bossID == 72 || bossID == 172)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 72 || chestboss == 172)
                {
                    AdvObjects.Add(6);
                }
            }
            else if (assistItem == 725)
            {
                if (bossID == 78)
                {
                    AdvObjects.Add(5);
                }
                else if (chestboss == 78)
                {
                    AdvObjects.Add(6);
                }
            }
        }

        // The slot is filled here only if no branch above added one. Example: treerandrate 10,
        // chestrandrate 15 and rand 12 gives code 6, because 12 is not below 10 but is below 25.
        if (AdvObjects.Count < 10)
        {
            if (rand < treerandrate)
            {
                AdvObjects.Add(5); ;
            }
            else if (rand < treerandrate + chestrandrate)
            {
                AdvObjects.Add(6);
            }
            else
            {
                AdvObjectsAdd(ref AdvObjects);
            }
        }
    }


    /// <summary>
    /// Weighted pick of one code. The float range starts at 0, and each branch compares against a
    /// running sum of the rates. With enemy 40, mine 20, tree 20, chest 10, mimic 5 and food 5, a
    /// roll of 65 fails 40 and 60 but passes 80, so AF.AdvCode[2] is added.
    /// </summary>
    private void AdvObjectsAdd(ref List<int> AdvObjects)
    {
        float fullrate = enemyrate + minerate + treerate + chestrate + mimicorate + foodrate;
        float rand = UnityEngine.Random.Range(0, fullrate);
        if (rand < enemyrate) 
        {
            int noob = UnityEngine.Random.Range(0, 5); //一般敌人
            // On adventure 0, while fewer than five codes exist and the four attributes sum below
            // 60, the enemy is forced to column 0.
            if (AdvID == 0 && AdvObjects.Count < 5 && CurrentStaff.Attribute_o[1] + CurrentStaff.Attribute_o[2] + CurrentStaff.Attribute_o[3] + CurrentStaff.Attribute_o[4] < 60)
            {
                noob = 0;
            }
            // The enemy code is the column offset; CreateObjects reads the enemy id from
            // AdvantureData[5 + code].
            AdvObjects.Add(noob);
        } 
        else if (rand < enemyrate + minerate) 
        {
            AdvObjects.Add(AF.AdvCode[1]);
        }
        else if (rand < enemyrate + minerate + treerate) 
        {
            AdvObjects.Add(AF.AdvCode[2]);
        }
        else if (rand < enemyrate + minerate + treerate + chestrate) 
        {
            AdvObjects.Add(AF.AdvCode[3]);
        }
        else if (rand < enemyrate + minerate + treerate + chestrate + mimicorate) 
        {
            AdvObjects.Add(AF.AdvCode[4]);
        }
        else 
        {
            AdvObjects.Add(AF.AdvCode[5]);
        }
    }

    /// <summary>
    /// Picks the x offset added to every slot position from the screen's aspect ratio. For
    /// 1920x1080 the ratio is about 1.78, zoom is 1080/320 = 3.375, 1920/3.375/2 is about 284.4,
    /// and the offset becomes about -278.4. Ratios of 1.5 or less use -234.
    /// </summary>
    private void LocateScreenPosition()//調整
    {
        float screenrate = (float)Screen.width / Screen.height;
        if (PlatFormPointer.pf.isIphoneX)
        {
            ScreenPosition = new Vector3(-284, 0, 0);
        }
        else if (screenrate == 1.5f)
        {
            ScreenPosition = new Vector3(-234, 0, 0);
        }
        else if (screenrate < 1.5f)
        {
            ScreenPosition = new Vector3(-234, 0, 0);
        }
        else
        {
            float zoom = Screen.height / 320f;
            ScreenPosition = new Vector3(-(Screen.width / zoom) / 2 + 6, 0, 0);
        }
    }

    //創造物件
    void CreateObjects()
    {
        GOs = new List<GameObject>();
        // This tutorial state overwrites all ten slots with a fixed layout, so AdvObjects must
        // already hold ten entries.
        if (AF.User.user.tutorial == 9)//教學模式
        {
            AdvObjects[0] = 0;
            AdvObjects[1] = AF.AdvCode[1];
            AdvObjects[2] = 0;
            AdvObjects[3] = AF.AdvCode[2];
            AdvObjects[4] = 0;
            AdvObjects[5] = AF.AdvCode[5];
            AdvObjects[6] = 0;
            AdvObjects[7] = AF.AdvCode[3];
            AdvObjects[8] = 0;
            AdvObjects[9] = 0;
        }
        // From adventure 32 on, every code in the AdvCode[4]..AdvCode[5) band becomes a random
        // enemy 0-3, and the last slot is always the column-24 boss.
        if (AdvID >= 32)
        {
            for (int a = 0; a < AdvObjects.Count; a++)
            {
                if (AdvObjects[a] >= AF.AdvCode[4] && AdvObjects[a] < AF.AdvCode[5])
                {
                    AdvObjects[a] = Random.Range(0, 4);
                }
            }
            AdvObjects[9] = 5;
        }
        for (int a = 0; a < 10; a++)//放置物件
        {
            GameObject newob = null;
            int NOW = AdvObjects[a];
            // On adventure 0 that band is treated as enemy 0 for placement only; AdvObjects itself
            // keeps its code.
            if (AdvID == 0 && NOW >= AF.AdvCode[4] && NOW < AF.AdvCode[5])
            {
                NOW = 0;
            }

            // The branches append to GOs in slot order, so GOs[a] refers to the object just
            // instantiated.
            if (NOW < 5 )//敵人
            {
                // Ids above 200 or 100 share a prefab with the id minus 200 or 100, and keep the
                // full id on the EnemyAnimator; for example, 112 uses prefab 12 with EnemyID 112.
                // Ids of 100 or less keep whatever EnemyID their prefab has.
                int enemyid = int.Parse(AdvantureData[5 + NOW]);
                if (enemyid > 200)
                {
                    newob = AF.item.Enemy_prefab[enemyid - 200];
                    GOs.Add(Instantiate(newob, UA.AdvantureBase[itemID].transform.position + ItemLocations[a + 2] + ScreenPosition, Quaternion.identity));
                    GOs[a].transform.SetParent(UA.AdvantureBase[itemID].transform);
                    GOs[a].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                    GOs[a].GetComponent<SpriteRenderer>().sortingOrder = 2;
                    GOs[a].GetComponent<EnemyAnimator>().EnemyID = enemyid;
                }
                else if (enemyid > 100)
                {
                    newob = AF.item.Enemy_prefab[enemyid - 100];
                    GOs.Add(Instantiate(newob, UA.AdvantureBase[itemID].transform.position + ItemLocations[a + 2] + ScreenPosition, Quaternion.identity));
                    GOs[a].transform.SetParent(UA.AdvantureBase[itemID].transform);
                    GOs[a].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                    GOs[a].GetComponent<SpriteRenderer>().sortingOrder = 2;
                    GOs[a].GetComponent<EnemyAnimator>().EnemyID = enemyid;
                }
                else
                {
                    newob = AF.item.Enemy_prefab[enemyid];
                    GOs.Add(Instantiate(newob, UA.AdvantureBase[itemID].transform.position + ItemLocations[a + 2] + ScreenPosition, Quaternion.identity));
                    GOs[a].transform.SetParent(UA.AdvantureBase[itemID].transform);
                    GOs[a].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                    GOs[a].GetComponent<SpriteRenderer>().sortingOrder = 2;
                }
            }
            else if (NOW < 7)//boss
            {
                // Code 5 reads column 24 and code 6 reads column 25.
                int enemyid = int.Parse(AdvantureData[AdvObjects[a] + 19]);
                // These ids use fixed prefabs and extra offsets rather than the subtraction rule.
                if (enemyid == 77 || enemyid == 177)
                {
                    GOs.Add(Instantiate(AF.item.Enemy_prefab[77], UA.AdvantureBase[itemID].transform.position + ItemLocations[a + 2] + ScreenPosition + new Vector3(35, 40, 0), Quaternion.identity));
                    GOs[a].transform.SetParent(UA.AdvantureBase[itemID].transform);
                    GOs[a].GetComponent<EnemyAnimator>().EnemyID = enemyid;
                }
                else if (enemyid == 78)
                {
                    GOs.Add(Instantiate(AF.item.Enemy_prefab[78], UA.AdvantureBase[itemID].transform.position + ItemLocations[a + 2] + ScreenPosition + new Vector3(57, 42, 0), Quaternion.identity));
                    GOs[a].transform.SetParent(UA.AdvantureBase[itemID].transform);
                }
                else if (enemyid == 178)
                {
                    GOs.Add(Instantiate(AF.item.Enemy_prefab[79], UA.AdvantureBase[itemID].transform.position + ItemLocations[a + 2] + ScreenPosition + new Vector3(80, 42, 0), Quaternion.identity));
                    GOs[a].transform.SetParent(UA.AdvantureBase[itemID].transform);
                }

                else if (enemyid > 200)
                {
                    newob = AF.item.Enemy_prefab[enemyid - 200];
                    GOs.Add(Instantiate(newob, UA.AdvantureBase[itemID].transform.position + ItemLocations[a + 2] + ScreenPosition, Quaternion.identity));
                    GOs[a].transform.SetParent(UA.AdvantureBase[itemID].transform);
                    GOs[a].GetComponent<EnemyAnimator>().EnemyID = enemyid;
                }
                else if (enemyid > 100)
                {
                    newob = AF.item.Enemy_prefab[enemyid - 100];
                    GOs.Add(Instantiate(newob, UA.AdvantureBase[itemID].transform.position + ItemLocations[a + 2] + ScreenPosition, Quaternion.identity));
                    GOs[a].transform.SetParent(UA.AdvantureBase[itemID].transform);
                    GOs[a].GetComponent<EnemyAnimator>().EnemyID = enemyid;
                }
                else
                {
                    newob = AF.item.Enemy_prefab[enemyid];
                    GOs.Add(Instantiate(newob, UA.AdvantureBase[itemID].transform.position + ItemLocations[a + 2] + ScreenPosition, Quaternion.identity));
                    GOs[a].transform.SetParent(UA.AdvantureBase[itemID].transform);
                }
                // If setting the sorting fields throws, the exception is swallowed and the boss
                // stays placed with its prefab's sorting.
                try
                {
                    GOs[a].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                    GOs[a].GetComponent<SpriteRenderer>().sortingOrder = 2;
                }
                catch
                {

                }
            }
            else if (NOW < AF.AdvCode[2])//礦石
            {
                int mineID = int.Parse(AdvantureData[28]);
                newob = AF.item.Mine[mineID];
                GOs.Add(Instantiate(newob, UA.AdvantureBase[itemID].transform.position + ItemLocations[a + 2] + ScreenPosition, Quaternion.identity));
                GOs[a].transform.parent = UA.AdvantureBase[itemID].transform;
                GOs[a].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                // Mines, trees and chests draw on order 1, below enemies on 2 and food on 4.
                GOs[a].GetComponent<SpriteRenderer>().sortingOrder = 1;
            }
            else if (NOW < AF.AdvCode[3])//樹
            {
                int treeID = int.Parse(AdvantureData[29]);
                newob = AF.item.Tree[treeID];
                GOs.Add(Instantiate(newob, UA.AdvantureBase[itemID].transform.position + ItemLocations[a + 2] + ScreenPosition, Quaternion.identity));
                GOs[a].transform.parent = UA.AdvantureBase[itemID].transform;
                GOs[a].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                GOs[a].GetComponent<SpriteRenderer>().sortingOrder = 1;
            }
            else if (NOW < AF.AdvCode[4])//寶箱
            {
                // Adventure ids with remainder 0 or 2 use Chest[0], and remainders 1 or 3 use
                // Chest[1].
                int check = AdvID % 4;
                int SK = 0;
                if (check == 0 || check == 2)
                {
                    SK = 0;
                }
                else
                {
                    SK = 1;
                }
                newob = AF.item.Chest[SK];
                GOs.Add(Instantiate(newob, UA.AdvantureBase[itemID].transform.position + ItemLocations[a + 2] + ScreenPosition, Quaternion.identity));
                GOs[a].transform.parent = UA.AdvantureBase[itemID].transform;
                GOs[a].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                GOs[a].GetComponent<SpriteRenderer>().sortingOrder = 1;
            }
            else if (NOW < AF.AdvCode[5])//偽裝寶箱(敵人)
            {
                int check = AdvID % 4;
                int checknew = 0;
                // Remainders 0-3 map to ids 0, 1, 100 and 101. The prefab index drops the 100
                // while EnemyID keeps it, so adventure 6 gives remainder 2, prefab 0 and EnemyID
                // 100.
                if (check == 0)
                {
                    checknew = 0;
                }
                else if (check == 1)
                {
                    checknew = 1;
                }
                else if (check == 2)
                {
                    checknew = 100;
                }
                else if (check == 3)
                {
                    checknew = 101;
                }
                int checkold = checknew;
                if (checknew >= 100)
                {
                    checkold -= 100;
                }
                newob = AF.item.Enemy_prefab[checkold];
                GOs.Add(Instantiate(newob, UA.AdvantureBase[itemID].transform.position + ItemLocations[a + 2] + ScreenPosition, Quaternion.identity));
                GOs[a].transform.parent = UA.AdvantureBase[itemID].transform;
                GOs[a].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                GOs[a].GetComponent<SpriteRenderer>().sortingOrder = 2;
                GOs[a].GetComponent<EnemyAnimator>().EnemyID = checknew;
            }
            else if (NOW < AF.AdvCode[6])//食物
            {
                // The food sprite is chosen at random, and FoodID records which one so the food
                // action can read it.
                int foodID = Random.Range(0, AF.item.Food.Count);
                newob = AF.item.Food_prefab;
                GOs.Add(Instantiate(newob, UA.AdvantureBase[itemID].transform.position + ItemLocations[a + 2] + ScreenPosition, Quaternion.identity));
                GOs[a].transform.parent = UA.AdvantureBase[itemID].transform;
                GOs[a].GetComponent<SpriteRenderer>().sortingLayerName = "advanture";
                GOs[a].GetComponent<SpriteRenderer>().sortingOrder = 4;
                GOs[a].GetComponent<FoodID>().ID = foodID;
                GOs[a].GetComponent<SpriteRenderer>().sprite = AF.item.Food[foodID];
            }
        }
    }

    //創造背景
    void CreateBGs()
    {
        BGs = new List<GameObject>();
        for (int a = 0; a < 7; a++)
        {
            int SK = 0;
            if (AdvID < 32)
            {
                // Adventures below 32 share a tile range in groups of four; adventure 13 draws
                // from AF.AdvBG[3] up to, but not including, AF.AdvBG[4].
                SK = UnityEngine.Random.Range(AF.AdvBG[AdvID / 4], AF.AdvBG[AdvID / 4 + 1]);
            }
            else
            {
                SK = UnityEngine.Random.Range(AF.AdvBG[AdvID - 32], AF.AdvBG[AdvID - 32 + 1]);
            }
            GameObject newbg = Instantiate(AF.item.BGs[SK], Vector3.zero, Quaternion.identity);
            newbg.transform.SetParent(UA.BGsLocator[itemID].transform);
            newbg.transform.localPosition = new Vector3(256 * a, 0, 0) + new Vector3(128, 48, 0);
            BGs.Add(newbg);
        }

        // Must be taken after the locator is set up and before any scrolling, because Update
        // rebuilds the locator's position from this offset.
        BGposition = UA.BGsLocator[itemID].transform.position - UA.AdvantureBase[itemID].transform.position;


        if (AdvID < 32)
        {
            Partical = Instantiate(AF.item.ParticalAdvantureBG[AdvID / 4], (BGs[0].transform.position + BGs[1].transform.position) / 2, Quaternion.identity);
            Partical.transform.parent = UA.AdvantureBase[itemID].transform;
        }
        else
        {

            Partical = Instantiate(AF.item.ParticalAdvantureBG[AdvID - 32], (BGs[0].transform.position + BGs[1].transform.position) / 2, Quaternion.identity);
            Partical.transform.parent = UA.AdvantureBase[itemID].transform;
        }

    }

    /// <summary>
    /// Sets up a fight with GOs[position] and then waits for the whole fight, so Actions resumes
    /// only after FightNewTurn finishes.
    /// </summary>
    IEnumerator FightPreparation()
    {
        RenewStaffWeapon();
        // The id comes from the placed object's EnemyAnimator and decides which counters, records
        // and messages apply.
        int EnemyID = GOs[position].GetComponent<EnemyAnimator>().EnemyID;

        for (int a = 0; a <= 4; a++)
        {
            // Encounter counters are kept as text; every regular column holding this id is
            // incremented, so an id listed twice counts twice.
            if (int.Parse(AdvantureData[5 + a]) == EnemyID)
            {
                AF.User.user.Advanture[AdvID][15+ a] = (int.Parse(AF.User.user.Advanture[AdvID][15 + a]) + 1).ToString();
            }
        }
        for (int a = 0; a <= 1; a++)
        {
            if (int.Parse(AdvantureData[24 + a]) == EnemyID)
            {
                AF.User.user.Advanture[AdvID][20 + a] = (int.Parse(AF.User.user.Advanture[AdvID][20 + a]) + 1).ToString();
            }
        }

        CurrentEnemy = new StaffClass();
        AF.StaffDB.PutDBinEnemy(ref CurrentEnemy, EnemyID);

        // Ids 0 and 100 get their own message; a boss message and boss setup happen only at the
        // last slot and only when the id matches column 24 or 25. Other enemies get no info line
        // here.
        if (EnemyID == 0 || EnemyID == 100)
        {
            AF.MC.RenewInfoColor(CurrentStaff.PlainName + AF.MC.GetString(67) + CurrentEnemy.Name + "!", Color.red);//CurrentStaff.Name戰鬥開始
        }
        else if (position == 9)
        {
            if (EnemyID == int.Parse(AdvantureData[24]))
            {
                AF.MC.RenewInfoColor(CurrentStaff.PlainName + AF.MC.GetString(277) + CurrentEnemy.Name + "!", Color.red);
                UA.boss[itemID] = EnemyID;
                CurrentEnemy.BOSS = true;
                AF.AC.ResetAdvantureAudio();

                try
                {
                    GOs[position].GetComponent<Image>().color = Color.white;
                }
                catch
                {

                }
            }
            else if (EnemyID == int.Parse(AdvantureData[25]))
            {
                AF.MC.RenewInfoColor(CurrentStaff.PlainName + AF.MC.GetString(278) + CurrentEnemy.Name + "!", Color.red);
                UA.boss[itemID] = EnemyID;
                CurrentEnemy.BOSS = true;
                AF.AC.ResetAdvantureAudio();
                try
                {
                    GOs[position].GetComponent<Image>().color = Color.white;
                }
                catch
                {

                }
            }
        }

        AF.RS.RenewPassiveSkills(ref CurrentEnemy);
        CreateEnemyStatusPrefab(CurrentEnemy, GOs[position]);

        GameObject newob = Instantiate(AF.item.Shock, GOs[position].transform.position + new Vector3(0, 40, 0), Quaternion.identity);
        GOs[position].GetComponent<EnemyAnimator>().Animate_start(1f, "battle");
        Prefabs.Add(newob);

        newob.transform.parent = UA.AdvantureBase[itemID].transform;

        RenewHPbar();
        // The first encounter with an enemy creates its record: four "0" entries in EnemyAvailable
        // and fifty-eight in StuffEnemy, the second of which also turns on the book notice.
        if (AF.User.user.EnemyAvailable[EnemyID] == null)
        {
            List<string> EA = new List<string>();
            for (int a = 0; a < 4; a++)
            {
                EA.Add(0.ToString());
            }
            AF.User.user.EnemyAvailable[EnemyID] = EA;
        }
        if (AF.User.user.StuffEnemy[EnemyID] == null)
        {
            List<string> SE = new List<string>();
            for (int a = 0; a <= 57; a++)
            {
                SE.Add(0.ToString());
            }
            AF.User.user.StuffEnemy[EnemyID] = SE;
            AF.UI_s.Book_new.SetActive(true);
        }
        // With skill 308, entries 1 to 3 that are still "0" become "1"; entries that hold other
        // values are left as they are.
        if (CurrentStaff.skills.Contains(308))
        {
            for (int a = 0; a <= 2; a++)
            {
                if (AF.User.user.EnemyAvailable[EnemyID][1 + a] == 0.ToString())
                {
                    AF.User.user.EnemyAvailable[EnemyID][1 + a] = 1.ToString();
                }
            }
        }
        // The intro text has to finish before the first turn begins, because both are awaited in
        // sequence.
        yield return StartCoroutine(ShowText(CurrentStaff.Name + AF.MC.GetString(67) + CurrentEnemy.Name + "!"));//CurrentStaff.Name戰鬥開始
        yield return StartCoroutine(FightNewTurn());
    }
}
