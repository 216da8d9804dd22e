/*
 * Grants the level-milestone achievements. Each band of five levels (ten for the first band) has
 * one ID, which is set to 100 once LevelDATA.reachedLevel has passed that band. OnLevelWasLoaded
 * reports only the highest band reached on each scene load. ReportMissedLevelAchievements, reached
 * through Init, sends every passed band that the server still holds below 100. Both need
 * IOSGameCenterManager to be authenticated, and both read the shared AchievementsDATA table. The
 * last milestone also requires LevelDATA.lastLevelSolved.
 */
using GooglePlayGames;
using UnityEngine;

public class LevelAchievementTracker : SingletonMB<LevelAchievementTracker>
{
	public int lastLevelReported;

	void Start()
	{
        // Keeps the tracker alive across scene changes so that OnLevelWasLoaded fires on each
        // later load.
        DontDestroyOnLoad(gameObject);
	}

	// ReportMissedLevelAchievements
	public void Init ()
	{
		// IOSGameCenterManager calls this after it copies the server's progress into
		// AchievementsDATA, so the catch-up pass compares against fresh values.
		ReportMissedLevelAchievements ();
	}

	// Pri každej zmene levelu sa toto zavolá - na tomto je naviazané počítanie a ukladanie achievementov
	void OnLevelWasLoaded(int level) 
	{
		// While signed out, nothing is reported or queued. A band passed in that time is picked up
		// later by ReportMissedLevelAchievements.
		if (!SingletonMB<IOSGameCenterManager>.Instance.IsAuthenticated()) {
			Debug.Log("GameCenter not authenticated!");
			return;
		}

		// The chain tests thresholds from high to low and stops at the first match, so at most one
		// ID is chosen per load. Threshold n+1 awards the band ending at n: reachedLevel 23 fails
		// the 26 test and passes the 21 test, which gives the #20 ID. Below 11, nothing is chosen.
		string achievementToReport = string.Empty;
		if( LevelDATA.reachedLevel >= 80){
			// At 80 or above, the ID is chosen only when the last level is solved. Otherwise no ID
			// is reported at all, not even #75, because this branch of the else-if chain has
			// already been taken.
			if ( LevelDATA.lastLevelSolved ){ //# lvls 80
				achievementToReport = "CgkI35TOgYIPEAIQGw"; // #80 Body berst
			}
		}
		else if( LevelDATA.reachedLevel >= 76){
			achievementToReport = "CgkI35TOgYIPEAIQGg"; // #75 Bosorky berst
		}
		else if( LevelDATA.reachedLevel >= 71){
			achievementToReport = "CgkI35TOgYIPEAIQGQ"; // #70 Jazero berst
		}
		else if( LevelDATA.reachedLevel >= 66){
			achievementToReport = "CgkI35TOgYIPEAIQGA"; // #65 Vatikán berst
		}
		else if( LevelDATA.reachedLevel >= 61){
			achievementToReport = "CgkI35TOgYIPEAIQDA"; // #60 My berst
		}
		else if( LevelDATA.reachedLevel >= 56){
			achievementToReport = "CgkI35TOgYIPEAIQCw"; // #55 Ruky berst
		}
		else if( LevelDATA.reachedLevel >= 51){
			achievementToReport = "CgkI35TOgYIPEAIQCg"; // #50 Stromy berst
		}
		else if( LevelDATA.reachedLevel >= 46){
			achievementToReport = "CgkI35TOgYIPEAIQCQ"; // #45 Kvety berst
		}
		else if( LevelDATA.reachedLevel >= 41){
			achievementToReport = "CgkI35TOgYIPEAIQCA"; // #40 Mestská noc berst
		}
		else if( LevelDATA.reachedLevel >= 36){
			achievementToReport = "CgkI35TOgYIPEAIQBw"; // #35 Jaskyňa berst, trikový level
		}
		else if( LevelDATA.reachedLevel >= 31){
			achievementToReport = "CgkI35TOgYIPEAIQBQ"; // #30 Nebesá berst
		}
		else if( LevelDATA.reachedLevel >= 26){
			achievementToReport = "CgkI35TOgYIPEAIQBA"; // #25 Ležadlá berst
		}
		else if( LevelDATA.reachedLevel >= 21){
			achievementToReport = "CgkI35TOgYIPEAIQAw"; // #20 Koťátko berst
		}
		else if( LevelDATA.reachedLevel >= 16){
			achievementToReport = "CgkI35TOgYIPEAIQAg"; // #15 Auto berst
		}
		else if( LevelDATA.reachedLevel >= 11){
			achievementToReport = "CgkI35TOgYIPEAIQAQ"; // #10 Vagón berst
		}

		// ReportAchievement skips the call when the stored value is already 100, so reloading
		// scenes at the same level does not resend the milestone.
		if ( achievementToReport != string.Empty ){
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement(achievementToReport, 100);
		}
	}


