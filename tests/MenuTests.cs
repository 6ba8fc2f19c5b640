using UnityEngine;
using Xunit;

// The menu scenes as the example builds them: main menu, credits, mode carousel, loading scene.
public class MenuTests
{
    static float X(string name) => GameObject.Find(name).transform.position.x;
    static float Z(string name) => GameObject.Find(name).transform.position.z;

    // Press on the object, release dx pixels away (and dy up) the next frame.
    static void Swipe(string name, float dx, float dy = 0)
    {
        var at = Engine.ScreenPointOf(GameObject.Find(name));
        Engine.SetMouse(at, true);
        Engine.Frame();
        Engine.SetMouse(at + new Vector3(dx, dy, 0), false);
        Engine.Frame();
    }

    // Go confirms the centre mode: it is saved, the menu closes and its scene loads.
    static void Go(string scene, string gameType, int custom)
    {
        Play.Click("btnGo");
        Engine.RunSeconds(1.2f);
        Assert.Equal(scene, Engine.LoadedLevel);
        Assert.Equal(gameType, PlayerPrefs.GetString("GameType"));
        foreach (var item in new[] { "Sword", "Bomb", "Archer", "Sorceress" })
            Assert.Equal(custom, PlayerPrefs.GetInt("tagNewItem" + item + "Custom"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MainMenuStartsContinuesAndLinks()
    {
        // No saved game: Continue stays disabled; New Game resets the progress and opens the modes.
        Play.Load("MainMenu");
        PlayerPrefs.SetInt("enemyKilled", 40);
        Engine.RunSeconds(2);
        Assert.Equal(-5f, Z("continueGameDisabled"), 3);
        Assert.Equal(-22f, Z("continueGame"), 3);
        Play.Click("newGame");
        Engine.RunSeconds(2.1f);
        Assert.Equal("SelectGameType", Engine.LoadedLevel);
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("enemyKilled"), PlayerPrefs.GetInt("tagNewItemSword")));

        // Saved game: Continue slides in; New Game asks first, Cancel keeps the save, OK resets it.
        Play.Load("MainMenu", lastScene: 2);
        Engine.RunSeconds(2);
        Assert.Equal(-5f, Z("continueGame"), 3);
        Assert.Equal(-22f, Z("continueGameDisabled"), 3);
        var dialog = GameObject.Find("AlertDialog").transform;
        Play.Click("newGame");
        Assert.Equal(0f, dialog.position.y);
        Play.Click("AlertDialog/Cancel");
        Engine.RunSeconds(2.1f);
        Assert.Equal(9999f, dialog.position.y);
        Assert.Equal(("MainMenu", 2), (Engine.LoadedLevel, PlayerPrefs.GetInt("lastScene")));
        Play.Click("newGame");
        Play.Click("AlertDialog/OK");
        Engine.RunSeconds(2.1f);
        Assert.Equal(("SelectGameType", 0), (Engine.LoadedLevel, PlayerPrefs.GetInt("lastScene")));

        // Continue keeps the save.
        Play.Load("MainMenu", lastScene: 2);
        Engine.RunSeconds(2);
        Play.Click("continueGame");
        Engine.RunSeconds(2.1f);
        Assert.Equal(("SelectGameType", 2), (Engine.LoadedLevel, PlayerPrefs.GetInt("lastScene")));

        // More Games opens the link once (held for several frames) and the menu stays; Credits leaves.
        Play.Load("MainMenu");
        Engine.RunSeconds(2);
        var at = Engine.ScreenPointOf(GameObject.Find("moreGames"));
        Engine.SetMouse(at, true);
        Engine.RunSeconds(0.1f);
        Engine.SetMouse(at, false);
        Engine.RunSeconds(2.1f);
        Assert.Equal(new[] { PublishManager.getMoreGamesLink() }, Engine.OpenedUrls);
        Assert.Equal("MainMenu", Engine.LoadedLevel);
        Play.Click("credits");
        Engine.RunSeconds(2.1f);
        Assert.Equal("Credits", Engine.LoadedLevel);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CreditsBackReturnsToMainMenu()
    {
        Play.Load("Credits");
        Play.Click("btnBack");
        Assert.Equal("MainMenu", Engine.LoadedLevel);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ModeCarouselRotatesAndStartsTheCentreMode()
    {
        // Two swipes left bring Never End then Time Based to the centre; one during the move is ignored.
        Play.Load("SelectGameType");
        Swipe("WaveBased", -200);
        Swipe("NeverEnd", -200);
        Engine.RunSeconds(0.6f);
        Swipe("NeverEnd", -200);
        Engine.RunSeconds(0.6f);
        Assert.Equal((-5f, 0f, 5f), (X("NeverEnd"), X("TimeBased"), X("WaveBased")));
        Go("TimeBasedScene", "tagTimeBased", 1);

        // Two swipes right: Time Based, then Never End.
        Play.Load("SelectGameType");
        Swipe("WaveBased", 200);
        Engine.RunSeconds(0.6f);
        Swipe("TimeBased", 200);
        Engine.RunSeconds(0.6f);
        Assert.Equal((-5f, 0f, 5f), (X("WaveBased"), X("NeverEnd"), X("TimeBased")));
        Go("NeverEndScene", "tagNeverEnd", 1);

        // Waves: the tutorial first (lastScene 0), then the saved level.
        Play.Load("SelectGameType");
        Go("Tutorial", "tagWaveBased", 0);
        Play.Load("SelectGameType", lastScene: 1);
        Go("GameScene", "tagWaveBased", 0);

        Play.Load("SelectGameType");
        Play.Click("btnBack");
        Engine.RunSeconds(1.2f);
        Assert.Equal("MainMenu", Engine.LoadedLevel);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LoadingSceneLoadsTheSavedNextScene()
    {
        Play.Load("MainMenu");
        PlayerPrefs.SetString("NextScene", "Credits");
        Application.LoadLevel("LoadingNextScene");
        Engine.Frame();
        Assert.Equal("Credits", Engine.LoadedLevel);
        Assert.Empty(Engine.Errors);
    }

    // Carousel input rules: only a short press and release is a click, only a horizontal swipe that
    // starts on a mode rotates, a press on nothing forgets the last target, leaderboard buttons do
    // not start, and Go and Back wait while the carousel moves.
    [Fact]
    public void CarouselGesturesThatDoNotStart()
    {
        Play.Load("SelectGameType");
        Swipe("WaveBased", 0, 200);
        Engine.SetMouse(new Vector3(10, 10, 0), true);
        Engine.Frame();
        Engine.SetMouse(Engine.ScreenPointOf(GameObject.Find("WaveBased")), false);
        Engine.Frame();
        Swipe("btnGo", 200);
        Play.Click("Leaderboard01");
        Engine.RunSeconds(1.2f);
        Assert.Equal((0f, "SelectGameType", false), (X("WaveBased"), Engine.LoadedLevel, PlayerPrefs.HasKey("GameType")));

        Swipe("WaveBased", 200);
        Play.Click("btnGo");
        Play.Click("btnBack");
        Engine.RunSeconds(1.2f);
        Assert.Equal(("SelectGameType", false), (Engine.LoadedLevel, PlayerPrefs.HasKey("GameType")));

        // A click on the centre mode itself confirms it.
        Play.Click("TimeBased");
        Engine.RunSeconds(1.2f);
        Assert.Equal("TimeBasedScene", Engine.LoadedLevel);
        Assert.Empty(Engine.Errors);
    }
}
