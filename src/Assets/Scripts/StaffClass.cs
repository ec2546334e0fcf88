using System.Collections.Generic;

// A staff member or an enemy in battle, filled by StuffDBmanager.PutDBinStaff / PutDBinEnemy.
public class StaffClass
{
    public int StaffID;
    public string Name;
    public string PlainName;
    public bool Staff;//true: staff, false: enemy
    public bool BOSS;
    public int HP;
    public int[] Attribute;//6 attributes, changed in battle
    public int[] Attribute_o;//the attributes as loaded
    public List<int> skills;//999 = empty slot
    public int[] Status;//status counters by status code

    //0 = left hand, 1 = right hand
    public int ATKmin0, ATKmax0, ATKmin1, ATKmax1;
    public int magic0, magic1;
    public int MATKmin0, MATKmax0, MATKmin1, MATKmax1;
    public int DEFmin, DEFmax;
    public List<int> MDEFmin, MDEFmax;//per element
    public bool LeftShield, RightShield;

    //weights of the roll between a normal attack and each skill
    public float AttackRate = 5;
    public float SkillRate = 1;

    public bool skill269;
    public bool steal;

    public StaffClass()
    {
        Attribute = new int[6];
        Attribute_o = new int[6];
        Status = new int[35];
        skills = new List<int>();
        MDEFmin = new List<int> { 0, 0, 0, 0, 0, 0 };
        MDEFmax = new List<int> { 0, 0, 0, 0, 0, 0 };
    }
}
