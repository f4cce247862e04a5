/*
 * Drives the game's program by the commands a player would give and checks three things: what it
 * prints, the save.txt it writes and the state of its scene objects. Most tests run it in-process
 * through a Host that Start builds with a fresh temporary data directory, resetting every saved
 * value and loading scene 0. Reload edits the live SaveController values, saves them and reloads
 * the current scene. Do feeds text commands to Host.Run one by one, and Said drains the captured
 * console so each check sees only what was printed since the last drain. Two tests launch the
 * built program as a separate dotnet process to prove that saving survives a restart.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of the game, driven through the example's scenes and commands as a player would,
/// then the rules those jobs rest on. The engine's state is global, so the tests run one at a time.
/// </summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// Installed as Console output by the constructor, and each test gets a new instance, so output
    /// from one test never reaches another test's assertions.
    /// </summary>
    private readonly StringWriter output = new StringWriter();
    /// <summary>
    /// An empty directory per test, passed as --data to every Host and child process, so save.txt
    /// is absent until the program first saves.
    /// </summary>
    private readonly string data = Directory.CreateTempSubdirectory().FullName;
    /// <summary>
    /// Replaced on every Start; a test that calls Start twice checks only the latest host.
    /// </summary>
    private Host host;

    public JobTests() => Console.SetOut(output);

    public void Dispose()
    {
        // Points Console back at the real standard output; AutoFlush makes later writes appear at
        // once instead of waiting in the writer's buffer.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        // Deleted recursively, so save.txt and anything else the program wrote there goes with it.
        Directory.Delete(data, true);
    }

    /// <summary>
    /// Looked up on every use rather than cached, so after a scene reload these return the new
    /// singletons; Job06 relies on this to see a different GameController after restart.
    /// </summary>
    private static SaveController Save => SaveController.instance;
    private static GameController Game => GameController.instance;
    /// <summary>
    /// Reads the whole file on each access and throws if the program has not saved yet.
    /// </summary>
    private string SaveFile => File.ReadAllText(Path.Combine(data, "save.txt"));

    /// <summary>What the program printed since the last call.</summary>
    private string Said()
    {
        // Reads and then clears the shared buffer, so a second call with nothing printed in
        // between returns an empty string.
        string said = output.ToString();
        output.GetStringBuilder().Clear();
        return said;
    }

    /// <summary>Starts the program on a new game (every saved value at its default), in the menu.</summary>
    private void Start(params string[] options)
    {
        // The data option goes after the caller's options, so Start("--mobile") builds
        // Host("--mobile", "--data", dir).
        host = new Host(options.Concat(new[] { "--data", data }).ToArray());
        // Values are reset before Load(0), so the menu scene starts from the defaults rather than
        // from an earlier test's save.
        Save.InitializeDatasStartGame();
        host.Load(0);
        // Startup output is discarded, so later Said calls return only what the test's own
        // commands printed.
        Said();
    }

    /// <summary>Changes saved values, then loads the scene again so that it starts from them; returns what that printed.</summary>
    private string Reload(Action<SaveController> change)
    {
        // The change goes to the live singleton and is written to disk before the reload, so the
        // reloaded scene reads the changed values. Changes also accumulate across Reload calls in
        // one test.
        change(Save);
        Save.SaveAllDatas();
        host.Load(host.Scene);
        return Said();
    }

    private void Do(params string[] commands)
    {
        // Commands run in order, synchronously, on the test thread.
        foreach (string command in commands) host.Run(command);
    }

    /// <summary>
    /// Read afresh from the player's Rigidbody each time, so it reflects the latest step.
    /// </summary>
    private Vector3 Velocity => host.Player.GetComponent<Rigidbody>().velocity;

    private string Run(string input)
    {
        // Runs the built assembly as a new dotnet process, so a value saved by one run can only
        // reach the next through the file, not through in-memory singletons.
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        // ArgumentList passes each item as one argument, so a temp path with spaces is not split.
        foreach (string arg in new[] { typeof(Host).Assembly.Location, "--data", data }) start.ArgumentList.Add(arg);
        using Process program = Process.Start(start);
        program.StandardInput.Write(input);
        // Closing standard input gives the program end-of-input after the last command line.
        program.StandardInput.Close();
        // Output is read to the end before WaitForExit; waiting first could stall both sides if
        // the child filled the output pipe.
        string said = program.StandardOutput.ReadToEnd();
        program.WaitForExit();
        return said;
    }

    [Fact]
    public void Job01_ALaterStartRestoresWhatTheFirstSaved()
    {
        // The first process changes sensitivity and quits. The file must hold the new value next
        // to the defaults of values that were never touched.
        Run("sensitivity 0.7\nquit\n");
        Assert.Contains("NameSettingsSensetivity=0.7", SaveFile);
        Assert.Contains("NameSettingsMusic=1", SaveFile);
        Assert.Contains("NameIsCompleteTraining=False", SaveFile);

        // The second process gets no quit command; the sliders it shows can only come from the
        // file written by the first run.
        string said = Run("settings\nshow\n");
        Assert.Contains("slider Sensitivity: 0.7", said);
        Assert.Contains("slider MusicVolume: 1", said);
    }

    [Fact]
    public void Job01_SavedOnPauseFocusQuitAndSceneChange()
    {
        Start();
        // Each step sets a different music value and then fires one trigger. The file must show
        // exactly that value, which proves each of the five triggers saves on its own.
        Save.ValueSettingsMusic = 0.2f;
        Engine.SendAll("OnApplicationPause", true);
        Assert.Contains("NameSettingsMusic=0.2", SaveFile);
        Save.ValueSettingsMusic = 0.3f;
        Engine.SendAll("OnApplicationFocus", false);
        Assert.Contains("NameSettingsMusic=0.3", SaveFile);
        Save.ValueSettingsMusic = 0.4f;
        Do("quit");
        Assert.Contains("NameSettingsMusic=0.4", SaveFile);
        Save.ValueSettingsMusic = 0.5f;
        Do("level 1");
        Assert.Contains("NameSettingsMusic=0.5", SaveFile);
        Save.ValueSettingsMusic = 0.6f;
        Do("menu");
        Assert.Contains("NameSettingsMusic=0.6", SaveFile);
    }

    [Fact]
    public void Job02_ReviewPromptOpensAtFiveStarsUntilReviewed()
    {
        Start();
        // With 4 stars the prompt stays hidden and with 5 it opens. Because Reload keeps earlier
        // changes, the last reload still has 5 stars and shows that IsGameReview alone hides the
        // prompt.
        Reload(save => save.ValueStarsLevel1 = 4);
        Assert.False(host.Review.gameObject.activeSelf);
        Reload(save => save.ValueStarsLevel1 = 5);
        Assert.True(host.Review.gameObject.activeSelf);
        Reload(save => save.IsGameReview = true);
        Assert.False(host.Review.gameObject.activeSelf);
    }

    [Fact]
    public void Job03_ReviewLightsStarsThanksAndOpensTheStoreFromFour()
    {
        Start();
        // Rating 4 lights the first four of five stars, shows the thanks text and button, marks
        // the game reviewed and opens a market link.
        Do("review 4");
        Assert.Equal(new[] { "star on", "star on", "star on", "star on", "star off" }, host.Review.ButtonsRating.Select(i => i.sprite.name));
        Assert.True(host.Review.TextThanks.gameObject.activeSelf);
        Assert.True(host.Review.ButtonGo.activeSelf);
        Assert.True(Save.IsGameReview);
        Assert.Contains("Open market://", Said());

        // A fresh game rated 3 is still marked reviewed, but no store link is opened.
        Start();
        Do("review 3");
        Assert.True(Save.IsGameReview);
        Assert.DoesNotContain("Open", Said());
    }

    [Fact]
    public void Job04_LevelWindowShowsTotalsLocksAttemptsAndStars()
    {
        Start();
        // Level 1 gets 5 stars in 2 attempts and training is done. Levels are indexed from 0, so
        // levels[0] is level 1.
        Reload(save => { save.ValueStarsLevel1 = 5; save.ValueAttemptsLevel1 = 2; save.IsCompleteTraining = true; });
        Do("levels");
        LevelControl[] levels = host.LevelWindow.Levels;
        // The total star count is shown after " - ", here the 5 from level 1.
        Assert.Equal(" - 5", host.LevelWindow.TextCountStars.text);
        Assert.False(levels[1].LockBlock.activeSelf);
        Assert.True(levels[2].LockBlock.activeSelf);
        // Level 3 stays locked, and its label shows the 5 collected stars in red before the 8.
        Assert.Equal("<#FF1100>5</color><#FFFFFF> / </color>8", levels[2].TextLockStars.text);
        Assert.Equal("2", levels[0].TextLevelAttempts.text);
        Assert.Equal(Color.yellow, levels[0].TextLevelAttempts.color);
        Assert.All(levels[0].Stars, star => Assert.Equal("star on", star.sprite.name));
        // Level 2 has no recorded attempts yet, so its label shows a red dash instead of a count.
        Assert.Equal("-", levels[1].TextLevelAttempts.text);
        Assert.Equal(Color.red, levels[1].TextLevelAttempts.color);
        Assert.True(host.LevelWindow.UnlockLevels.activeSelf);
    }

    [Fact]
    public void Job04_UnlockButtonHiddenOnceUnlockedOrBeforeTraining()
    {
        Start();
        Do("levels");
        // On a new game training is not complete, so the unlock button is hidden even though
        // levels are still locked.
        Assert.False(host.LevelWindow.UnlockLevels.activeSelf);
        Reload(save => { save.IsCompleteTraining = true; save.IsUnlockLevels = true; });
        Do("levels");
        Assert.False(host.LevelWindow.UnlockLevels.activeSelf);
        Assert.All(host.LevelWindow.Levels, level => Assert.False(level.LockBlock.activeSelf));
    }

    [Fact]
    public void Job05_StartingALevelHandsOnThresholdsAndLoadsIt()
    {
        // The mobile option enables ads; 4 stars on level 1 with training done are enough for
        // level 2 to open.
        Start("--mobile");
        Reload(save => { save.IsCompleteTraining = true; save.ValueStarsLevel1 = 4; });
        Do("level 2");
        Assert.Equal(2, host.Scene);
        Assert.Contains("Ads: interstitial test-interstitial-unit show", Said());
        // The five attempt thresholds loaded for level 2, from 5 stars down to 1, are written to
        // the file before the scene starts.
        Assert.Equal(new[] { 3, 6, 9, 12, 15 }, new[] { Save.CountAttempsFor5Stars, Save.CountAttempsFor4Stars,
            Save.CountAttempsFor3Stars, Save.CountAttempsFor2Stars, Save.CountAttempsFor1Stars });
        Assert.Equal(2, Save.CurrentLevel);
        Assert.Equal(1, Save.CurrentAttempsOnLevel);
        Assert.Contains("NameCurrentLevel=2", SaveFile);
        Assert.Contains("NameCountAttempsFor5Stars=3", SaveFile);
    }

    [Fact]
    public void Job05_ALockedLevelOpensTheUnlockWindow()
    {
        Start();
        // Level 3 on a new game is locked, so the scene stays at 0 and the store window replaces
        // the level window.
        Do("levels", "level 3");
        Assert.Equal(0, host.Scene);
        Assert.True(host.Store.gameObject.activeSelf);
        Assert.False(host.LevelWindow.gameObject.activeSelf);
        // The file now holds 4 as the 5-star threshold, so level 3's thresholds are written even
        // though its scene never loads.
        Assert.Contains("NameCountAttempsFor5Stars=4", SaveFile);
    }

    [Fact]
    public void Job06_LevelWaitsTrainsStartsPausesAndReturns()
    {
        Start();
        // A level on a new game opens paused behind the training window. Landing and stepping
        // while paused leave the forward speed at zero.
        Do("level 1");
        Assert.True(Game.IsPause);
        Assert.True(Game.TrainingWindow.activeSelf);
        Do("land", "step 5");
        Assert.Equal(0, Velocity.z);
        // Closing training with go marks it complete and unpauses the game. Pause and resume set
        // timeScale to 0 and back to 1.
        Do("train", "go");
        Assert.False(Game.TrainingWindow.activeSelf);
        Assert.True(Save.IsCompleteTraining);
        Assert.False(Game.IsPause);
        Do("pause");
        Assert.True(Game.WindowPause.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Do("resume");
        Assert.False(Game.WindowPause.activeSelf);
        Assert.Equal(1, Time.timeScale);
        GameController first = Game;
        // A hit followed by restart reloads scene 1 with a new GameController. The attempt count
        // starts again at 1, and the training window stays closed because training is already
        // complete.
        Do("hit", "restart");
        Assert.NotSame(first, Game);
        Assert.Equal(1, host.Scene);
        Assert.Equal(1, Save.CurrentAttempsOnLevel);
        Assert.False(Game.TrainingWindow.activeSelf);
        Do("menu");
        Assert.Equal(0, host.Scene);
        Assert.Contains("NameIsCompleteTraining=True", SaveFile);
    }

    [Fact]
    public void Job07_OnAPlatformSpeedRisesToTheMaximum()
    {
        Start();
        // Two steps on a platform give 0.5 forward. After 60 more the speed sits at 20, the same
        // MaxSpeed a zero-valued portal leaves in place in Job09. The y value is compared to 3
        // decimals.
        Do("level 1", "train", "go", "land", "step 2");
        Assert.Equal(0.5f, Velocity.z);
        Do("step 60");
        Assert.Equal(20, Velocity.z);
        Assert.Equal(-0.3f, Velocity.y, 3);
    }

    [Fact]
    public void Job07_ClimbFallAndHeadBranches()
    {
        Start();
        // 21 steps of acceleration, then one step off the platform.
        Do("level 1", "train", "go", "land", "step 21", "leave", "step 1");
        // Off the platform, looking level: ahead at the current speed, the fall kept and pulled by the extra gravity.
        Assert.Equal(10.5f, Velocity.z);
        Assert.Equal(-0.6f, Velocity.y, 3);
        // A vertical drag of 240 pitches the camera down. The expected values match a 60-degree
        // pitch: 10.5 × cos 60 = 5.25 ahead and 10.5 × sin 60 ≈ 9.09 downward, plus the 0.3 pull.
        Do("drag 0 240", "step 1");
        // Looking down steeper than the fall: along the camera, speeding up.
        Assert.Equal(5.25f, Velocity.z, 2);
        Assert.Equal(-0.866f * 10.5f - 0.3f, Velocity.y, 2);
        Do("head", "land", "step 1");
        // Head in a platform overrides the feet: slowed down and pushed down ten times as hard.
        Assert.Equal(-0.866f * 10.5f - 3.6f, Velocity.y, 2);
        // After clear frees the head and two steps pass, the velocity returns to the looking-down
        // values checked before the head contact.
        Do("clear", "step 2");
        Assert.Equal(5.25f, Velocity.z, 2);
        Assert.Equal(-0.866f * 10.5f - 0.3f, Velocity.y, 2);
        // The opposite drag levels the camera again, and 40 steps of falling bring the vertical
        // speed to between -10.3 and -10.
        Do("leave", "drag 0 -240", "step 40");
        // Falling while looking level: the extra gravity stops once the fall passes PermissibleGravity.
        Assert.InRange(Velocity.y, -10.3f, -10f);
    }

    [Fact]
    public void Job08_AnObstacleCountsAnAttemptAndSendsThePlayerBack()
    {
        Start("--mobile");
        // Signing in on mobile makes the hit report an achievement step. One hit adds one attempt
        // to the level's starting 1, giving 2.
        Do("login", "level 1", "train", "go", "land", "step 10", "hit");
        string said = Said();
        Assert.Equal(2, Save.CurrentAttempsOnLevel);
        // Going to the background is what writes the new attempt count to the file.
        Do("background");
        Assert.Contains("NameCurrentAttempsOnLevel=2", SaveFile);
        Assert.Contains("RedFlash: play \"Animation Event\"", said);
        Assert.Contains("Death: sound death", said);
        Assert.Contains("achievement ACHIEVEMENT_ID_OBSTACLE_HITS up 1 steps", said);
        // The player is sent back to the start, and after landing the forward speed is zero again,
        // so speed does not carry over.
        Assert.Equal("(0.00, 1.00, 0.00)", host.Player.transform.position.ToString());
        Do("land", "step 1");
        Assert.Equal(0, Velocity.z);
    }

    [Fact]
    public void Job08_EveryThirdHitShowsALoadedInterstitialInsteadOfTheFlash()
    {
        Start("--mobile");
        Reload(save => save.IsCompleteTraining = true);
        // With training done, go starts at once. Start counts attempt 1 and each hit adds one, so
        // the second hit here brings the count to 3.
        Do("level 1", "go", "hit");
        Said();
        Do("hit");
        string said = Said();
        // At that hit the loaded interstitial is shown in place of the red flash, and another one
        // is loaded after it.
        Assert.Contains("Ads: interstitial test-interstitial-unit show", said);
        Assert.DoesNotContain("RedFlash", said);
        Assert.Contains("Ads: interstitial test-interstitial-unit load", said);

        // Without the mobile option there are no ads, so the same two hits still play the flash.
        Start();
        Do("level 1", "go", "hit", "hit");
        Assert.Contains("RedFlash", Said());
    }

    [Fact]
    public void Job09_APortalSwapsStagesAndBecomesTheRespawnPoint()
    {
        Start();
        // Entering the portal plays its sound and flash and raises MaxSpeed to 30. It also hides
        // stage 0, shows stage 1 and moves the player to z 200 with camera yaw 90.
        Do("level 1", "train", "go", "portal");
        string said = Said();
        Assert.Contains("Teleport: sound teleport", said);
        Assert.Contains("WhiteFlash: play", said);
        Assert.Equal(30, host.Player.MaxSpeed);
        Assert.False(host.Stages[0].Root.activeSelf);
        Assert.True(host.Stages[1].Root.activeSelf);
        Assert.Equal("(0.00, 1.00, 200.00)", host.Player.transform.position.ToString());
        Assert.Equal(90, host.Player.Camera.transform.rotation.eulerAngles.y);
        // Turning the camera and then hitting puts the player back at the portal's position and
        // yaw, not at the level start.
        Do("drag 40 0", "step 5", "hit");
        Assert.Equal("(0.00, 1.00, 200.00)", host.Player.transform.position.ToString());
        Assert.Equal(90, host.Player.Camera.transform.rotation.eulerAngles.y);

        Do("restart");
        // After restart, stage 0's portal gets a new maximum of 0. Passing it then leaves MaxSpeed
        // at 20 instead of setting it to 0.
        host.Stages[0].Portal.NewMaxSpeedForPlayer = 0;
        Do("portal");
        Assert.Equal(20, host.Player.MaxSpeed);
    }

    [Fact]
    public void Job10_TheFinishShowsTheResultAndSavesTheBest()
    {
        Start("--mobile");
        // A second portal reaches the finish. A first-attempt finish prints five result stars, the
        // level and five-star achievements, and a leaderboard score equal to the attempts.
        Do("login", "level 1", "train", "go", "portal", "portal");
        string said = Said();
        Assert.Contains("Win: sound win", said);
        Assert.Contains("WhiteFlash: play", said);
        Assert.Contains("achievement ACHIEVEMENT_ID_LEVEL_1 at 100%", said);
        Assert.Contains("achievement ACHIEVEMENT_ID_LEVEL_1_FIVE_STARS at 100%", said);
        Assert.Contains("score 1 on LEADERBOARD_ID_LEVEL_1", said);
        Assert.Equal(5, said.Split("Result Star").Length - 1);
        Assert.True(Game.WinWindow.gameObject.activeSelf);
        Assert.Equal("1", Game.WinWindow.TextAtempts.text);
        Assert.Equal(Color.yellow, Game.WinWindow.TextAtempts.color);
        // The result window pauses the game at timeScale 0 and saves 5 stars and 1 attempt for
        // level 1. Its fifth minimum-attempts label reads 2.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.IsPause);
        Assert.Equal(5, Save.ValueStarsLevel1);
        Assert.Equal(1, Save.ValueAttemptsLevel1);
        Assert.Equal("2", Game.WinWindow.TextMinAttempts[4].text);
    }

    [Fact]
    public void Job10_StarTiersAndSavingOnlyWhenStarsImprove()
    {
        Start();
        Do("level 1");
        WinWindow result = Game.WinWindow;
        // A 3-attempt finish earns 4 stars: label 3 turns yellow, label 4 red and the attempts
        // text white. This is the first result, so (4, 3) is saved.
        result.WinPlayer(3);
        Assert.Equal(Color.yellow, result.TextMinAttempts[3].color);
        Assert.Equal(Color.red, result.TextMinAttempts[4].color);
        Assert.Equal(Color.white, result.TextAtempts.color);
        Assert.Equal(4, result.Stars.Count(s => s.sprite.name == "star on"));
        Assert.Equal((4, 3), (Save.ValueStarsLevel1, Save.ValueAttemptsLevel1));
        // Four attempts do not improve on the saved stars, so the save stays (4, 3), and the same
        // holds for 11 attempts.
        result.WinPlayer(4);
        Assert.Equal((4, 3), (Save.ValueStarsLevel1, Save.ValueAttemptsLevel1));
        result.WinPlayer(11);
        // Eleven attempts turn every tier red down to label 0, along with the attempts text.
        Assert.Equal(Color.red, result.TextAtempts.color);
        Assert.Equal(Color.red, result.TextMinAttempts[0].color);
        Assert.Equal((4, 3), (Save.ValueStarsLevel1, Save.ValueAttemptsLevel1));
    }

    [Fact]
    public void Job10_AllLevelsLeaderboardAndAchievements()
    {
        Start("--mobile");
        Do("login");
        Reload(save => save.IsUnlockLevels = true);
        Do("level 6");
        Said();
        // Levels 1 to 5 are set directly to 1 attempt and 5 stars while level 6 is loaded.
        Save.ValueAttemptsLevel1 = Save.ValueAttemptsLevel2 = Save.ValueAttemptsLevel3 = Save.ValueAttemptsLevel4 = Save.ValueAttemptsLevel5 = 1;
        Save.ValueStarsLevel1 = Save.ValueStarsLevel2 = Save.ValueStarsLevel3 = Save.ValueStarsLevel4 = Save.ValueStarsLevel5 = 5;
        // A 99-attempt finish on level 6 reports nothing under the ALL_ ids.
        Game.WinWindow.WinPlayer(99);
        Assert.DoesNotContain("ALL_", Said());
        Game.WinWindow.WinPlayer(1);
        string said = Said();
        // The all-levels score is the sum of attempts: five levels at 1 plus level 6 at 1 gives 6,
        // and both all-levels achievements are reported.
        Assert.Contains("score 6 on LEADERBOARD_ID_ALL_LEVELS", said);
        Assert.Contains("ACHIEVEMENT_ID_ALL_STARS", said);
        Assert.Contains("ACHIEVEMENT_ID_ALL_FIRST_ATTEMPT", said);
        Save.ValueAttemptsLevel3 = 2;
        Save.ValueStarsLevel3 = 4;
        Game.WinWindow.WinPlayer(1);
        said = Said();
        // With level 3 at 2 attempts and 4 stars the sum becomes 7, and neither all-levels
        // achievement is reported.
        Assert.Contains("score 7 on LEADERBOARD_ID_ALL_LEVELS", said);
        Assert.DoesNotContain("ACHIEVEMENT_ID_ALL", said);
    }

    [Fact]
    public void Job11_TouchAndMouseDragsTurnTheCamera()
    {
        Start();
        // A moved touch with no began before it is ignored.
        Do("level 1", "train", "go", "touch moved 40 -20");
        Assert.Equal("(0.00, 0.00, 0.00)", host.Player.Camera.transform.rotation.eulerAngles.ToString());
        Do("touch began 0 0", "touch moved 40 -20");
        // Each 40 units of drag turn the camera 10 degrees, a factor of 0.25, the default
        // sensitivity shown in Job12. A touch moved by (40, -20) gives yaw 10 and pitch 5.
        Assert.Equal("(5.00, 10.00, 0.00)", host.Player.Camera.transform.rotation.eulerAngles.ToString());
        // The mouse drag (40, 20) moves the camera from (5, 10) to (10, 0), so its horizontal
        // direction is opposite to the touch.
        Do("drag 40 20");
        Assert.Equal("(10.00, 0.00, 0.00)", host.Player.Camera.transform.rotation.eulerAngles.ToString());
        // While paused, neither mouse nor touch turns the camera.
        Do("pause", "drag 40 20", "touch moved 40 -20");
        Assert.Equal("(10.00, 0.00, 0.00)", host.Player.Camera.transform.rotation.eulerAngles.ToString());

        // With the mobile option, mouse drags are ignored.
        Start("--mobile");
        Do("level 1", "train", "go", "drag 40 20");
        Assert.Equal("(0.00, 0.00, 0.00)", host.Player.Camera.transform.rotation.eulerAngles.ToString());
    }

    [Fact]
    public void Job12_SettingsShowSavedValuesAndSetVolumes()
    {
        Start();
        Reload(save => save.ValueSettingsSounds = 0.4f);
        Do("settings");
        // The sliders open at default sensitivity 0.25, default music 1 and the reloaded sound
        // volume 0.4.
        Assert.Equal(new[] { 0.25f, 1, 0.4f }, new[] { host.Settings.SliderSensetivity.value, host.Settings.SliderMusicVolume.value, host.Settings.SliderSoundsVolume.value });
        Do("sensitivity 0.7", "music 0.5", "sounds 0.2");
        AudioSource[] sources = host.Settings.GetComponent<SettingsController>().Musics.Concat(host.Settings.GetComponent<SettingsController>().Audios).ToArray();
        // Music sources take the music volume and the other audio sources take the sound volume;
        // both values are stored in SaveController.
        Assert.Equal(new[] { "Music 0.5", "ClickSound 0.2" }, sources.Select(s => s.gameObject.name + " " + s.volume));
        Assert.Equal((0.7f, 0.5f, 0.2f), (Save.ValueSettingsSensetivity, Save.ValueSettingsMusic, Save.ValueSettingsSounds));
        // A trap in a level plays its sound at the saved sound volume.
        Do("level 1", "trap");
        Assert.Contains("TrapSound: sound trapsound at volume 0.2", Said());
    }

    [Fact]
    public void Job13_TextsFollowTheSystemLanguage()
    {
        // The original value, even if unset, is restored in finally so later tests see the usual
        // language.
        string language = Environment.GetEnvironmentVariable("LANG");
        try
        {
            Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
            Start();
            // With a Russian locale the menu texts include the Russian play label; with a German
            // locale they show the English "Play".
            Assert.Contains("Играть", Texts());
            Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
            Start();
            Assert.Contains("Play", Texts());
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", language);
        }
    }

    /// <summary>
    /// FindObjectsOfType returns plain objects, so each one is cast before its text is read.
    /// </summary>
    private static string[] Texts() => UnityEngine.Object.FindObjectsOfType(typeof(TextMeshProUGUI)).Select(t => ((TextMeshProUGUI)t).text).ToArray();

    [Fact]
    public void Job14_OneReminderOnAPhoneWhenPaused()
    {
        // The host is built directly, without Start, so the reminder channel registration printed
        // at startup can be checked.
        host = new Host("--mobile", "--data", data);
        Assert.Contains("Notifications: channel reminders \"Time to fly!\"", Said());
        Save.InitializeDatasStartGame();
        host.Load(0);
        // Neither a fractional nor a non-numeric delay changes the default of 86400.
        Do("delay 1.5", "delay soon");
        Assert.Equal(86400, NotificationsController.instance.NotificationsDelay);
        Do("delay 60", "background");
        string said = Said();
        // Going to the background cancels all scheduled and displayed reminders and then schedules
        // one with the delay of 60.
        Assert.Matches("cancel all\\s+Notifications: cancel scheduled\\s+Notifications: cancel displayed\\s+Notifications: on reminders", said);
        Assert.Equal(60, NotificationsController.instance.NotificationsDelay);
        // Coming back and going to the background again schedules nothing more, so a single
        // reminder stays in place.
        Do("foreground", "background");
        Assert.DoesNotContain("Notifications: on", Said());

        // Without the mobile option, going to the background prints nothing about notifications.
        Start();
        Do("background");
        Assert.DoesNotContain("Notifications", Said());
    }

    [Fact]
    public void Job15_BannerOnAnOnlinePhoneAfterTrainingWhileLocked()
    {
        Start("--mobile");
        // Finishing training on an online phone loads the banner during the reload; starting the
        // banner then only shows it, with no second load.
        Assert.Contains("Ads: banner test-banner-unit load", Reload(save => save.IsCompleteTraining = true));
        host.Banner.Start();
        string said = Said();
        Assert.Contains("Ads: banner test-banner-unit show", said);
        Assert.DoesNotContain("load", said);
        // Entering a level destroys the banner.
        Do("level 1");
        Assert.Contains("Ads: banner test-banner-unit destroy", Said());

        // Desktop, and mobile with --offline, print no ads output.
        foreach (string[] options in new[] { new string[0], new[] { "--mobile", "--offline" } })
        {
            Start(options);
            Assert.DoesNotContain("Ads", Reload(save => save.IsCompleteTraining = true));
        }
        Start("--mobile");
        // Mobile prints no ads before training, and none once levels are unlocked.
        Assert.DoesNotContain("Ads", Reload(save => { }));
        Assert.DoesNotContain("Ads", Reload(save => { save.IsCompleteTraining = true; save.IsUnlockLevels = true; }));
    }

    [Fact]
    public void Job16_InterstitialShownWhenLoadedOnlineAndLockedThenReplaced()
    {
        Start("--mobile");
        // No interstitial is loaded before training is complete.
        Do("level 1");
        Assert.DoesNotContain("interstitial", Said());
        Do("train", "restart");
        Assert.Contains("Ads: interstitial test-interstitial-unit load", Said());
        Do("menu");
        // Returning to the menu shows the loaded ad, destroys it, loads a new one and destroys
        // that too.
        Assert.Matches("interstitial test-interstitial-unit show\\s+Ads: interstitial test-interstitial-unit destroy\\s+" +
                       "Ads: interstitial test-interstitial-unit load\\s+Ads: interstitial test-interstitial-unit destroy", Said());

        // With levels unlocked, entering a level shows nothing.
        Save.IsUnlockLevels = true;
        Do("level 1");
        Assert.DoesNotContain("show", Said());
        Save.IsUnlockLevels = false;
        Do("restart");
        Said();
        // Losing connectivity stops the next menu return from showing an ad.
        Application.internetReachability = NetworkReachability.NotReachable;
        Do("menu");
        Assert.DoesNotContain("show", Said());
    }

    [Fact]
    public void Job17_SignInGatesReportsAndTheServiceScreens()
    {
        Start("--mobile");
        // Before sign-in, opening achievements brings up the services window instead of the
        // screen, and reports print nothing.
        WindowGoogleServicies.instance.gameObject.SetActive(false);
        Do("achievements");
        Assert.True(WindowGoogleServicies.instance.gameObject.activeSelf);
        PlayGamesController.instance.UnlockStepsAchivement("STEP", 1);
        PlayGamesController.instance.ReportScore("BOARD", 1);
        Assert.DoesNotContain("Play Games", Said());
        Do("login");
        Assert.Contains("Play Games: sign-in", Said());
        Assert.True(Save.IsLogin);
        Do("achievements", "leaderboard");
        Assert.Contains("Play Games: achievements screen", Said());
        // Once signed in, reloading the scene signs in again and keeps the services window closed.
        Assert.Contains("Play Games: sign-in", Reload(save => { }));
        Assert.False(WindowGoogleServicies.instance.gameObject.activeSelf);

        Start("--mobile");
        // A cancelled sign-in leaves IsLogin false, so achievements again open the services
        // window.
        Social.signInCancelled = true;
        Do("login");
        Social.signInCancelled = false;
        Assert.False(Save.IsLogin);
        WindowGoogleServicies.instance.gameObject.SetActive(false);
        Do("achievements");
        Assert.True(WindowGoogleServicies.instance.gameObject.activeSelf);
        Assert.DoesNotContain("achievements screen", Said());

        // Offline, login does nothing and leaderboard does not open the services window.
        Start("--mobile", "--offline");
        WindowGoogleServicies.instance.gameObject.SetActive(false);
        Do("login", "leaderboard");
        Assert.False(Save.IsLogin);
        Assert.False(WindowGoogleServicies.instance.gameObject.activeSelf);
        Assert.DoesNotContain("Play Games", Said());
    }

    [Fact]
    public void Job18_ThePurchaseUnlocksEveryLevelAndStopsAds()
    {
        Start("--mobile");
        Assert.False(host.Store.gameObject.activeSelf);
        Do("login");
        Reload(save => save.IsCompleteTraining = true);
        // The purchase reports an achievement because the player is signed in.
        host.Store.PurchaseUnlockLevels();
        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID", Said());
        Do("levels");
        Assert.All(host.LevelWindow.Levels, level => Assert.False(level.LockBlock.activeSelf));
        // Level 6 loads at once, and no ad is shown.
        Do("level 6");
        Assert.Equal(6, host.Scene);
        Assert.DoesNotContain("show", Said());
    }

    [Fact]
    public void Job19_MenuBlocksScrollSpawnAndDropAtTheBorder()
    {
        Start();
        // After 61 steps two blocks sit 70 apart, at z 39.5 and 109.5.
        Do("step 61");
        Assert.Equal(new[] { 39.5f, 109.5f }, host.Background.BlockObjects.Select(b => b.transform.position.z));
        Do("step 79");
        // 79 more steps give blocks at 0, 70 and 140, and only three Block objects exist, so a
        // block that crosses the border is dropped as a new one spawns.
        Assert.Equal(new[] { 0f, 70, 140 }, host.Background.BlockObjects.Select(b => b.transform.position.z));
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType(typeof(Block)).Length);
        Do("step 280");
        foreach (Block block in host.Background.BlockObjects)
        {
            // Both walls of each spawned block share one material, and neither wall is the
            // prefab's own wall.
            Assert.NotNull(block.Walls[0].material);
            Assert.Same(block.Walls[0].material, block.Walls[1].material);
            Assert.NotSame(host.Background.BlockPrefab.GetComponent<Block>().Walls[0], block.Walls[0]);
        }
    }

    [Fact]
    public void Job20_TrapWaitsForItsDelayAndPlaysItsSound()
    {
        Start();
        Do("level 1", "step 45");
        Trap trap = host.Stages[0].Trap;
        // After 45 steps the trap's animator is still stopped at speed 0; after 10 more its delay
        // is over and it runs at speed 1.
        Assert.Equal(0, trap.animator.speed);
        Do("step 10");
        Assert.Equal(1, trap.animator.speed);
        Do("trap", "trap");
        // Each trap trigger plays its sound once, so two triggers print it twice.
        Assert.Equal(2, Said().Split("TrapSound: sound trapsound").Length - 1);
    }

    [Fact]
    public void Job21_FrameRateAndTheFpsLabel()
    {
        Start();
        // Loading the menu sets a 60 fps target.
        Assert.Equal(60, Application.targetFrameRate);
        Do("step 100", "show");
        // After 100 steps, show prints the frame-time label as milliseconds followed by fps.
        Assert.Matches(@"GUI: 2\d[.,]\d ms \(\d+ fps\)", Said());
        // A separate process given no commands still reports a full-screen 1080x1920 screen.
        Assert.Contains("Screen: 1080x1920 full screen", Run(""));
    }
}
