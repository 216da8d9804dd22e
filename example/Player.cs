using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the typed commands on the frames: draw x,y x,y …, tap x,y, touches N, key K, wait S.
/// Points are screen pixels, y from the bottom.
/// </summary>
public static class Player
{
    static Vector2 Point(string _text)
    {
        string[] xy = _text.Split(',');
        return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
    }

    static void Frame(TouchPhase _phase, Vector2 _position, int _fingers = 1)
    {
        Engine.SetInput(Enumerable.Range(0, _fingers).Select(i => new Touch { fingerId = i, phase = _phase, position = _position + new Vector2(30 * i, 0) }).ToArray());
        Engine.Step();
    }

    /// <summary>One finger: down at the first point, one point a frame, up after the last.</summary>
    public static void Draw(params Vector2[] _points)
    {
        Frame(TouchPhase.Began, _points[0]);
        foreach (Vector2 point in _points.Skip(1))
        {
            Frame(TouchPhase.Moved, point);
        }
        Frame(TouchPhase.Ended, _points[_points.Length - 1]);
        Engine.SetInput(new Touch[0]);
    }

    public static void Tap(Vector2 _point)
    {
        Draw(_point, _point, _point);
    }

    public static void Touches(int _fingers)
    {
        Frame(TouchPhase.Began, new Vector2(20, 20), _fingers);
        Frame(TouchPhase.Ended, new Vector2(20, 20), _fingers);
        Engine.SetInput(new Touch[0]);
    }

    public static void Key(KeyCode _key)
    {
        Engine.SetInput(new Touch[0], _key);
        Engine.Step();
        Engine.SetInput(new Touch[0]);
    }

    public static void Wait(float _seconds)
    {
        Engine.Steps((int)Math.Round(_seconds * 60));
    }

    /// <summary>Plays one command line; false for quit.</summary>
    public static bool Run(string _line)
    {
        string[] words = _line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        switch (words[0])
        {
            case "draw": Draw(words.Skip(1).Select(Point).ToArray()); break;
            case "tap": Tap(Point(words[1])); break;
            case "touches": Touches(int.Parse(words[1])); break;
            case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "quit": return false;
            default: Debug.Log("Unknown command: " + words[0]); break;
        }
        return true;
    }
}
