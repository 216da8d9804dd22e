/*
 * Draws three debug buttons on every GUI pass and persists across scene loads. One resets all Game
 * Center achievements, one deletes and saves all PlayerPrefs, and one opens the achievements UI.
 */
using UnityEngine;

public class ResetSocial : MonoBehaviour 
{
	static System.Action<bool> ev;

	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void OnGUI()
	{
		if (GUI.Button(new Rect(10, 10, 80, 50), "Reset GC"))
        {
			UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ResetAllAchievements((bool resetResult) =>
			{
				Debug.Log(resetResult ? "Reset done." : "Reset failed.");
			});
        }
		if (GUI.Button(new Rect(10, 70, 80, 30), "Reset Progress"))
        {
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
		}

		if (GUI.Button(new Rect(10, 130, 80, 30), "Show UI"))
        {
			Social.ShowAchievementsUI();
		}
    }
}
