using UnityEngine;

/// <summary>
/// Counts the circles of the level under "LevelConstruction" and resets or clears the level.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public bool isZeroLevel;

	public static int collectiblesCount;
	public static int collectiblesCollected;
	public static int detonatorsHit;

	CollectibleMain[] collectibles;
	ObstacleMain[] obstacles;

	/// <summary>
	/// Runs before the scene's Start methods, which read the level number and the counters.
	/// </summary>
	void Awake()
	{
		LevelDATA.currentLevel = Application.loadedLevel;
		LevelDATA.nextLevel = LevelDATA.currentLevel + 1;

		collectiblesCollected = 0;
		detonatorsHit = 0;

		GameObject construction = GameObject.Find("LevelConstruction");
		collectibles = construction.GetComponentsInChildren<CollectibleMain>();
		obstacles = construction.GetComponentsInChildren<ObstacleMain>();
		collectiblesCount = collectibles.Length;
	}

	public static bool IsCompleted()
	{
		return collectiblesCount > 0 && collectiblesCollected >= collectiblesCount;
	}

	public void ResetLevel()
	{
		collectiblesCollected = 0;
		detonatorsHit = 0;

		foreach (CollectibleMain collectible in collectibles)
		{
			collectible.Reset();
		}
		foreach (ObstacleMain obstacle in obstacles)
		{
			obstacle.Reset();
		}
	}

	public void LevelCleared(Vector3 _dropPosition)
	{
		GoTweenConfig scaleDownConfig = new GoTweenConfig().vector3Prop("scale", Vector3.zero).setEaseType(GoEaseType.BackIn);
		foreach (ObstacleMain obstacle in obstacles)
		{
			obstacle.Clear(_dropPosition, scaleDownConfig);
		}

		// The last level has no next one to unlock.
		if (!MainGame.IsLastLevel && LevelDATA.nextLevel > LevelDATA.reachedLevel)
		{
			LevelDATA.reachedLevel = LevelDATA.nextLevel;
			PlayerPrefs.SetInt("level", LevelDATA.reachedLevel);
			PlayerPrefs.Save();
		}
		Debug.Log("Level " + LevelDATA.currentLevel + " cleared");
	}
}
