/*
 * Measures how long the game was closed: on quit it saves the current time to PlayerPrefs, and on
 * the next start it reads that time back and logs the elapsed span. Pause changes are only logged.
 */
using UnityEngine;
using System;

public class TrackerManager : SingletonMB<TrackerManager>
{
	public DateTime gameStatrDate;
	private DateTime currentDate;
	private DateTime oldDate;
	void Start()
	{
		Debug.Log(TimeSinceLastGemeStart());
	}

	TimeSpan TimeSinceLastGemeStart()
	{
		Debug.Log("has quit date: " + PlayerPrefs.HasKey("quitDate"));
		// try to get last quit date
		currentDate = System.DateTime.Now;
		long dateQuitLong;
		if (PlayerPrefs.HasKey("quitDate"))
		{
			dateQuitLong = Convert.ToInt64(PlayerPrefs.GetString("quitDate"));
		}
		else
		{
			// With no saved date, the current time is used, so the difference is about zero.
			dateQuitLong = DateTime.Now.ToBinary();
		}
		DateTime oldDate = DateTime.FromBinary(dateQuitLong);
		print("oldDate: " + oldDate);
		
		TimeSpan difference = currentDate.Subtract(oldDate);
		print("Difference: " + difference);

		return difference;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log("TrackerManager.OnApplicationPause: " + pauseStatus);
	}

	void OnApplicationQuit()
	{
		// ToBinary keeps the DateTime kind, which FromBinary restores on the next start.
		PlayerPrefs.SetString("quitDate", DateTime.Now.ToBinary().ToString());
		PlayerPrefs.Save();
		print("Saving this date to prefs: " + DateTime.Now);
	}
	
	void Update()
	{
	}
	
	public void Init()
	{

	}
}