	// Vergleistic on Server achievements and COMPARE with local achievement - if local is greater then:
	// report local achievement
	public void ReportMissedLevelAchievements()
	{
		if (!SingletonMB<IOSGameCenterManager>.Instance.IsAuthenticated()) {
			Debug.Log("GameCenter not authenticated!");
			return;
		}

		// Porovnáva Lokálny stav achievementov s tým na servri a reportuje tie, ktoré lokálne sa dosiahli na servri nedosiahli
		if ( LevelDATA.reachedLevel >= 11 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQAQ"] < 100 ) { //# lvls 1-10
			// Passing true bypasses ReportAchievement's own comparison, because the < 100 test
			// here has already made it.
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQAQ", 100, true); // #10 Vagón berst
		}
		if ( LevelDATA.reachedLevel >= 16 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQAg"] < 100 ) { //# lvls 11-15
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQAg", 100, true); // #15 Auto berst
		}
		if ( LevelDATA.reachedLevel >= 21 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQAw"] < 100 ) { //# lvls 16-20
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQAw", 100, true); // #20 Koťátko berst
		}
		if ( LevelDATA.reachedLevel >= 26 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQBA"] < 100 ) { //# lvls 21-25
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQBA", 100, true); // #25 Ležadlá berst
		}
		if ( LevelDATA.reachedLevel >= 31 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQBQ"] < 100 ) { //# lvls 26-30
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQBQ", 100, true); // #30 Nebesá berst
		}
		if ( LevelDATA.reachedLevel >= 36 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQBw"] < 100 ) { //# lvls 31-35
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQBw", 100, true); // #35 Jaskyňa berst, trikový level
		}
		if ( LevelDATA.reachedLevel >= 41 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQCA"] < 100 ) { //# lvls 36-40
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQCA", 100, true); // #40 Mestská noc berst
		}
		if ( LevelDATA.reachedLevel >= 46 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQCQ"] < 100 ) { //# lvls 41-45
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQCQ", 100, true); // #45 Kvety berst
		}
		if ( LevelDATA.reachedLevel >= 51 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQCg"] < 100 ) { //# lvls 46-50
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQCg", 100, true); // #50 Stromy berst
		}
		if ( LevelDATA.reachedLevel >= 56 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQCw"] < 100 ) { //# lvls 51-55
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQCw", 100, true); // #55 Ruky berst
		}
		if ( LevelDATA.reachedLevel >= 61 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQDA"] < 100 ) { //# lvls 56-60
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQDA", 100, true); // #60 My berst
		}
		if ( LevelDATA.reachedLevel >= 66 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQGA"] < 100 ) { //# lvls 61-65
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQGA", 100, true); // #65 Vatikán berst
		}
		if ( LevelDATA.reachedLevel >= 71 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQGQ"] < 100 ) { //# lvls 66-70
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQGQ", 100, true); // #70 Jazero berst
		}
		if ( LevelDATA.reachedLevel >= 76 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQGg"] < 100 ) { //# lvls 71-75
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQGg", 100, true); // #75 Bosorky berst
		}
		// The #80 band keeps the extra lastLevelSolved condition from OnLevelWasLoaded, so
		// reaching level 80 alone does not award it.
		if ( LevelDATA.reachedLevel >= 80 && AchievementsDATA.achievements["CgkI35TOgYIPEAIQGw"] < 100 && LevelDATA.lastLevelSolved ) { //# lvls 76-80
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("CgkI35TOgYIPEAIQGw", 100, true); // #80 Body berst
		}
	}

