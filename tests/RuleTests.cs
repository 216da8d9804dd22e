/*
 * Tests set up edge states directly, by writing PlayerPrefs before the first wait, moving scene
 * objects into a projectile's path or changing static fields, and then use the same scripted input
 * and log checks as JobTests. The helpers SetOffDetonator, PutInPath and Turn all advance the
 * shared game clock, so each test's timing depends on the helpers it calls and in what order. Many
 * tests check that something did not happen, such as a drop, a log line or a report, and clear the
 * log first so that only lines from the step under test are counted.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// An old save lacks the firstPlaySinceLevelsUpdate key: with 100 solved it is expected to load
    /// level 61 and save 61, while a new-layout save loads its last played level and leaves the
    /// level key at 0.
    /// </summary>
    [Theory]
    [InlineData(false, 7, 100, 7)]
    [InlineData(true, 7, 100, 61)]
    [InlineData(false, -1, -1, 0)]
    public void Boot_MovesOnlyProgressSavedUnderTheOlderLayout(bool _oldLayout, int _lastPlayed, int _lastSolved, int _expectedLevel)
    {
        Boot();
        // The key is written only for a new-layout save, so its absence is the only difference
        // between the first two cases.
        if (!_oldLayout && _lastPlayed >= 0)
        {
            PlayerPrefs.SetInt("firstPlaySinceLevelsUpdate", 0);
        }
        if (_lastPlayed >= 0)
        {
            PlayerPrefs.SetInt("levelLastPlayed", _lastPlayed);
            PlayerPrefs.SetInt("lastLevelSolved", _lastSolved);
        }
        // The keys must already be written when this wait lets the game start and read its saved
        // progress.
        Player.Wait(0.5f);

        Assert.Equal(_expectedLevel, Application.loadedLevel);
        Assert.Equal(_oldLayout ? 61 : 0, PlayerPrefs.GetInt("level"));
        // With nothing saved the game starts at level 0, and lastLevelSolved is set only for the
        // new-layout save.
        Assert.Equal(!_oldLayout && _lastPlayed >= 0, LevelDATA.lastLevelSolved);
    }

    [Fact]
    public void Stroke_StartingOnAGameItemOrTheLevelSelectSpawnsNoDrop()
    {
        StartAt(1);
        // The first stroke starts on the circle at (300,400) and the second on the level-select
        // button, so neither may spawn a drop or burst anything.
        Play("draw 300,400 300,390 300,380 300,370\ndraw 744,728 700,700 650,650\nwait 0.2");

        Assert.Equal(0, Game.dropCount);
        Assert.Equal(0, LevelManager.collectiblesCollected);
    }

    [Fact]
    public void Circle_HiddenThenShownOnAnotherPlaceBurstsThere()
    {
        StartAt(1);
        CollectibleMain circle = Find<CollectibleMain>("Circle0");
        circle.Hide();
        circle.ShowOnPos(new Vector3(200, 0, 400));
        // The circle now sits at (200,0,400), and this stroke runs up below it at x=220, so it
        // must burst there and not at its old place.
        Play("draw 220,250 220,260 220,270 220,280 220,290 220,300\nwait 0.3");

        Assert.True(circle.isCollected());
    }

    [Fact]
    public void Stroke_ANewOneDetachesTheOldDropAndResetsTheLevel()
    {
        StartAt(1);
        Play(UPWARD_STROKE + "\nwait 0.3");
        Assert.Equal(1, LevelManager.collectiblesCollected);

        Play("draw 100,100 100,110");

        // The new stroke leaves exactly one Drop-tagged object and resets the count of burst
        // circles; both counters include the second stroke.
        Assert.Single(GameObject.FindGameObjectsWithTag("Drop"));
        Assert.Equal(0, LevelManager.collectiblesCollected);
        Assert.Equal(2, Game.dropCount);
        Assert.Equal(2, Game.touchCount);
    }

    [Fact]
    public void Portal_AtMostTwoFixedOneIncluded()
    {
        StartAt(1);
        // The second loop would make a third portal, so it is refused with a log line and the
        // count stays at 2.
        Play(LOOP + "\nwait 0.2\n" + Loop(300, 600) + "\nwait 0.2");

        Assert.True(Logged("THERE ARE 2 PORTALS. THAT IS MAX."));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Portal").Length);
    }

    [Fact]
    public void Portal_ADropEnteringTheOnlyPortalDies()
    {
        StartAt(1);
        // This stroke heads into the fixed portal at (150,600); with no second portal to exit
        // from, the drop dies and no exit is logged.
        Play("draw 20,600 40,600 60,600\nwait 1");

        Assert.Equal(DropMain.DropState.Dead, Game.currentDrop.dropState);
        Assert.False(Logged("Drop leaves the portal"));
    }

    [Fact]
    public void Tap_RemovesADrawnPortalAndAReflectorButNotAFixedPortal()
    {
        StartAt(1);
        // Tapping the loop's centre removes the drawn portal, tapping the fixed portal does
        // nothing and tapping (900,150) removes the reflector; taps spawn no drops, so the count
        // stays at the one from the loop.
        Play(LOOP + "\nwait 0.2\ntap 700,250\ntap 150,600\ntap 900,150\nwait 0.5");

        Assert.Single(GameObject.FindGameObjectsWithTag("Portal"));
        Assert.NotNull(GameObject.Find("FixedPortal"));
        Assert.Null(GameObject.Find("Reflector"));
        Assert.Equal(1, Game.dropCount);
    }

    static DetonatorProjectileMain SetOffDetonator()
    {
        Player.Run(DETONATOR_STROKE);
        Player.Wait(0.1f);
        // The first projectile found by tag is returned, 0.1 s after the stroke set the detonator
        // off.
        return GameObject.FindGameObjectsWithTag("Projectile")[0].GetComponent<DetonatorProjectileMain>();
    }

    static void PutInPath(string _name, DetonatorProjectileMain _projectile)
    {
        // Position plus 0.3 s of velocity is where a straight-moving projectile will be next; at
        // (800,1,550) moving (100,0,0) that is (830,1,550), and y is then set to 1.
        Vector3 ahead = _projectile.transform.position + _projectile.rigidbody.velocity * 0.3f;
        GameObject.Find(_name).transform.position = new Vector3(ahead.x, 1, ahead.z);
    }

    [Fact]
    public void Projectile_BurstsACircleAndDiesThere()
    {
        StartAt(1);
        DetonatorProjectileMain projectile = SetOffDetonator();
        PutInPath("Circle0", projectile);
        // The 0.5 s wait is longer than the 0.3 s lead, so the projectile reaches the circle and
        // is expected to stop within 40 units of it.
        Player.Wait(0.5f);

        Assert.True(Find<CollectibleMain>("Circle0").isCollected());
        Assert.True((projectile.transform.position - GameObject.Find("Circle0").transform.position).magnitude < 40);
    }

    [Fact]
    public void Projectile_SetsOffAnotherDetonatorAndDiesOnIt()
    {
        StartAt(1);
        // The first 0.5 s turns the detonator until a gun points at Detonator2, so one projectile
        // sets it off and then stays within 40 units of it.
        Play("wait 0.5\n" + DETONATOR_STROKE + "\nwait 0.8");

        Assert.Equal(2, LevelManager.detonatorsHit);
        Vector3 second = GameObject.Find("Detonator2").transform.position;
        Assert.Contains(GameObject.FindGameObjectsWithTag("Projectile"), p => (p.transform.position - second).magnitude < 40);
    }

    [Fact]
    public void Projectile_EnteringADrawnPortalRemovesIt()
    {
        StartAt(1);
        Play(LOOP + "\nwait 0.2");
        DetonatorProjectileMain projectile = SetOffDetonator();
        // The loop's portal is the instance named Portal(Clone); a projectile entering it removes
        // it and leaves only the fixed portal.
        PutInPath("Portal(Clone)", projectile);
        Player.Wait(0.6f);

        Assert.Single(GameObject.FindGameObjectsWithTag("Portal"));
    }

    [Fact]
    public void Offscreen_WaitsForTheProjectilesBeforeTheLevelResets()
    {
        StartAt(1);
        DetonatorManager detonators = Find<DetonatorManager>("MainGameScripts");
        SetOffDetonator();
        Player.Wait(0.5f);

        // At 0.5 s the drop is already dead off screen, but the level keeps its detonator count
        // while a projectile is still flying.
        Assert.Equal(DropMain.DropState.Dead, Game.currentDrop.dropState);
        Assert.True(detonators.HasActiveProjectile());
        Assert.Equal(1, LevelManager.detonatorsHit);

        Player.Wait(3);
        // Three seconds later no projectile is active and the delayed reset has set the count back
        // to 0.
        Assert.False(detonators.HasActiveProjectile());
        Assert.Equal(0, LevelManager.detonatorsHit);
    }

    static float Turn(Transform _detonator, float _seconds)
    {
        float before = _detonator.eulerAngles.y;
        Player.Wait(_seconds);
        // Adding 540 keeps the % operand positive for any difference of two 0–360 angles, and the
        // result lies in [-180,180): 350° to 20° gives (20-350+540)%360-180 = 30.
        return (_detonator.eulerAngles.y - before + 540) % 360 - 180;
    }

    [Fact]
    public void Detonator_GoesOffOnceUntilResetAndTurnsBothWays()
    {
        StartAt(1);
        Transform detonator = GameObject.Find("Detonator").transform;
        Assert.True(Turn(detonator, 0.5f) > 30);
        Player.Wait(3.5f);
        // After another 3.5 s the detonator is expected to have turned the other way.
        Assert.True(Turn(detonator, 0.5f) < -30);

        SetOffDetonator();
        // A second Explode without a reset does not count again; after Reset the same detonator
        // counts once more.
        Find<DetonatorMain>("Detonator").Explode();
        Assert.Equal(1, LevelManager.detonatorsHit);

        Find<DetonatorManager>("MainGameScripts").Reset();
        Find<DetonatorMain>("Detonator").Explode();
        Assert.Equal(2, LevelManager.detonatorsHit);
    }

    [Fact]
    public void LevelAchievements_OnlyTheHighestTierAndEightyOnlyWhenSolved()
    {
        StartAt(79, 80);
        SignIn();
        // Signing in with level 80 reached reports only the highest tier's ID, not the one kept
        // for solving the last level.
        Assert.True(Logged("reported CgkI35TOgYIPEAIQGg"));
        Assert.False(Logged("reported CgkI35TOgYIPEAIQGw"));

        log.Clear();
        Play("tap 744,728\nwait 0.1");
        // While lastLevelSolved is false a level load reports nothing; once it is set, the same
        // tap reports only that last ID.
        Assert.DoesNotContain(log, l => l.StartsWith("[social] reported"));

        LevelDATA.lastLevelSolved = true;
        Play("tap 744,728\nwait 0.1");
        Assert.Equal(new[] { "[social] reported CgkI35TOgYIPEAIQGw at 100%" }, log.Where(l => l.StartsWith("[social] reported")));
    }

    [Fact]
    public void SignIn_AFailureSignsOutAndNothingIsReportedWhileSignedOut()
    {
        StartAt(20, 23);
        // With signInFails set, sign-in logs the failure, leaves the player signed out and writes
        // no social lines.
        PlayGamesPlatform.signInFails = true;
        SignIn();
        Assert.True(Logged("Failed to authenticate"));
        Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.DoesNotContain(log, l => l.StartsWith("[social]"));

        PlayGamesPlatform.signInFails = false;
        SignIn();
        PlayGamesPlatform.Instance.SignOut();
        // After a successful sign-in and a sign-out, the zeroed ID is due, but the level load only
        // logs that no one is signed in.
        AchievementsDATA.achievements["CgkI35TOgYIPEAIQAw"] = 0;
        log.Clear();
        Play("tap 744,728\nwait 0.1");

        Assert.True(Logged("GameCenter not authenticated!"));
        Assert.DoesNotContain(log, l => l.StartsWith("[social]"));
    }

    [Fact]
    public void PerfectRun_OnlyExactStreaksReportAndTwoStrokesBreakTheStreak()
    {
        StartAt(1);
        SignIn();
        // From a count of 3, one clear makes 4 and reports nothing, and the next clear makes 5 and
        // reports: only exact counts trigger a report.
        PerfectRunTracker.Instance.perfectLevelsCount = 3;
        Play(CLEARING_STROKE + "\nwait 3.5");
        Assert.Equal(4, PerfectRunTracker.Instance.perfectLevelsCount);
        Assert.False(Logged("[social] reported"));

        Play(CLEARING_STROKE + "\nwait 3.5");
        Assert.True(Logged("[social] reported CgkI35TOgYIPEAIQDg at 100%"));

        // The short stroke before the clearing stroke makes two strokes on one level, which sets
        // the count back to 0.
        Play("draw 100,100 100,110\n" + CLEARING_STROKE + "\nwait 3.5");
        Assert.Equal(0, PerfectRunTracker.Instance.perfectLevelsCount);
    }

    [Fact]
    public void PerfectRun_SignInReportsTheLowerStreaksMissed()
    {
        StartAt(1);
        // Two IDs are reported before signing in; signing in must then report exactly these three
        // others, in this order.
        Social.ReportProgress("CgkI35TOgYIPEAIQEg", 100, ok => { });
        Social.ReportProgress("CgkI35TOgYIPEAIQDg", 100, ok => { });
        log.Clear();
        SignIn();

        Assert.Equal(new[] { "CgkI35TOgYIPEAIQDQ", "CgkI35TOgYIPEAIQEA", "CgkI35TOgYIPEAIQEQ" },
            log.Where(l => l.StartsWith("[social] reported")).Select(l => l.Split(' ')[2]));
    }

    [Fact]
    public void LastLevel_ShowsTheLastScreenInsteadOfLoading()
    {
        StartAt(80);
        SignIn();
        Play(CLEARING_STROKE + "\nwait 4");

        // On the last level a clear keeps scene 80 loaded, saves 100 as solved and shows the last
        // screen.
        Assert.Equal(80, Application.loadedLevel);
        Assert.Equal(100, PlayerPrefs.GetInt("lastLevelSolved"));
        Assert.True(GameObject.Find("LastScreen").renderer.enabled);
        Assert.True(Logged("[social] reported YOUR_LAST_LEVEL_ACHIEVEMENT_ID at 100%"));
    }

    [Fact]
    public void LevelSelect_HiddenWhileALevelClearsAndRemovedWhereALevelHidesIt()
    {
        StartAt(2);
        // The tap at 0.8 s comes while the level selection is hidden during the clear, so only the
        // clear's own load, to level 3, happens.
        Play(CLEARING_STROKE + "\nwait 0.8\ntap 744,728\nwait 2.5");
        Assert.Equal(3, Application.loadedLevel);

        Application.LoadLevel(1);
        Engine.Step();
        // The flag is set after one step, once the new scene's MainGame exists, and two more steps
        // are expected to remove the level-select prefab.
        Game.showLevelSelectionGUI = false;
        Engine.Step();
        Engine.Step();
        Assert.Null(GameObject.Find("LevelSelectPrefab"));
    }

    [Fact]
    public void DeleteProgressGUI_TheTKeyShowsItAndAWrongOrderDoesNot()
    {
        Boot(true);
        // The same three touch counts in the wrong order must not open the GUI, but the T key
        // does.
        Play("wait 0.5\ntouches 8\ntouches 5\ntouches 4");
        Assert.False(DeleteProgressGUI.isVisible);

        Play("key T");
        Assert.True(DeleteProgressGUI.isVisible);
    }

    [Fact]
    public void ScreenFitting_HighDpiAndWideScreens()
    {
        Boot(false, 1366, 768);
        // At 300 dpi antialiasing is expected to be 0, and at 1366×768 the wide-screen obstacle
        // keeps an enabled collider.
        Engine.SetScreen(1366, 768, 300);
        Play("wait 1");

        Assert.Equal(0, QualitySettings.antiAliasing);
        Assert.True(Find<ObstacleMain>("WideScreenObstacle").collider.enabled);
    }

    [Theory]
    [InlineData(100, 110, 110)]
    [InlineData(0, 40, 40)]
    [InlineData(4, 44, 39.6f)]
    [InlineData(20, 60, 72)]
    public void SnapMatrix_MovesTheStartOntoTheGrid(float _x0, float _x1, float _expectedX1)
    {
        Boot();
        Gesture gesture = new Gesture();
        gesture.AddPoint(new Vector2(_x0, 96));
        gesture.AddPoint(new Vector2(_x1, 136));
        gesture.AddPoint(new Vector2(_x1, 116));

        // With a zero offset only the grid decides the shift; for example, a start at 4 and a
        // second point at 44 are expected to put that point at 39.6, while starts at 0 and 100
        // leave it unchanged.
        SnapMatrix.Instance.AlignGesture(gesture, Vector2.zero);

        Assert.Equal(_expectedX1, gesture.gVectors[1].x, 3);
        // The second point's y of 136 is expected to stay the same in every case.
        Assert.Equal(136, gesture.gVectors[1].y, 3);
    }
}
