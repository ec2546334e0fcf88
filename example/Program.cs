using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// Starts the game as the host: registers the scenes, loads "Start" and runs a frame, then reads one
// command a line from stdin (Host.Usage) until "quit", the end of input or Application.Quit.
public static class Program
{
    public static int Main(string[] args)
    {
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
