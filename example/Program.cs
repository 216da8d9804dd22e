using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as Unity would and plays the commands read from standard input.
/// Options: --debug (the debug panels of a debug build), --screen WxH, --data DIR (PlayerPrefs).
/// </summary>
public static class Program
{
    public static void Main(string[] _args)
    {
        bool debug = Array.IndexOf(_args, "--debug") >= 0;
        int width = 1024, height = 768;
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DropGame");
        for (int i = 0; i + 1 < _args.Length; i++)
        {
            if (_args[i] == "--screen")
            {
                string[] size = _args[i + 1].Split('x');
                width = int.Parse(size[0]);
                height = int.Parse(size[1]);
            }
            else if (_args[i] == "--data")
            {
                data = _args[i + 1];
            }
        }

        Scenes.Boot(data, debug, width, height);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
            {
                Console.WriteLine("> " + line.Trim());
            }
            if (!Player.Run(line))
            {
                break;
            }
        }
        Engine.Quit();
    }
}
