using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

//The save of one slot (AF.User): save<slot>.json under Application.persistentDataPath.
//SaveAll may run on a worker thread (AutoSave), so it touches no engine API.
public class MyDbpass_User
{
    public User user;
    public bool saving;

    private string path;
    private readonly object saveLock = new object();
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public MyDbpass_User(int player)
    {
        path = Path.Combine(Application.persistentDataPath, "save" + player + ".json");
        if (File.Exists(path))
        {
            try
            {
                user = JsonSerializer.Deserialize<User>(File.ReadAllText(path), options);
            }
            catch (Exception e)
            {
                //keep the unreadable file aside and start anew
                Console.Error.WriteLine("Save " + path + " unreadable: " + e.Message);
                File.Copy(path, path + ".bad", true);
                user = null;
            }
        }
        if (user == null)
        {
            user = new User();
        }
    }

    public void SaveAll()
    {
        lock (saveLock)
        {
            try
            {
                //the game may change the save meanwhile: try again a few times
                for (int attempt = 0; attempt < 3; attempt++)
                {
                    try
                    {
                        string json = JsonSerializer.Serialize(user, options);
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        string temp = path + ".tmp";
                        File.WriteAllText(temp, json);
                        File.Move(temp, path, true);
                        return;
                    }
                    catch (Exception e)
                    {
                        if (attempt == 2)
                        {
                            Console.Error.WriteLine("Save " + path + " failed: " + e.Message);
                        }
                    }
                }
            }
            finally
            {
                saving = false;
            }
        }
    }
}
