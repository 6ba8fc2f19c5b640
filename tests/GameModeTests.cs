using System;
using UnityEngine;
using Xunit;
using Arr = UnityScript.Lang.Array;

public class GameModeTests
{
    // Loads a play scene, lets `setup` tune the WaveController, keeps the player off the path, presses start.
    static GameManager Begin(string scene, string type, int level = -1, Action<WaveController> setup = null)
    {
        Play.Load(scene, type, level);
        var gm = GameManager.sharedInstance();
        setup?.Invoke(WaveController.sharedInstance());
        gm.player.transform.position = new Vector3(60, 0, 60);
        Play.Click(gm.btnStart);
        return gm;
    }

    static EnemyBase Enemy(Arr enemies, int i) => ((GameObject)enemies[i]).GetComponent<EnemyBase>();

    // A killing blow for every enemy on the field but the last `keep`.
    static void Hit(Arr enemies, int keep = 0)
    {
        for (int i = 0; i + keep < enemies.length; i++) Enemy(enemies, i).addHit(100);
    }

    static Material Chances(GameManager gm) => gm.chancesCount.renderer.material;
    static float EndScreenY() => GameObject.Find("EndScreen").transform.localPosition.y;
    static int Clock() => int.Parse(WaveController.sharedInstance().textClockCount.text);

