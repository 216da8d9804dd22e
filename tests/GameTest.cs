using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world a test, started as the README's start command starts it, with its own PlayerPrefs
/// folder and the log kept for the asserts.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> log = new List<string>();
    protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected void Boot(bool _debug = false, int _width = 1024, int _height = 768)
    {
        DeleteProgressGUI.isVisible = false;
        DropMain.TRACKING = false;
        Engine.log = log.Add;
        Scenes.Boot(data, _debug, _width, _height);
    }

    /// <summary>Starts the game with saved progress and waits until the level has set up.</summary>
    protected void StartAt(int _level, int _reached = -1)
    {
        Boot();
        PlayerPrefs.SetInt("firstPlaySinceLevelsUpdate", 0);
        PlayerPrefs.SetInt("levelLastPlayed", _level);
        PlayerPrefs.SetInt("level", Math.Max(_level, _reached));
        Player.Wait(0.6f);
    }

    protected void Play(string _commands)
    {
        foreach (string line in _commands.Split('\n'))
        {
            Player.Run(line);
        }
    }

    protected static MainGame Game { get { return GameObject.Find("MainGameScripts").GetComponent<MainGame>(); } }
    protected static T Find<T>(string _name) { return GameObject.Find(_name).GetComponent<T>(); }
    protected bool Logged(string _text) { return log.Any(l => l.Contains(_text)); }

    /// <summary>A stroke left of the three circles: its replay bursts them all.</summary>
    protected const string CLEARING_STROKE = "draw 100,400 120,400 140,400 160,400 180,400 200,400";
    /// <summary>A stroke below the circle at (300,400): its replay bursts it and leaves the top.</summary>
    protected const string UPWARD_STROKE = "draw 300,250 300,260 300,270 300,280 300,290 300,300";
    /// <summary>A stroke left of the turning detonator at (800,550): its replay sets it off.</summary>
    protected const string DETONATOR_STROKE = "draw 620,550 640,550 660,550 680,550";
    protected static readonly string LOOP = Loop(700, 250);

    /// <summary>A closed loop of radius 50 around the point, drawn from its right.</summary>
    protected static string Loop(int _x, int _y)
    {
        return "draw " + string.Join(" ", Enumerable.Range(0, 17).Select(i => (int)(_x + 50 * Math.Cos(i * Math.PI / 8)) + "," + (int)(_y + 50 * Math.Sin(i * Math.PI / 8))));
    }

    protected void SignIn()
    {
        Player.Tap(new Vector2(964, 728));
        Player.Wait(0.1f);
    }

    public void Dispose()
    {
        Engine.log = Console.WriteLine;
        if (Directory.Exists(data))
        {
            Directory.Delete(data, true);
        }
    }
}
