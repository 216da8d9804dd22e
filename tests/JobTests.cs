/*
 * Each test boots a fresh game through the base class, drives it with scripted input (strokes,
 * taps, touch counts, keys and waits given as text lines to Player.Run) and then checks scene
 * objects, static game state, PlayerPrefs and the captured log. Waits advance the game clock, so
 * every assertion depends on the wait before it being long enough for the replay, collision or
 * level load to happen. Test parallelization is off and each instance gets its own data folder, so
 * no test sees another's saved progress.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of shared/JOBS.md, played as a player would.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void Boot_SetsUpAndLoadsTheLastPlayedLevel()
    {
        // StartAt writes 3 to both levelLastPlayed and level before its 0.6 s wait, so the scene
        // index and LevelDATA.currentLevel are both expected to be 3.
        StartAt(3);

        Assert.IsType<PlayGamesPlatform>(Social.Active);
        Assert.NotNull(AudioManager.soundLib);
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(3, LevelDATA.currentLevel);
    }

    [Fact]
    public void DrawStroke_ReplaysItAndBurstsTheCirclesItPasses()
    {
        StartAt(1);
        // The stroke starts below the circle at (300,400), and 0.3 s is the time the test gives
        // the replayed drop to reach and burst it.
        Play(UPWARD_STROKE + "\nwait 0.3");

        Assert.Equal(1, Game.dropCount);
        Assert.Equal(DropMain.DropState.MovingGesture, Game.currentDrop.dropState);
        Assert.Equal(1, LevelManager.collectiblesCollected);
        Assert.True(Find<CollectibleMain>("Circle0").isCollected());
    }

    [Fact]
    public void Fail_AnObstacleOrLeavingTheScreenResetsTheLevel()
    {
        StartAt(1);
        // Down and to the left: through the circle at (600,400), then into the obstacle at (500,150).
        Play("draw 650,500 640,475 630,450\nwait 1.5");

        Assert.True(Logged("ObstacleHitHandler"));
        // The path crossed a circle, yet the count is back to 0 because hitting the obstacle
        // resets the level.
        Assert.Equal(0, LevelManager.collectiblesCollected);
        Assert.Equal(DropMain.DropState.Dead, Game.currentDrop.dropState);

        // Up through the circle at (300,400) and off the top of the screen.
        Play(UPWARD_STROKE + "\nwait 0.3");
        // One second later the drop has left the top of the screen, and that reset clears the
        // burst circle from the count.
        Assert.Equal(1, LevelManager.collectiblesCollected);
        Player.Wait(1);
        Assert.Equal(0, LevelManager.collectiblesCollected);
    }

    [Fact]
    public void Detonator_SetOffByADropFiresEveryGunOutward()
    {
        StartAt(1);
        Play(DETONATOR_STROKE + "\nwait 0.2");

        DetonatorProjectileMain[] projectiles = GameObject.FindGameObjectsWithTag("Projectile").Select(p => p.GetComponent<DetonatorProjectileMain>()).ToArray();
        // Four projectiles are expected from a single detonator.
        Assert.Equal(4, projectiles.Length);
        Assert.Equal(1, LevelManager.detonatorsHit);
        Vector3 center = GameObject.Find("Detonator").transform.position;
        foreach (DetonatorProjectileMain p in projectiles)
        {
            Vector3 outward = p.transform.position - center;
            // Only x and z enter the dot product, so a positive sum means the horizontal velocity
            // points away from the centre; an offset of (10,0,0) with velocity (5,0,0) gives 50.
            Assert.True(outward.x * p.rigidbody.velocity.x + outward.z * p.rigidbody.velocity.z > 0);
        }
    }

    [Fact]
    public void Portal_ALoopBecomesAPortalThatADropPassesThrough()
    {
        StartAt(1);
        // LOOP has 17 points at angles i·π/8 for i from 0 to 16, so it starts at (750,250) and
        // ends within a pixel of it, since the int cast truncates; two portals means the loop
        // added one to the one the level already has.
        Play(LOOP + "\nwait 0.5");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Portal").Length);

        Play("draw 560,250 580,250 600,250\nwait 0.3");

        // The drop is aimed right at the drawn loop; the exit position is logged in world
        // coordinates at the other portal.
        Assert.True(Logged("Drop leaves the portal at (150.0, 0.0, 600.0)"));
        Assert.True(Game.currentDrop.drop.position.x > 150 && Mathf.Abs(Game.currentDrop.drop.position.z - 600) < 1);
    }

    [Fact]
    public void ClearLevel_SavesProgressAndLoadsTheNextLevel()
    {
        StartAt(1);
        Play(CLEARING_STROKE + "\nwait 1");

        Assert.True(Logged("Level 1 cleared"));
        // Progress is saved at once on clearing, before the next level loads, and the obstacle's
        // collider is turned off.
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Assert.Equal(0, Find<ObstacleMain>("Obstacle").collider.enabled ? 1 : 0);

        Player.Wait(2);
        Assert.True(Logged("[label] Level 2"));
        Assert.Equal(2, Application.loadedLevel);
        // The test expects levelLastPlayed to stay at 1 even after level 2 has loaded on its own.
        Assert.Equal(1, PlayerPrefs.GetInt("levelLastPlayed"));
    }

    [Fact]
    public void ZeroLevel_InputStartsLateAndTheHintHidesWhileADropMoves()
    {
        StartAt(0);
        // In level 0 a stroke made right after the start must spawn no drop.
        Play(CLEARING_STROKE);
        Assert.Equal(0, Game.dropCount);

        Play("wait 3\ndraw 100,300 120,300 140,300\nwait 0.5");
        Assert.Equal(1, Game.dropCount);
        // After 3 s input is accepted, and the hand hint's renderer is off while that drop moves.
        Assert.False(GameObject.Find("Hand").renderer.enabled);

        Play(CLEARING_STROKE + "\nwait 1");
        Assert.Equal(0f, GameObject.Find("Arrow").GetComponent<tk2dSprite>().color.a);
    }

    [Fact]
    public void LevelSelect_ChangesToAnUnlockedLevel()
    {
        // Level 6 has been reached, so from level 4 the tap at (854,728) can load 5 and the tap at
        // (744,728) can load 4 again.
        StartAt(4, 6);
        Play("tap 854,728\nwait 0.1");
        Assert.Equal(5, Application.loadedLevel);

        Play("tap 744,728\nwait 0.1");
        Assert.Equal(4, Application.loadedLevel);
        Assert.NotNull(GameObject.Find("LevelSelectPrefab"));
    }

    [Fact]
    public void SignIn_ReportsMissedAchievementsAndShowsThem()
    {
        StartAt(16);
        // Signing in at level 16 is expected to report two achievements that had not been
        // reported, store the second at 100 and list two.
        SignIn();

        Assert.True(Logged("Authenticated!"));
        Assert.True(Logged("[social] reported CgkI35TOgYIPEAIQAQ at 100%"));
        Assert.True(Logged("[social] reported CgkI35TOgYIPEAIQAg at 100%"));
        Assert.Equal(100, AchievementsDATA.achievements["CgkI35TOgYIPEAIQAg"]);
        Assert.True(Logged("[social] achievements: 2"));
    }

    [Fact]
    public void LevelAchievement_ReportedOnALevelLoadWhileSignedIn()
    {
        StartAt(20, 23);
        SignIn();
        // Zeroing this ID and clearing the log leave the next level load as the only possible
        // source of a report line.
        AchievementsDATA.achievements["CgkI35TOgYIPEAIQAw"] = 0;
        log.Clear();

        Play("tap 854,728\nwait 0.1");

        Assert.Equal(new[] { "[social] reported CgkI35TOgYIPEAIQAw at 100%" }, log.Where(l => l.StartsWith("[social] reported")));
    }

    [Fact]
    public void PerfectRun_ThreeLevelsClearedWithOneStrokeEachReportTheStreak()
    {
        StartAt(1);
        SignIn();
        for (int i = 0; i < 3; i++)
        {
            // Each 3.5 s wait covers the clear and the load of the next level, so every level is
            // cleared with exactly one stroke.
            Play(CLEARING_STROKE + "\nwait 3.5");
        }

        Assert.Equal(3, PerfectRunTracker.Instance.perfectLevelsCount);
        Assert.True(Logged("[social] reported CgkI35TOgYIPEAIQDQ at 100%"));
    }

    [Fact]
    public void DeleteProgressGUI_ShownBy584TouchesUnlocksAndDeletes()
    {
        Boot(true);
        // Touch counts of 5, 8 and 4 in this order open the debug GUI.
        Play("wait 0.5\ntouches 5\ntouches 8\ntouches 4");
        Assert.True(DeleteProgressGUI.isVisible);

        Play("tap 190,738");
        // This tap sets the saved level to 58, and the value must still be there after the quit
        // and a new boot.
        Assert.Equal(58, PlayerPrefs.GetInt("level"));
        Engine.Quit();
        Boot(true);
        Play("wait 0.5\nkey T");
        Assert.Equal(58, PlayerPrefs.GetInt("level"));
        // Two taps on the delete button leave the progress in place; only the third deletes it.
        Play("tap 480,738\ntap 480,738");
        Assert.True(PlayerPrefs.HasKey("level"));
        Play("tap 480,738");
        Assert.False(PlayerPrefs.HasKey("level"));
    }

    [Fact]
    public void ResetSocial_ResetsAchievementsAndProgress()
    {
        Boot(true);
        Play("wait 0.5");
        // An achievement and a level are saved first, so the reset has something to clear.
        Social.ReportProgress("x", 100, ok => { });
        PlayerPrefs.SetInt("level", 9);

        Play("tap 50,733\ntap 50,683\ntap 50,623");

        Assert.True(Logged("Reset done."));
        Assert.True(Logged("[social] achievements: 0"));
        Assert.False(PlayerPrefs.HasKey("level"));
    }

    [Fact]
    public void TimeAway_TheQuitTimeIsSavedAndReadAtTheNextStart()
    {
        Boot();
        Play("wait 1");
        // Quitting stores the quit time, and the next boot reads it and logs whether it found one.
        Engine.Quit();
        Boot();
        Play("wait 0.1");

        Assert.True(Logged("has quit date: True"));
    }

    [Fact]
    public void ScreenFitting_FollowsTheScreen()
    {
        Boot(false, 2048, 1536);
        Play("wait 1");

        Assert.Equal(2, QualitySettings.antiAliasing);
        // 2048/1536 = 1.333…, times 0.75 is 1 and times 100 is 100, so the background plane's x
        // scale is expected to be 100.
        Assert.Equal(2048f / 1536 * 0.75f * 100, GameObject.Find("BgPlane").transform.localScale.x, 3);
        Assert.Null(GameObject.Find("WideScreenObstacle").collider);
        GameObject narrowScreenObstacle = new GameObject("NarrowScreenObstacle");
        narrowScreenObstacle.AddComponent<SphereCollider>();
        // An obstacle created with removeIfRatio169 set keeps its collider at this 4:3 size,
        // whereas the one named WideScreenObstacle loses its collider.
        narrowScreenObstacle.AddComponent<ObstacleMain>().removeIfRatio169 = true;
        Play("wait 0.1");
        Assert.NotNull(narrowScreenObstacle.collider);
        Assert.Equal(0.5f, Find<tk2dSprite>("Hand").scale.x, 3);
        Assert.Equal(0.5f, Find<tk2dSprite>("frontCircle").scale.x, 3);
    }

    [Fact]
    public void GestureTracking_SavesTheLevelsStrokesWhenItIsCleared()
    {
        StartAt(1);
        DropMain.TRACKING = true;
        Play(CLEARING_STROKE + "\nwait 3");

        string[] lines = File.ReadAllLines(Path.Combine(data, "gestures_level1.txt"));
        Assert.Equal("level 1 cleared True", lines[0]);
        Assert.StartsWith("100.0,400.0 120.0,400.0", lines[1]);
    }
}
