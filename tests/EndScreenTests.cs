/*
 * Drives the end-of-level screens (victory, lost, never-ending and time-based) through Engine and
 * Play, and checks what each shows, stores and submits. Open prepares every case: it loads the
 * scene for a game type, writes the level's results into PlayerPrefs, empties the recorded
 * leaderboard submissions, loads the scene again and runs one frame. The assertions then read the
 * controllers' texts, the best records in PlayerPrefs, GoogleGamesBinding.submittedScores, and
 * Engine.LoadedLevel after Go or Back is clicked. Both navigating helpers also require
 * Engine.Errors to be empty, so any error the engine recorded during a screen fails the test.
 */
using UnityEngine;
using Xunit;

// The screens after a level: loaded as GameManager leaves them, with the prefs the level saved.
public class EndScreenTests
{
    // Play.Load clears prefs, so the saved results go in after it and the screen is loaded again.
    static void Open(string scene, string gameType, params (string key, int value)[] prefs)
    {
        Play.Load(scene, gameType);
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        // Emptied after the first load, so later asserts see only what the reloaded screen
        // submitted, and nothing from the first load or from an earlier Open.
        GoogleGamesBinding.submittedScores.Clear();
        Application.LoadLevel(scene);
        Engine.Frame();
    }

    // Back shows the dialog at y -2; its OK leaves to `menu`.
    static void BackThenOk(AlertDialog dialog, string menu)
    {
        Play.Click("btnBack");
        Assert.Equal(-2f, dialog.transform.position.y);
        Play.Click(dialog.btnOk.gameObject);
        Assert.Equal(menu, Engine.LoadedLevel);
        Assert.Empty(Engine.Errors);
    }

    static void GoLoads(string scene)
    {
        Play.Click("btnGo");
        Assert.Equal(scene, Engine.LoadedLevel);
        Assert.Empty(Engine.Errors);
    }

    static readonly string[] customItems = { "Sword", "Bomb", "Archer", "Sorceress" };

    [Fact]
    public void VictoryScreenScoresAndGoesToTheNextLevel()
    {
        // Level 2 won: lastScene 3, 4 kills, 25 gold, ruby and amber taken (10 each).
        Open("VictoryScreen", "tagWaveBased", ("lastScene", 3), ("enemyKilled", 4), ("goldCollected", 25),
            (GameManager.TAG_RUBY, 1), (GameManager.TAG_AMBER, 1));
        var c = VictoryScreenController.sharedInstance();
        Assert.Equal("Enemies killed: 4", c.texts[1].text);
        Assert.Equal("Gold collected: 25", c.texts[3].text);
        // These are exact float comparisons, so the screen must place the amber and the sea water
        // at exactly these heights.
        Assert.Equal(-3.9f, c.amber.transform.position.y);
        Assert.Equal(-20f, c.seaWater.transform.position.y);
        // The single submission of 85 fits 4 kills at 10 each, plus 25 gold, plus 10 for each of
        // the two gems.
        Assert.Equal(new[] { ("YOUR_LEADERBOARD_ID", 85L) }, GoogleGamesBinding.submittedScores);
        GoLoads("GameScene");

        // Level 3 won with no gem: the bonus is the screen's own, none; the next stop is the mode selection.
        Open("VictoryScreen", "tagWaveBased", ("lastScene", 4), ("enemyKilled", 5));
        // The 50 fits 5 kills at 10 each with no gold or gems; the earlier 85 is gone because Open
        // cleared the list.
        Assert.Equal(new[] { ("YOUR_LEADERBOARD_ID", 50L) }, GoogleGamesBinding.submittedScores);
        GoLoads("SelectGameType");
    }

