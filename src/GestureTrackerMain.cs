/*
 * Collects strokes in one static list across calls. SaveGestureList writes them to one text file
 * per level under persistentDataPath and then empties the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Keeps the level's strokes while DropMain.TRACKING is on and writes them to a file.
/// </summary>
public class GestureTrackerMain
{
	static List<Gesture> gestures = new List<Gesture>();

	public static void AddGesture(Gesture _gesture)
	{
		gestures.Add(_gesture);
	}

	public static void SaveGestureList(bool _levelCleared)
	{
		StringBuilder text = new StringBuilder();
		text.AppendLine("level " + LevelDATA.currentLevel + " cleared " + _levelCleared);
		foreach (Gesture gesture in gestures)
		{
			for (int i = 0; i < gesture.vecCount; i++)
			{
				// Points are written as x,y with one decimal and an invariant decimal point,
				// separated by spaces: (12.34, 5) gives "12.3,5.0 ".
				text.Append(gesture.gVectors[i].x.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + ","
					+ gesture.gVectors[i].y.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + " ");
			}
			text.AppendLine();
		}

		string path = Path.Combine(Application.persistentDataPath, "gestures_level" + LevelDATA.currentLevel + ".txt");
		Directory.CreateDirectory(Application.persistentDataPath);
		// A later save for the same level overwrites this file.
		File.WriteAllText(path, text.ToString());
		Debug.Log("Gestures saved to " + path);
		gestures.Clear();
	}
}
