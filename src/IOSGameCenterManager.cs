/*
 * Signs in through Play Games and reports achievement progress. ShowGameCenter either opens the
 * achievements UI or starts authentication. On success, ProcessAuthentication rebuilds
 * AchievementsDATA and loads the server's progress into it; the load callback then initialises
 * both trackers and calls ShowGameCenter again, which now opens the UI. The authenticating flag
 * blocks a second sign-in while one is pending, and it is cleared on wake, on pause and in the
 * callback. The trackers send progress through ReportAchievement, which updates the local table
 * only after the server accepts it.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class IOSGameCenterManager : SingletonMB<IOSGameCenterManager>
{
	private bool authenticating = false;
	public static bool useSocial = true;

	private string achievementToSet;
	private string dbgTxt = "nothing";

	void Start()
	{
        DontDestroyOnLoad(gameObject);

		if(useSocial) {
			PlayGamesPlatform.DebugLogEnabled = false;
			PlayGamesPlatform.Activate();
			authenticating = false;
		}
	}

	void Awake()
	{
		authenticating = false;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		authenticating = false;
	}

	// Toto sa spustí po callbacku, že sa podarilo pripojiť na Social
	private void ProcessAuthentication(bool success)
	{
		authenticating = false;
		dbgTxt += success;
		if (success) {
			Debug.Log ("Authenticated! userName: " + Social.localUser.userName);
			AchievementsDATA.Init ();
			Social.LoadAchievements (ProcessLoadedAchievements);
		} else {
			Debug.Log ("Failed to authenticate");
			((PlayGamesPlatform)Social.Active).SignOut();
	
		}
	}

	// Spustí sa po tom, čo sa aktuálny stav dosiahnutých achievementov načítal u nás [Social.LoadAchievements()]
	private void ProcessLoadedAchievements (IAchievement[] achievements)
	{
		if (achievements.Length == 0) {
			Debug.Log ("Error: no achievements found");
		}
		else {
			foreach (IAchievement achiev in achievements){
				if ( AchievementsDATA.achievements.ContainsKey(achiev.id) ) {
					// The percentage is truncated to a whole number, so 99.7 is stored as 99 and
					// stays below 100. IDs the server returns that are not in the table are only
					// logged.
					AchievementsDATA.achievements[achiev.id] = (int)achiev.percentCompleted;
				}
				else{
					Debug.Log("Achievement " + achiev.id + " not found in AchievementsDATA.achievements");
				}
			}				
		}

		// This runs even when the server returned nothing, so the trackers can still re-report
		// what was reached locally.
		SingletonMB<LevelAchievementTracker>.Instance.Init();
		SingletonMB<PerfectRunTracker>.Instance.Init();

		ShowGameCenter ();
	}

	private void SetNewAchievements(IAchievement[] achievements)
	{
		if (!useSocial) {
			return;
		}

		if (achievements.Length == 0) {
			Debug.Log ("Error: no achievements foundd");
		}
		else {
			Debug.Log ("Got " + achievements.Length + " achievementss");
		}
	}

	public void ShowGameCenter(){
		if (!useSocial || authenticating) {
			return;
		}

		if (PlayGamesPlatform.Instance.IsAuthenticated()) {
			Social.ShowAchievementsUI ();
		} else {
			authenticating = true;
			Social.localUser.Authenticate (ProcessAuthentication);
		}
	}

	public bool IsAuthenticated(){
		return PlayGamesPlatform.Instance.IsAuthenticated();
	}

	/// <summary>
	/// Skips a progress the server already holds, unless _reportAgain says the caller checked it.
	/// </summary>
	public void ReportAchievement(string _id, double _progress, bool _reportAgain = false){
		if (!useSocial || !IsAuthenticated()) {
			return;
		}
		// When _reportAgain is false, a stored value of 100 suppresses a new report of 100. An ID
		// that is not in the table is always sent.
		if (!_reportAgain && AchievementsDATA.achievements.ContainsKey(_id) && AchievementsDATA.achievements[_id] >= _progress) {
			return;
		}
		Social.ReportProgress (_id, _progress, (bool success) => {
			if (success) {
				AchievementsDATA.achievements[_id] = _progress;
			}
		});
	}
}
