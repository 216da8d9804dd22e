using System;
using System.Collections.Generic;
using UnityEngine;

public class PerfectRunTracker : SingletonMB<PerfectRunTracker>
{
	/// <summary>
	/// Počet za sebou idúcich perfektných hier.
	/// </summary>
	public int perfectLevelsCount;

	/// <summary>
	/// Počet znakov, ktoré sa počítajú - treba naraz v jednom leveli
	/// </summary>
	private int receivedGesturesCount;

	/// <summary>
	/// Dôležité aj pri resetovaní hry, lebo sa to volá so zmenou levela - aj v tomto prípade
	/// treba zabrániť tomu, aby sa počítali achievementy ...
	/// </summary>
	private bool isTracking;

	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void Init()
	{
		Debug.Log ("PerfectRunTracker.Instance.Inic() call");
		// Until this runs, SubmitGesture and level loads are ignored, so no streak builds before
		// the server state is known.
		isTracking = true;

		// Overí chýbajúce achievementy a ohlási dosiahnutie chýbajúcich
		ReportMissedPerfectAchievements ();
	}

	// Pri každej zmene levelu sa toto zavolá - skontroluje sa počet znakov a podľa toho sa evt reportuje achievement
	void OnLevelWasLoaded(int level) 
	{
		// Ak Inic nedobehol, tak tu netreba nič robiť
		if (!isTracking) {
			return;
		}

		// Check if proper number of gesture was received.
		if (receivedGesturesCount == 1)
		{
			perfectLevelsCount++;
		}
		else
		{
			perfectLevelsCount = 0;
		}

		CheckForAchievement();

		// Cleared after the check so the next level counts from zero.
		receivedGesturesCount = 0;
	}

	private void CheckForAchievement()
	{
		Debug.Log("PERFECT COUNT: " + perfectLevelsCount);
		// Fires only on an exact key match: streaks of 3, 5 and 10 report, while 4 or 11 report
		// nothing.
		if (AchievementsDATA.perfectLineDefs.ContainsKey(perfectLevelsCount))
		{
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement(AchievementsDATA.perfectLineDefs[perfectLevelsCount], 100);
		}
	}


	// Vergleistic on Server achievements and COMPARE with local achievement - if local is greater then:
	// report local achievement
	public void ReportMissedPerfectAchievements()
	{
		if (!SingletonMB<IOSGameCenterManager>.Instance.IsAuthenticated()) {
			Debug.Log("GameCenter not authenticated!");
			return;
		}

		// Treats the values as ordered by streak length, as they were added (3 up to 60).
		string[] pplKeys = new string[AchievementsDATA.perfectLineDefs.Count];
		AchievementsDATA.perfectLineDefs.Values.CopyTo(pplKeys, 0);

		int sidx;
		// Finds the highest completed streak ID. It ends at -1 when none is complete, so nothing
		// is reported.
		for (sidx = pplKeys.Length-1; sidx >= 0; sidx--) {
			if (AchievementsDATA.achievements[pplKeys[sidx]] == 100) {
				break;
			}
		}

		// Sends every lower streak ID not yet at 100. Example: with the 20-streak done and the
		// 5-streak not, the 5-streak is sent.
		for (int i = 0; i < sidx; i++) {

			if (AchievementsDATA.achievements[pplKeys[i]] != 100) {
				SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement(pplKeys[i], 100);
			}
		}
	}

	/// <summary>
	/// Toto zavolá každý jeden druh znaku.
	/// </summary>
	public void SubmitGesture()
	{
		if (!isTracking) {
			return;
		}

		receivedGesturesCount++;
	}


	/// <summary>
	/// Nulovanie lebo na callback sa reportuje podľa receivedGesturesCount, kde sa kumuluje znak z každého levelu.
	/// Nul-ovanie je nutné pri oneskorení event handler-a.
	/// </summary>
	public void ResetTracking()
	{
		perfectLevelsCount = 0;
		receivedGesturesCount = 0;
	}

}
