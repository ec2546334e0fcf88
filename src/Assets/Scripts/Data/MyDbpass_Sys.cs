using System.Collections.Generic;
using System.IO;
using UnityEngine;

//The game's data tables (AF.Sys). Each table is a file <Table>.txt in
//Application.streamingAssetsPath (the data/ folder beside the build): a line per row, tab-separated, the row's ID first, then its cells.
//A table is an array of rows indexed by ID (no row = null); an empty cell reads as null.
public class MyDbpass_Sys
{
    private static MyDbpass_Sys _instance;
    private static readonly object instanceLock = new object();

    public static MyDbpass_Sys instance
    {
        get
        {
            // The lock makes concurrent first calls share a single instance.
            lock (instanceLock)
            {
                if (_instance == null)
                {
                    _instance = new MyDbpass_Sys();
                }
                return _instance;
            }
        }
    }

    //read tables, by file path
    private Dictionary<string, List<string>[]> tables = new Dictionary<string, List<string>[]>();

    public List<string>[] Gear() => Table("Gear");
    public List<string>[] Enemy() => Table("Enemy");
    public List<string>[] Skill() => Table("Skill");
    public List<string>[] BossSkill() => Table("BossSkill");
    public List<string>[] ShopItem() => Table("ShopItem");
    public List<string>[] Adv() => Table("Adv");
    public List<string>[] Achevement() => Table("Achevement");
    public List<string>[] Status() => Table("Status");
    public List<string>[] Title() => Table("Title");
    public List<string>[] Staff() => Table("Staff");
    public List<string>[] Food() => Table("Food");
    public List<string>[] Tutorial() => Table("Tutorial");
    public List<string>[] Mission() => Table("Mission");
    public List<string>[] Language() => Table("Language");
    public List<string>[] NewGameLines() => Table("NewGameLines");

    //the row with its ID in front (cell k of the row is at k+1); null when there is no such row
    public List<string> ReadLineNew(int id, List<string>[] table)
    {
        // A negative, too large or missing ID gives null rather than an exception.
        if (id < 0 || id >= table.Length || table[id] == null)
        {
            return null;
        }
        List<string> line = new List<string>();
        // The ID goes in front, so cell k of table[id] is at k+1 here.
        line.Add(id.ToString());
        line.AddRange(table[id]);
        return line;
    }

    //IDs of the rows whose cell in that column equals value
    public List<int> readID(List<string>[] table, int column, string value)
    {
        List<int> ids = new List<int>();
        for (int i = 0; i < table.Length; i++)
        {
            // column counts cells without the ID, as in table[i]. Rows too short for it are
            // skipped, and a null value matches empty cells.
            if (table[i] != null && column < table[i].Count && table[i][column] == value)
            {
                ids.Add(i);
            }
        }
        return ids;
    }

    private List<string>[] Table(string name)
    {
        // Tables are cached by full path for the life of the instance, so a file edited after its
        // first read is not reloaded.
        string path = Path.Combine(Application.streamingAssetsPath, name + ".txt");
        lock (tables)
        {
            List<string>[] table;
            if (!tables.TryGetValue(path, out table))
            {
                table = Load(path);
                tables[path] = table;
            }
            return table;
        }
    }

    private static List<string>[] Load(string path)
    {
        Dictionary<int, List<string>> rows = new Dictionary<int, List<string>>();
        int max = -1;
        foreach (string raw in File.ReadAllLines(path))
        {
            string line = raw.TrimEnd('\r');
            // Blank lines, including a trailing one, add no row.
            if (line.Length == 0)
            {
                continue;
            }
            string[] cells = line.Split('\t');
            // The first cell must be an integer or int.Parse throws, so a header line fails the
            // whole table.
            int id = int.Parse(cells[0]);
            List<string> row = new List<string>();
            for (int i = 1; i < cells.Length; i++)
            {
                row.Add(cells[i].Length == 0 ? null : cells[i]);
            }
            // With a duplicate ID the later line wins.
            rows[id] = row;
            if (id > max)
            {
                max = id;
            }
        }
        // The array is sized by the largest ID: IDs 1 and 3 give length 4, with slots 0 and 2
        // null. A file with no rows gives length 0.
        List<string>[] table = new List<string>[max + 1];
        foreach (KeyValuePair<int, List<string>> r in rows)
        {
            table[r.Key] = r.Value;
        }
        return table;
    }
}
