using UnityEngine;

/// <summary>
/// Level progress: "level" holds the reached level, "lastLevelSolved" is 100 once the last level
/// is solved, "levelLastPlayed" is where a new start resumes.
/// </summary>
public class LevelDATA
{
	public static int currentLevel;
	public static int nextLevel;
	public static int reachedLevel;
	public static bool lastLevelSolved;

	public static void Init()
	{
		reachedLevel = PlayerPrefs.GetInt("level", 0);
		lastLevelSolved = PlayerPrefs.GetInt("lastLevelSolved", 0) == 100;
	}

	public static void LoadLastPlayedLevel()
	{
		// Read again, since PreSplashScreen may have moved older progress after Init.
		Init();
		Application.LoadLevel(PlayerPrefs.GetInt("levelLastPlayed", 0));
	}
}
