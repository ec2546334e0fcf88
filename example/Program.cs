using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// Starts the game as the host: registers the scenes, loads "Start" and runs a frame, then reads one
// command a line from stdin (Host.Usage) until "quit", the end of input or Application.Quit.
// Option: --save DIR keeps the save and PlayerPrefs in DIR (Application.persistentDataPath).
public static class Program
{
    public static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--save")
            {
                Application.persistentDataPath = args[i + 1];
            }
        }
        Host.RegisterScenes();
        if (Environment.GetEnvironmentVariable("EXAMPLE_REPORT") != null)
        {
            // which of the game's own references the builders left unset
            Blank.Report = s => Console.Error.WriteLine("unset: " + s);
        }
        Print(Host.Execute("scene Start"));
        string line;
        while (!Host.Quitting && !Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            Print(Host.Execute(line));
        }
        return 0;
    }

    static void Print(string text)
    {
        if (text.Length > 0)
        {
            Console.WriteLine(text);
        }
    }
}