    [Fact]
    public void VictoryScreenBackAndConfirmationReturnToMainMenu()
    {
        Open("VictoryScreen", "tagWaveBased", ("lastScene", 2));
        BackThenOk(VictoryScreenController.sharedInstance().alertDialog, "MainMenu");

        // The IMGUI dialog, once shown: its right button (centre x 547, y 433 from the top) leaves.
        Open("VictoryScreen", "tagWaveBased", ("lastScene", 2));
        ConfirmationDialogVictoryScreen.sharedInstance().show();
        // IMGUI measures y from the top of the screen and the mouse from the bottom, so 433 from
        // the top becomes Screen.height - 433.
        var at = new Vector3(547, Screen.height - 433, 0);
        Engine.SetMouse(at, true);
        Engine.Frame();
        // A press alone does not leave; the level changes only in the frame in which the button is
        // released.
        Assert.Equal("VictoryScreen", Engine.LoadedLevel);
        Engine.SetMouse(at, false);
        Engine.Frame();
        Assert.Equal("MainMenu", Engine.LoadedLevel);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LostScreenShowsKillsAndReplaysTheLevel()
    {
        Open("LostScreen", "tagWaveBased", ("lastScene", 2), ("enemyKilled", 12), ("goldCollected", 30));
        var c = LostScreenController.sharedInstance();
        Assert.Equal("Enemies killed: 12", c.texts[1].text);
        // The 150 fits 12 kills at 10 each plus 30 gold.
        Assert.Equal(new[] { ("YOUR_WAVE_LEADERBOARD_ID", 150L) }, GoogleGamesBinding.submittedScores);
        BackThenOk(c.alertDialog, "SelectGameType");

        Open("LostScreen", "tagWaveBased", ("lastScene", 2));
        GoLoads("GameScene");
        // Lost before level 1 (lastScene 0): Go replays the tutorial.
        Open("LostScreen", "tagWaveBased", ("lastScene", 0));
        GoLoads("Tutorial");
    }

    [Fact]
    public void NeverEndScreenKeepsTheBestAndPlaysAgain()
    {
        // More waves beat a best with more kills: 6 waves / 30 kills over 5 / 40.
        Open("NeverEndEndController", "tagNeverEnd", ("neverEndTotalWave", 6), ("neverEndDeadCount", 30),
            ("neverEndDeadBestWave", 5), ("neverEndDeadBestKill", 40));
        var c = NeverEndEndController.sharedInstance();
        Assert.Equal("Waves: 6", c.texts[1].text);
        Assert.Equal("Enemies killed: 30", c.texts[3].text);
        // The best line quotes the new record, which the screen has also stored into the two best
        // prefs checked next.
        Assert.Equal("New Best:\n    Waves: 6\n    Enemy killed: 30", c.texts[5].text);
        Assert.Equal((6, 30), (PlayerPrefs.GetInt("neverEndDeadBestWave"), PlayerPrefs.GetInt("neverEndDeadBestKill")));
        // The 360 fits 30 kills at 10 each plus 6 waves at 10 each.
        Assert.Equal(new[] { ("YOUR_NEVER_END_LEADERBOARD_ID", 360L) }, GoogleGamesBinding.submittedScores);
        GoLoads("NeverEndScene");
        // Go also sets a pref of 1 for each custom item, for example tagNewItemSwordCustom.
        foreach (var item in customItems) Assert.Equal(1, PlayerPrefs.GetInt("tagNewItem" + item + "Custom"));

        Open("NeverEndEndController", "tagNeverEnd", ("neverEndTotalWave", 2));
        BackThenOk(NeverEndEndController.sharedInstance().alertDialog, "SelectGameType");
    }

    [Fact]
    public void TimeBasedScreenKeepsTheBestAndPlaysAgain()
    {
        // A longer time beats a best with more kills: 30 s / 5 kills over 20 s / 9.
        Open("TimeBasedEndController", "tagTimeBased", ("timeBasedTotalTime", 30), ("timeBasedLostCount", 2),
            ("timeBasedDeadCount", 5), ("timeBasedBestTime", 20), ("timeBasedBestDead", 9));
        var c = TimeBasedEndController.sharedInstance();
        Assert.Equal("Time: 30", c.texts[1].text);
        Assert.Equal("Lost: 2", c.texts[3].text);
        Assert.Equal("Enemies killed: 5", c.texts[5].text);
        Assert.Equal("New Best\n    Time: 30\n    Enemy killed: 5", c.texts[7].text);
        Assert.Equal((30, 5), (PlayerPrefs.GetInt("timeBasedBestTime"), PlayerPrefs.GetInt("timeBasedBestDead")));
        // The 350 fits 5 kills at 10 each plus 30 seconds at 10 each, on the same leaderboard ID
        // as the victory screen.
        Assert.Equal(new[] { ("YOUR_LEADERBOARD_ID", 350L) }, GoogleGamesBinding.submittedScores);
        GoLoads("TimeBasedScene");
        foreach (var item in customItems) Assert.Equal(1, PlayerPrefs.GetInt("tagNewItem" + item + "Custom"));

        Open("TimeBasedEndController", "tagTimeBased", ("timeBasedTotalTime", 10));
        BackThenOk(TimeBasedEndController.sharedInstance().alertDialog, "SelectGameType");
    }

    [Fact]
    public void BestRecordsBreakTiesByKillsAndKeepWorseResults()
    {
        // Best stored: 5 waves / 40 kills, and 20 s / 40 kills.
        foreach (var (main, kills, isNew) in new[] { (5, 41, true), (5, 40, false), (4, 100, false) }) {
            Open("NeverEndEndController", "tagNeverEnd", ("neverEndTotalWave", main), ("neverEndDeadCount", kills),
                ("neverEndDeadBestWave", 5), ("neverEndDeadBestKill", 40));
            // Without a new record the text shows the stored best, and the prefs stay at the
            // stored 5 and 40.
            Assert.Equal(isNew ? $"New Best:\n    Waves: {main}\n    Enemy killed: {kills}" : "Best\n    Waves: 5\n    Enemy killed: 40",
                NeverEndEndController.sharedInstance().texts[4].text);
            Assert.Equal(isNew ? (main, kills) : (5, 40),
                (PlayerPrefs.GetInt("neverEndDeadBestWave"), PlayerPrefs.GetInt("neverEndDeadBestKill")));

            // The time mode reuses the cases with main × 4 seconds: 20 and 20 against the best of
            // 20 s, then 16.
            Open("TimeBasedEndController", "tagTimeBased", ("timeBasedTotalTime", main * 4), ("timeBasedDeadCount", kills),
                ("timeBasedBestTime", 20), ("timeBasedBestDead", 40));
            Assert.Equal(isNew ? $"New Best\n    Time: {main * 4}\n    Enemy killed: {kills}" : "Best\n    Time: 20\n    Enemy killed: 40",
                TimeBasedEndController.sharedInstance().texts[6].text);
            Assert.Equal(isNew ? (main * 4, kills) : (20, 40),
                (PlayerPrefs.GetInt("timeBasedBestTime"), PlayerPrefs.GetInt("timeBasedBestDead")));
        }
    }
}
