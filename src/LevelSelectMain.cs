using UnityEngine;

/// <summary>
/// The level select kept across levels: the previous or the next unlocked level, and the
/// achievements, which sign in first.
/// </summary>
public class LevelSelectMain : MonoBehaviour
{
	bool isHidden;

	void Start()
	{
		DontDestroyOnLoad(transform.root.gameObject);
	}

	void OnLevelWasLoaded(int _level)
	{
		isHidden = false;
	}

	Rect ButtonRect(int _index)
	{
		return new Rect(Screen.width - 330 + _index * 110, 10, 100, 60);
	}

	void OnGUI()
	{
		if (isHidden)
		{
			return;
		}

		GUI.color = Color.white;
		if (LevelDATA.currentLevel > 0 && GUI.Button(ButtonRect(0), "<"))
		{
			ChangeLevel(LevelDATA.currentLevel - 1);
		}
		if (LevelDATA.currentLevel < LevelDATA.reachedLevel && GUI.Button(ButtonRect(1), ">"))
		{
			ChangeLevel(LevelDATA.currentLevel + 1);
		}
		if (GUI.Button(ButtonRect(2), "Achievements"))
		{
			IOSGameCenterManager.Instance.ShowGameCenter();
		}
	}

	void ChangeLevel(int _level)
	{
		// A change of level by hand breaks the perfect-run streak.
		PerfectRunTracker.Instance.ResetTracking();
		Application.LoadLevel(_level);
	}

	/// <summary>
	/// A touch is on the buttons.
	/// </summary>
	public bool hasUserInteraction()
	{
		if (isHidden)
		{
			return false;
		}
		Rect panel = new Rect(Screen.width - 330, 10, 320, 60);
		foreach (Touch touch in Input.touches)
		{
			if (panel.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
			{
				return true;
			}
		}
		return false;
	}

	public void Hide()
	{
		isHidden = true;
	}
}
