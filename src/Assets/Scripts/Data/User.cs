using System.Collections.Generic;

//One save (AF.User.user); all fields are saved. new User() is a whole new game.
public class User
{
    //sizes that the callers index without allocating
    public const int GearCount = 1200;      //Gear table IDs (1101..1125 stations and chests)
    public const int StaffCount = 58;
    public const int SkillCount = 600;
    public const int EnemyCount = 300;      //enemies up to 279
    public const int MissionCount = 400;    //Mission table IDs (308 the highest)
    public const int DecorationCount = 40;  //decoration options of all groups

    //the tutorial staff, there from the start
    public const int FirstStaff = 2;

    public string playerName;
    public int BossID;
    public int PetID;
    public int money;
    public int tutorial;
    public int storage;
    public int craftnumber;
    public int decorationlock;

    public List<string>[] Stuff = new List<string>[StaffCount];
    public List<string>[] Onuse = new List<string>[StaffCount * 5];
    public List<List<string>> Storage = new List<List<string>>();
    public List<string>[] Temp = new List<string>[60];
    public List<string>[] ShopItem = new List<string>[4];
    public List<string>[] CraftList = new List<string>[11];
    public List<string>[] Advanture = new List<string>[40];
    public int[] advchoice = new int[8];
    public int[] Material = new int[GearCount];
    public bool[] CraftAvailable = new bool[GearCount];
    public List<string>[] CraftGearCodeAvailable = new List<string>[12];
    public List<string>[] StuffSkill = new List<string>[SkillCount];
    public List<string>[] StuffEnemy = new List<string>[EnemyCount];
    public List<string>[] EnemyAvailable = new List<string>[EnemyCount];
    public int[] bossskills = new int[6];
    public int[] Mission = new int[MissionCount];
    public int[] decoration = new int[8];
    public List<string>[] Decorations = new List<string>[DecorationCount];
    public bool[] achievement;

    //recipes known at the start: {gear ID, ItemCode of the table that makes it (Gear column 0)}
    static readonly int[,] StartRecipes =
    {
        { 201, 0 }, { 726, 0 }, { 729, 0 },
        { 331, 1 }, { 381, 1 }, { 431, 1 }, { 481, 1 }, { 516, 1 }, { 581, 1 }, { 631, 1 }, { 681, 1 }, { 737, 1 },
        { 301, 2 }, { 351, 2 }, { 401, 2 }, { 451, 2 }, { 501, 2 }, { 551, 2 }, { 601, 2 }, { 651, 2 }, { 801, 2 }, { 701, 2 }
    };

    public User()
    {
        //craft queues (rows 0..9) and auto craft (row 10, [12] = bought)
        for (int i = 0; i < CraftList.Length; i++)
        {
            CraftList[i] = Zeros(20);
        }
        for (int i = 0; i < bossskills.Length; i++)
        {
            bossskills[i] = -1;
        }

        //the tutorial adventure (Green Meadow) is open
        Advanture[0] = Zeros(22);
        //the first mission, shown after the first craft
        Mission[0] = 1;

        //Blackwater, the tutorial staff (levels as in the Staff table, columns 4..9)
        int[] levels = { 100, 10, 12, 8, 10, 10 };
        List<string> staff = new List<string>();
        staff.Add("Blackwater");
        foreach (int level in levels)
        {
            staff.Add(level.ToString());
            staff.Add(0.ToString());
        }
        for (int s = 0; s < 5; s++)
        {
            staff.Add(999.ToString());
        }
        staff.Add(3.ToString());
        Stuff[FirstStaff] = staff;

        //wood for the first swords
        Material[1] = 10;

        for (int i = 0; i < StartRecipes.GetLength(0); i++)
        {
            int gearID = StartRecipes[i, 0];
            int itemCode = StartRecipes[i, 1];
            CraftAvailable[gearID] = true;
            int tab = 10;
            for (int t = 1; t < 12; t++)
            {
                if (gearID >= AF.GearCode[t] && gearID < AF.GearCode[t + 1])
                {
                    tab = t;
                }
            }
            if (CraftGearCodeAvailable[tab] == null)
            {
                CraftGearCodeAvailable[tab] = Zeros(5);
            }
            CraftGearCodeAvailable[tab][itemCode] = 1.ToString();
        }
    }

    static List<string> Zeros(int n)
    {
        List<string> row = new List<string>();
        for (int i = 0; i < n; i++)
        {
            row.Add(0.ToString());
        }
        return row;
    }
}
