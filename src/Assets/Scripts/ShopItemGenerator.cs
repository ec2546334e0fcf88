/*
 * Rebuilds the shop from the user's ShopItem data. Reset destroys earlier items and every
 * Player-tagged object, then groups seven prefab lists with their position lists by item code
 * (furnace, forge, handwork, magic, horse, chest, others). It spawns each group and then the boss.
 * For the slot-based codes, ShopItem[slot][code] is a 1-based prefab index where "0" means none,
 * and ShopItem[slot][code + 6] is the assigned staff ID where "0" means none. CreateStuffInShop
 * and RedrewStuffFromShop later add or remove the staff of one slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopItemGenerator : MonoBehaviour
{
    public string TablenameSys;
    public List<GameObject> furnace;
    public List<GameObject> forge;
    public List<GameObject> magic;
    public List<GameObject> handwork;
    public List<GameObject> horse;
    public List<GameObject> chest;
    public List<GameObject> others;
    public List<Vector3> furnace_position;
    public List<Vector3> forge_position;
    public List<Vector3> handwork_position;
    public List<Vector3> magic_position;
    public List<Vector3> horse_position;
    public List<Vector3> chest_position;
    public List<Vector3> Others_position;
    /// <summary>
    /// Indexed by item code and built in the same order as AllItems, so prefabs and positions line
    /// up.
    /// </summary>
    private List<List<Vector3>> AllPositions;
    private List<List<GameObject>> AllItems;
    /// <summary>
    /// Objects spawned per item code; the next Reset destroys them and an upgrade replaces an
    /// entry.
    /// </summary>
    private List<List<GameObject>> ExistItems;
    /// <summary>
    /// Must run before either CreateItem overload, since it builds the lists they index.
    /// </summary>
    public void Reset()
    {
        if(ExistItems != null)
        {
            foreach (List<GameObject> a in ExistItems)
            {
                if (a != null)
                {
                    foreach (GameObject aa in a)
                    {
                        Destroy(aa);
                    }
                }
            }

        }

        // Staff are respawned below by CreateItem for slots that have one assigned.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject a in players)
        {
            Destroy(a);
        }

        AllPositions = new List<List<Vector3>>();
        AllItems = new List<List<GameObject>>();
        ExistItems = new List<List<GameObject>>();

        AllPositions.Add(furnace_position);
        AllPositions.Add(forge_position);
        AllPositions.Add(handwork_position);
        AllPositions.Add(magic_position);
        AllPositions.Add(horse_position);
        AllPositions.Add(chest_position);
        AllPositions.Add(Others_position);
        AllItems.Add(furnace);
        AllItems.Add(forge);
        AllItems.Add(handwork);
        AllItems.Add(magic);
        AllItems.Add(horse);
        AllItems.Add(chest);
        AllItems.Add(others);

        for(int i = 0; i < AllItems.Count; i++)
        {
            ExistItems.Add(new List<GameObject>());
            CreateItem(i);
        }
        
        createBoss();

        AF.MC.CheckChestIsFull();
    }
    /// <summary>
    /// Code 6 spawns every 'others' prefab at consecutive positions and skips the third while
    /// tutorial is below 2, so later prefabs move up one position: with four prefabs, prefabs 0, 1
    /// and 3 land at positions 0, 1 and 2. Other codes walk slots 0 to 3 and stop at the first slot
    /// whose value is "0", while null slots are passed over.
    /// </summary>
    private void CreateItem(int i)
    {
        if(i == 6)
        {
            int count = 0;
            for (int j = 0; j < AllItems[i].Count; j++)
            {
                if(j == 2 && AF.User.user.tutorial < 2)
                {
                    continue;
                }
                GameObject go = Instantiate(AllItems[i][j], AllPositions[i][count], Quaternion.identity);
                go.transform.parent = gameObject.transform;
                ExistItems[i].Add(go);
                count++;
            }
            return;
        }
        for (int j = 0; j <= 3; j++)
        {
            if (AF.User.user.ShopItem[j] != null)
            {
                if (AF.User.user.ShopItem[j][i] == 0.ToString())
                {
                    break;
                }
                //item j, ItemCode i
                CreateItem(i, j, false);
            }
        }
    }

    /// <summary>
    /// Spawns the prefab for the slot's current value at the slot's position, replacing any object
    /// already stored for that slot. When Upgrade is true, the staff already in the scene is moved
    /// onto the new object instead of a new one being spawned.
    /// </summary>
    public void CreateItem(int ItemCode, int itemID, bool Upgrade)
    {
        // A value of "2" picks AllItems[code][1]. The private CreateItem checks for "0" before
        // calling, which would otherwise give index -1.
        GameObject go = Instantiate(AllItems[ItemCode][int.Parse(AF.User.user.ShopItem[itemID][ItemCode]) - 1], AllPositions[ItemCode][itemID], Quaternion.identity);
        // When nothing is stored yet at this index, the lookup throws and the new object is
        // appended instead.
        try
        {
            Destroy(ExistItems[ItemCode][itemID]);
            ExistItems[ItemCode][itemID] = go;
        }
        catch
        {
            ExistItems[ItemCode].Add(go);
        }
        // Objects without a CraftControl make this access throw, and the button is then wired to
        // the object's ChestOnclick instead.
        try
        {
            go.GetComponent<CraftControl>().ItemID = itemID;
            // Buttons are laid out four per item code, so code 2 slot 1 uses button 9.
            AF.UI_s.ShopItemButtons[ItemCode * 4 + itemID].GetComponent<ShopItemButton>().CC = go.GetComponent<CraftControl>();
            go.GetComponent<CraftControl>().CheckAuto();
        }
        catch
        {
            AF.UI_s.ShopItemButtons[ItemCode * 4 + itemID].GetComponent<ShopItemButton>().CoC = go.GetComponent<ChestOnclick>();
        }

        AF.UI_s.ShopItemButtons[ItemCode * 4 + itemID].transform.position = AllPositions[ItemCode][itemID];

        go.transform.parent = gameObject.transform;
        if (ItemCode == 5)
        {
            AF.MC.CheckChestIsFull();
        }
        if (ItemCode <= (int)AF.CraftItemType.advanture)
        {
            if (Upgrade)
            {
                //先移走子角色
                if (AF.User.user.ShopItem[itemID][ItemCode + 6] != 0.ToString())
                {
                    // The existing staff is found by StuffID among Player-tagged objects and
                    // rebound to the new object.
                    GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
                    int staffID = int.Parse(AF.User.user.ShopItem[itemID][ItemCode + 6]);
                    foreach (GameObject a0 in players)
                    {
                        if (a0.GetComponent<StuffDrag>().StuffID == staffID)
                        {
                            a0.GetComponent<StuffDrag>().Onuse = go;
                            a0.GetComponent<StuffDrag>().LocateStaff(go);
                        }
                    }
                }
            }
            else
            {
                // With no staff assigned nothing more is spawned; otherwise the staff prefab is
                // created at the object and bound to it.
                if (AF.User.user.ShopItem[itemID][ItemCode + 6] == 0.ToString())
                {
                    return;
                }
                int staffID = int.Parse(AF.User.user.ShopItem[itemID][ItemCode + 6]);
                GameObject staff = Instantiate(AF.item.Char_prefab[staffID], go.transform.position, Quaternion.identity);
                staff.GetComponent<StuffDrag>().StuffID = staffID;
                staff.GetComponent<StuffDrag>().Onuse = go;
                staff.GetComponent<StuffDrag>().LocateStaff(go);
            }
            
        }
    }

    /// <summary>
    /// Replaces any existing boss with the prefab for the user's BossID, placed 18 units below the
    /// first 'others' position, and starts its idle animation.
    /// </summary>
    private void createBoss()
    {
        if (AF.MC.Boss != null)
        {
            Destroy(AF.MC.Boss);
        }
        int k = AF.User.user.BossID;
        GameObject boss = Instantiate(AF.item.Char_prefab[k], Others_position[0] + new Vector3(0, -18, 0), Quaternion.identity);
        AF.MC.Boss = boss;
        AF.MC.Boss.GetComponent<CharacterAnimator>().Animate_start(1, "idle");
    }

    /// <summary>
    /// The advanture code finds its object by the hay tag and ItemID alone, and other codes match
    /// both ItemID and ItemCode among CraftItem-tagged objects. The last match wins. A matching
    /// object must exist and the staff ID must already be stored in the slot.
    /// </summary>
    public void CreateStuffInShop(int itemID,int ItemCode)
    {
        GameObject Faratherboard = null;
        if(ItemCode == (int)AF.CraftItemType.advanture)
        {
            //hay
            GameObject[] HayGO = GameObject.FindGameObjectsWithTag("hay");
            foreach (GameObject a in HayGO)
            {
                if(a.GetComponent<CraftControl>().ItemID == itemID)
                {
                    Faratherboard = a;
                }
            }
        }
        else
        {
            GameObject[] CraftItemGO = GameObject.FindGameObjectsWithTag("CraftItem");
            foreach (GameObject a in CraftItemGO)
            {
                if (a.GetComponent<CraftControl>().ItemID == itemID && a.GetComponent<CraftControl>().ItemCode == ItemCode)
                {
                    Faratherboard = a;
                }
            }
        }

        int staffID = int.Parse(AF.User.user.ShopItem[itemID][ItemCode + 6]);
        GameObject staff = Instantiate(AF.item.Char_prefab[staffID], Faratherboard.transform.position, Quaternion.identity);
        staff.GetComponent<StuffDrag>().StuffID = staffID;
        staff.GetComponent<StuffDrag>().Onuse = Faratherboard;
        staff.GetComponent<StuffDrag>().LocateStaff(Faratherboard);
    }
    /// <summary>
    /// Finds the slot's object in the same way as CreateStuffInShop, clears its staff's speech and
    /// destroys the staff. Non-advanture codes also stop work first and clear the staff reference.
    /// </summary>
    public void RedrewStuffFromShop(int stuffID, int itemID, int Itemcode)
    {
        if (Itemcode == (int)AF.CraftItemType.advanture)
        {
            //hay
            GameObject[] HayGO = GameObject.FindGameObjectsWithTag("hay");
            foreach (GameObject a in HayGO)
            {
                if (a.GetComponent<CraftControl>().ItemID == itemID)
                {
                    a.GetComponent<CraftControl>().staff.GetComponent<CharacterSpeak>().DestroySpeek();
                    Destroy(a.GetComponent<CraftControl>().staff);
                }
            }
        }
        else
        {
            GameObject[] CraftItemGO = GameObject.FindGameObjectsWithTag("CraftItem");
            foreach (GameObject a in CraftItemGO)
            {
                if (a.GetComponent<CraftControl>().ItemID == itemID && a.GetComponent<CraftControl>().ItemCode == Itemcode)
                {
                    a.GetComponent<CraftControl>().StopWorking();
                    a.GetComponent<CraftControl>().staff.GetComponent<CharacterSpeak>().DestroySpeek();
                    Destroy(a.GetComponent<CraftControl>().staff);
                    a.GetComponent<CraftControl>().staff = null;
                }
            }
        }
    }
}
