/*
 * Runs once at startup: activates Play Games, initialises level data, the circle factory and the
 * sound library, migrates old saves, then loads the last played level after 0.25 s.
 */
using UnityEngine;

public class PreSplashScreen : MonoBehaviour {

	void Start () {
		GooglePlayGames.PlayGamesPlatform.Activate ();

		float cameraSize = SingletonMB<ScreenHelper>.Instance.cameraSize;

		LevelDATA.Init ();
		SingletonMB<CircleFACTORY>.Instance.Init ();

    	GameObject go = GameObject.Instantiate(Resources.Load("SoundLibrary")) as GameObject;
        AudioManager.soundLib = go.GetComponent<SoundLIB>();

        // one-time migration: a save with lastLevelSolved is moved to level 61, and the flag stops
        // it repeating
        if(!PlayerPrefs.HasKey("firstPlaySinceLevelsUpdate"))
        {
            if(PlayerPrefs.HasKey("lastLevelSolved"))
            {
                PlayerPrefs.DeleteKey("lastLevelSolved");
                PlayerPrefs.SetInt("level", 61);
                PlayerPrefs.SetInt("levelLastPlayed", 61);
            }

            PlayerPrefs.SetInt("firstPlaySinceLevelsUpdate", 0);
            PlayerPrefs.Save();
        }

		// wait a little before loading the first level
        Invoke("LoadFirstLevel", 0.25f);
	}

    void LoadFirstLevel()
    {
        LevelDATA.LoadLastPlayedLevel ();
    }
}