	/// <summary>
	/// Resends the stored progress value, not 100, for at most one band. The chain runs from the
	/// highest band down and stops at the first band whose threshold is exceeded and whose stored
	/// value is below 100. A band already at 100 does not stop the chain; lower bands are then
	/// tested. Thresholds use &gt; here, so reachedLevel 76 fails the first test and goes on to the
	/// 71 test. These keys differ from the IDs used by the other two methods.
	/// </summary>
	public void ReportLastReportedAchieventAgain ()
	{
		if (!SingletonMB<IOSGameCenterManager>.Instance.IsAuthenticated()) {
			Debug.Log("GameCenter not authenticated!");
			return;
		}

		// Example: reachedLevel 78 with this entry at 40 sends 40 again, with the comparison
		// bypassed.
		if ( LevelDATA.reachedLevel > 76 && AchievementsDATA.achievements["bleklevels76to80"] < 100) { //# lvls 76-80
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels76to80", AchievementsDATA.achievements["bleklevels76to80"], true); // #80 Body berst
		}
		else if ( LevelDATA.reachedLevel > 71 && AchievementsDATA.achievements["bleklevels71to75"] < 100) { //# lvls 71-75
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels71to75", AchievementsDATA.achievements["bleklevels71to75"], true); // #75 Bosorky berst
		}
		else if ( LevelDATA.reachedLevel > 66 && AchievementsDATA.achievements["bleklevels66to70"] < 100) { //# lvls 66-70
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels66to70", AchievementsDATA.achievements["bleklevels66to70"], true); // #70 Jazero berst
		}
		else if ( LevelDATA.reachedLevel > 61 && AchievementsDATA.achievements["bleklevels61to65"] < 100) { //# lvls 61-65
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels61to65", AchievementsDATA.achievements["bleklevels61to65"], true); // #65 Vatikán berst
		}
		else if ( LevelDATA.reachedLevel > 56 && AchievementsDATA.achievements["bleklevels56to60"] < 100) { //# lvls 56-60
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels56to60", AchievementsDATA.achievements["bleklevels56to60"], true); // #60 My berst
		}
		else if ( LevelDATA.reachedLevel > 51 && AchievementsDATA.achievements["bleklevels51to55"] < 100) { //# lvls 51-55
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels51to55", AchievementsDATA.achievements["bleklevels51to55"], true); // #55 Ruky berst
		}
		else if ( LevelDATA.reachedLevel > 46 && AchievementsDATA.achievements["bleklevels46to50"] < 100) { //# lvls 46-50
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels46to50", AchievementsDATA.achievements["bleklevels46to50"], true); // #50 Stromy berst
		}
		else if ( LevelDATA.reachedLevel > 41 && AchievementsDATA.achievements["bleklevels41to45"] < 100) { //# lvls 41-45
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels41to45", AchievementsDATA.achievements["bleklevels41to45"], true); // #45 Kvety berst
		}
		else if ( LevelDATA.reachedLevel > 36 && AchievementsDATA.achievements["bleklevels36to40"] < 100) { //# lvls 36-40
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels36to40", AchievementsDATA.achievements["bleklevels36to40"], true); // #40 Mestská noc berst
		}
		else if ( LevelDATA.reachedLevel > 31 && AchievementsDATA.achievements["bleklevels31to35"] < 100) { //# lvls 31-35
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels31to35", AchievementsDATA.achievements["bleklevels31to35"], true); // #35 Jaskyňa berst, trikový level
		}
		else if ( LevelDATA.reachedLevel > 26 && AchievementsDATA.achievements["bleklevels26to30"] < 100) { //# lvls 26-30
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels26to30", AchievementsDATA.achievements["bleklevels26to30"], true); // #30 Nebesá berst
		}
		else if ( LevelDATA.reachedLevel > 21 && AchievementsDATA.achievements["bleklevels21to25"] < 100) { //# lvls 21-25
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels21to25", AchievementsDATA.achievements["bleklevels21to25"], true); // #25 Ležadlá berst
		}
		else if ( LevelDATA.reachedLevel > 16 && AchievementsDATA.achievements["bleklevels16to20"] < 100) { //# lvls 16-20
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels16to20", AchievementsDATA.achievements["bleklevels16to20"], true); // #20 Koťátko berst
		}
		else if ( LevelDATA.reachedLevel > 11 && AchievementsDATA.achievements["bleklevels11to15"] < 100) { //# lvls 11-15
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels11to15", AchievementsDATA.achievements["bleklevels11to15"], true); // #15 Auto berst
		}
		else if ( LevelDATA.reachedLevel > 1 && AchievementsDATA.achievements["bleklevels1to10"] < 100) { //# lvls 1-10
			SingletonMB<IOSGameCenterManager>.Instance.ReportAchievement("bleklevels1to10", AchievementsDATA.achievements["bleklevels1to10"], true); // #10 Vagón berst
		}
	}

	// Enables the default achievement completion banner.
	void EnableShowCompletion() {
		// Calls Unity's Game Center platform class directly rather than going through the Play
		// Games platform activated in IOSGameCenterManager.
		UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
	}
}
