/*
 * Holds game-wide lookup tables and the static references that other scripts use to reach the
 * shared systems, for example AF.MC, AF.Sys and AF.User. Each service is assigned in the Inspector
 * to an instance field. OnEnable copies those fields into the matching static fields, creates the
 * player data object and adds a RollSkill component, so the statics stay null until this component
 * has been enabled once. Language, LanguageSetting and the bool flags are plain static state that
 * other scripts read and write.
 */
using UnityEngine;

public class AF : MonoBehaviour
{
    //------------------------------------ItemGroup------------------------------------------

    public static string[] ItemName =
         {   "furnace",
            "forge",
            "handwork",
            "magic",
            "horse",
            "chest",
            "others"};

    public static Color[] MagicColor =
    {
        new Color(255,78,69,255),
        new Color(48,137,224,255),
        new Color(150,222,118,255),
        new Color(154,84,0,255),
        new Color(250,252,160,255),
        new Color(175,119,249,255)
    };



    //------------------------------------Language------------------------------------------

    public static string[] Language =
        {   "english",
            "chinese",
            "tw_chinese",
            "japanese"};

    /// <summary>
    /// Suffixes in the same order as Language, so Lang[LanguageSetting] gives the suffix for the
    /// chosen language; both arrays hold four entries.
    /// </summary>
    public static string[] Lang =
    {
        "_en",
        "_cn",
        "_tw",
        "_jp"
    };

    public static string[] Element = { "fire", "ice", "wind", "earth", "light", "dark" };

    /// <summary>
    /// Worked example with the GearType values below: GearType.Shield is 7, so GearCode[7] is 501,
    /// and GearType.ItemStart is 11, which gives 701.
    /// </summary>
    public static int[] GearCode =
        {
         0,
         201,
         271,
         301,
         351,
         401,
         451,
         501,
         551,
         601,
         651,
         701,
         800,
         1001,
         1101
        };
    public enum GearType { staff = 3, Shield = 7, Head = 8, Body = 9, Accessory = 10, ItemStart = 11 }//index into GearCode
    public enum CraftItemType { furnace = 0, forge = 1, handwork = 2, magic = 3, advanture = 4 }//ItemCode, as ItemName
    public enum GearSyS { GearWorkload = 15 }//column of Gear()
    public static int[] SkillCode =
           {
         0,
         101,
         201,
         401,
        501,
        600
        };
    public static int[] AdvCode =
    {
        0, 10,15,20,25,30,50
    };
    public static int[] AdvBG =
    {
        0,7,13,20,26,32,38,44,51
    };

    public static int[] AdvMaterial =
    {
        0,3,6
    };
    public static int[] HorseSize =
    {
        20,40,80
    };
    public static int[] EnemyDropRate =
    {
        30,10,5
    };
    public static int[] TreeDropRate =
    {
        100,20,5
    };
    public static int[] MineDropRate =
    {
        100,20,5
    };
    public static int[] ChestDropRate =
    {
        100,20,5
    };

   

    public static bool shop_running;
    public static bool Dragable;
    public static bool OnAdvanturePage;

    /// <summary>
    /// Reads the singleton each time it is accessed; OnEnable copies the value once into the static
    /// Sys.
    /// </summary>
    private MyDbpass_Sys _usingSys
    {
        get
        {
            return MyDbpass_Sys.instance;
        }
    }
    public static MyDbpass_Sys Sys;

    private MyDbpass_User _usingUsers;

    public static MyDbpass_User User;

    public fomula usingFomula;

    public static fomula fomula;

    public ItemList usingItemlist;

    public static ItemList item;

    public MainControl MainControl;

    public static  MainControl MC;

    public UI_shop Shop_UI;

    public static UI_shop UI_s;

    public static StuffDBmanager StaffDB;


    public StuffDBmanager usingStuffdbmanager;

    public static RollSkill RS;


    public EventControl eventcontrol;

    public static EventControl EC;

    public AudioControl usingAC;

    public static AudioControl AC;

    public Achievement usingach;

    public static Achievement ach;


    void OnEnable()
    {
        // Built from the saved "Player" slot number, which PlayerPrefs returns as 0 when the key
        // was never set.
        _usingUsers = new MyDbpass_User(PlayerPrefs.GetInt("Player"));

        RS = this.gameObject.AddComponent<RollSkill>();
        // Defaults to 0, the first entry of Language and Lang, when "language0" was never saved.
        LanguageSetting = PlayerPrefs.GetInt("language0");
        Sys = _usingSys;

        User = _usingUsers;

        item = usingItemlist;

        fomula = usingFomula;

        UI_s = Shop_UI;

        MC = this.MainControl;

        StaffDB = usingStuffdbmanager;

        EC = eventcontrol;

        AC = usingAC;

        ach = usingach;

        shop_running = true;
    }
    public static int LanguageSetting = 0;

}