    [Fact]
    public void WaveLevelsReleaseTheirWavesAndLoseOnTheThirdChance()
    {
        // First wave of each level's descriptor: count and power (01: 7 x 1, 02: 4 x 8, 03: 7 x 8).
        int[,] first = { { 7, 1 }, { 4, 8 }, { 7, 8 } };
        GameManager gm = null;
        Arr enemies = null;
        for (int level = 1; level <= 3; level++) {
            gm = Begin("GameScene", "tagWaveBased", level, w => w.enemyCreationInterval = 1);
            enemies = gm.enemyManager.getArrayOfEnemies();
            Engine.RunSeconds(7);
            Assert.Equal(first[level - 1, 0], enemies.length);
            Assert.Equal(first[level - 1, 1], Enemy(enemies, 0).getPower());
        }
        Assert.Same(Enemy(enemies, 0), gm.enemyManager.getEnemy());   // the first running enemy
        PlayerPrefs.SetInt(GameManager.TAG_RUBY, 1);   // as if won during this level

        // The next wave comes only once the last enemy is off the field.
        var waves = WaveController.sharedInstance();
        Hit(enemies, 1);
        Engine.RunSeconds(3);
        Assert.Equal(1, enemies.length);
        Assert.Equal(1, waves.waveNumberCount);
        Hit(enemies);
        Engine.RunSeconds(2);
        Assert.Equal(2, waves.waveNumberCount);
        Assert.Equal("7", gm.textKillCount.text);

        // Red ninjas walk through: the first costs a chance, the third loses.
        Engine.RunSeconds(8);
        while (enemies.length == 7) Engine.Frame();
        Assert.Same(gm.chancesMaterial[0], Chances(gm));
        Assert.Equal(1f, Time.timeScale);
        Engine.RunSeconds(3);
        Assert.Same(gm.chancesMaterial[2], Chances(gm));
        Assert.Equal(0f, EndScreenY());
        Assert.Equal(0f, Time.timeScale);
        Play.Click(gm.btnPlay);   // a lost game stays lost
        Assert.True(gm.isGameLost());
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(7, PlayerPrefs.GetInt("enemyKilled"));
        Assert.Equal(0, PlayerPrefs.GetInt(GameManager.TAG_RUBY));   // gem backup restored
        Assert.Equal(3, PlayerPrefs.GetInt("lastScene"));

        Play.Click(gm.btnReload);
        Assert.Equal("LostScreen", Engine.LoadedLevel);
        Assert.Equal("Enemies killed: 7", LostScreenController.sharedInstance().texts[0].text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TimeBasedClockCarriesTimeOverAndEndsTheGameAtZero()
    {
        // 20 s between waves, each wave out at once and cleared at once: the seconds left are
        // carried into the next countdown, up to 75.
        var gm = Begin("TimeBasedScene", "tagTimeBased", -1, w => { w.timeBetweenWaves = 20; w.enemyCreationInterval = 0; });
        var enemies = gm.enemyManager.getArrayOfEnemies();
        for (int wave = 1; wave <= 3; wave++) {
            Engine.RunSeconds(0.2f);
            Assert.NotNull(GameObject.Find("SpawnPoint0" + (wave + 1) + "/Smoke"));   // the spawn points in turn
            Hit(enemies);
            while (enemies.length > 0) Engine.Frame();
            int left = Clock();
            Engine.Frame();
            Assert.Equal(wave < 3 ? 20 + left : 75, Clock());
            Assert.True(wave < 3 || 20 + left > 75);
        }

        // One ninja a second: the clock counts down; a ninja reaching the target takes 5 s off, not a chance.
        gm = Begin("TimeBasedScene", "tagTimeBased", -1, w => w.timeBetweenWaves = 20);
        enemies = gm.enemyManager.getArrayOfEnemies();
        Engine.RunSeconds(6.5f);
        Assert.Equal(15, Clock());   // 20 + 2 less 7 s
        for (int i = 4; i < 7; i++) Enemy(enemies, i).addHit(100);
        Engine.RunSeconds(7.5f);
        Assert.Equal(4, enemies.length);
        int before = 0;
        while (enemies.length == 4) { before = Clock(); Engine.Frame(); }
        Engine.Frame();
        Assert.InRange(before - Clock(), 5, 6);
        Assert.DoesNotContain(Chances(gm), gm.chancesMaterial);

        // The next one runs the clock out: time, lost and kills are saved.
        Engine.RunSeconds(2);
        Assert.Equal(0, Clock());
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(int.Parse(gm.textScoreCount.text), PlayerPrefs.GetInt("timeBasedTotalTime"));
        Assert.True(PlayerPrefs.GetInt("timeBasedTotalTime") > 15);
        Assert.Equal(4 - enemies.length, PlayerPrefs.GetInt("timeBasedLostCount"));
        Assert.Equal(3, PlayerPrefs.GetInt("timeBasedDeadCount"));
        // A restart starts the clock and its total afresh.
        WaveController.sharedInstance().restart();
        WaveController.sharedInstance().onFixedUpdate();
        Assert.Equal(22, Clock());
        Assert.Equal("000", gm.textScoreCount.text);
        Play.Click(gm.btnReload);
        Assert.Equal("TimeBasedEndController", Engine.LoadedLevel);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PauseResumeAndLeaveTheGame()
    {
        Play.Load("GameScene", "tagWaveBased", 1);
        var gm = GameManager.sharedInstance();
        var music = FightMusicController.sharedInstance().audio;
        var dialog = gm.alertDialog.transform;
        Assert.Equal(GameManager.GameState.paused, gm.gameState);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(9999f, dialog.localPosition.y);   // no dialog before the start

        Play.Click(gm.btnStart);
        Assert.Equal(GameManager.GameState.playing, gm.gameState);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.False(gm.btnStart.activeSelf);

        Play.Click(gm.btnPause);
        Assert.Equal(GameManager.GameState.paused, gm.gameState);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        Assert.Equal(0f, dialog.localPosition.y);
        Assert.True(gm.btnPause.transform.position.x > 9000);

        Play.Click("Cancel");
        Assert.Equal(GameManager.GameState.playing, gm.gameState);
        Assert.Equal(9999f, dialog.localPosition.y);
        Play.Click(gm.btnPause);
        Play.Click(gm.btnPlay);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);

        // The shop button resumes a game already playing: the pause button stays on screen.
        Play.Click(gm.btnOpenShopping);
        Assert.Equal(GameManager.GameState.playing, gm.gameState);
        Assert.True(gm.btnPause.transform.position.x < 9000);
        Assert.True(gm.btnPlay.transform.position.x > 9000);
        Engine.RunSeconds(1);
        Play.Click(ShoppingController.sharedInstance().btnClose);
        Engine.RunSeconds(1);
        Play.Click(gm.btnPause);
        Assert.Equal(0f, Time.timeScale);

        // OK leaves to the mode's end scene.
        Play.Click("OK");
        Assert.Equal("LostScreen", Engine.LoadedLevel);
        foreach (var (scene, type, end) in new[] { ("TimeBasedScene", "tagTimeBased", "TimeBasedEndController"),
            ("NeverEndScene", "tagNeverEnd", "NeverEndEndController") }) {
            gm = Begin(scene, type);
            PlayerPrefs.SetInt("goldCollected", 500);
            Play.Click(gm.btnPause);
            Play.Click("OK");
            Assert.Equal(end, Engine.LoadedLevel);
            Assert.Equal(500, PlayerPrefs.GetInt("goldCollected"));   // the wave levels' gold stays
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BossGemGrowsInIsShownAndWinsTheLevel()
    {
        // Level 1 played fast: every enemy killed as it comes, until the second boss drops the ruby.
        var gm = Begin("GameScene", "tagWaveBased", 1, w => w.enemyCreationInterval = 0);
        var enemies = gm.enemyManager.getArrayOfEnemies();
        GameObject gem = null;
        for (int i = 0; i < 600 && (gem = GameObject.Find("Gem")) == null; i++) {
            Hit(enemies);
            Engine.RunSeconds(0.1f);
        }
        Assert.Equal(10, WaveController.sharedInstance().waveNumberCount);
        Assert.Equal(GameManager.TAG_RUBY, gem.tag);
        var pivot = gem.transform.parent;
        var box = gem.GetComponent<BoxCollider>();
        Assert.Equal(0f, pivot.localScale.x);
        Assert.False(box.enabled);
        Engine.RunSeconds(1.2f);
        Assert.Equal(50f, pivot.localScale.x);
        Assert.True(box.enabled);

        // A tap shows the gem: the main camera follows its camera pivot while the game waits.
        Play.Click(gem);
        var follow = gm.mainCamera.GetComponent<SmoothFollow3D>();
        Assert.Equal(GameManager.GameState.showGem, gm.gameState);
        Assert.True(follow.enabled);
        Assert.Same(pivot.Find("PivotCamera"), follow.target);
        Assert.False(gm.mainCamera.GetComponent<CameraController>().enabled);
        Engine.RunSeconds(7.5f);
        Assert.False(box.enabled);   // the destroy timer runs

        // The ruby goes away and the level is won.
        Engine.RunSeconds(2.5f);
        Assert.Null(GameObject.Find("Gem"));
        Assert.Equal(2, PlayerPrefs.GetInt("lastScene"));
        Assert.Equal(0f, EndScreenY());
        Play.Click(gm.btnReload);
        Assert.Equal("VictoryScreen", Engine.LoadedLevel);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ABigBossReachingTheTargetLosesAWaveLevelAtOnce()
    {
        // Level 2: four waves cleared fast, then a big mustache boss walks through (the other is killed).
        var gm = Begin("GameScene", "tagWaveBased", 2, w => w.enemyCreationInterval = 0);
        var enemies = gm.enemyManager.getArrayOfEnemies();
        while (WaveController.sharedInstance().waveNumberCount < 5) {
            Hit(enemies);
            Engine.RunSeconds(0.1f);
        }
        Assert.True(Enemy(enemies, 0).isBigBoss);
        Enemy(enemies, 1).addHit(160);
        Engine.RunSeconds(25);
        Assert.Same(gm.chancesMaterial[2], Chances(gm));
        Assert.Equal(0f, EndScreenY());
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(18, PlayerPrefs.GetInt("enemyKilled"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CoinsSpendBoughtGoldFirst()
    {
        Scenes.RegisterAll();
        Engine.Reset();
        PlayerPrefs.SetInt(InAppBillingManager.GOLD_PORCHASED_KEY, 150);
        PlayerPrefs.SetInt("goldCollected", 100);
        PlayerPrefs.SetString("GameType", "tagWaveBased");
        PlayerPrefs.SetInt("lastScene", 1);
        Application.LoadLevel("GameScene");
        Engine.Frame();
        var gm = GameManager.sharedInstance();
        Assert.Equal("000250", gm.textCoinCount.text);
        // (variation, shown total, bought gold saved): gains go to earned gold; a cost comes out of
        // bought gold while it covers it, then the rest from earned gold.
        foreach (var (v, shown, bought) in new[] { (5, "000255", 150), (-100, "000155", 50), (-120, "000035", 0), (-10, "000025", 0) }) {
            gm.updateCoinCount(v);
            Assert.Equal(shown, gm.textCoinCount.text);
            Assert.Equal(shown, gm.textCoinCountBackground.text);
            Assert.Equal(bought, PlayerPrefs.GetInt(InAppBillingManager.GOLD_PORCHASED_KEY));
        }
        Assert.Equal(25, gm.getGoldCount());
    }
}
