using UnityEngine;
using Xunit;

public class NeverEndTests
{
    static void HitAll(UnityScript.Lang.Array enemies, int keep)
    {
        for (int i = 0; i + keep < enemies.length; i++)
            ((GameObject)enemies[i]).GetComponent<EnemyBase>().addHit(100);
    }

    [Fact]
    public void WavesFollowUntilThreeEnemiesGetThrough()
    {
        Play.Load("NeverEndScene", "tagNeverEnd");
        var gm = GameManager.sharedInstance();
        var waves = WaveController.sharedInstance();
        var enemies = gm.enemyManager.getArrayOfEnemies();
        gm.player.transform.position = new Vector3(60, 0, 60);   // far from the path: it kills nobody
        PlayerPrefs.SetInt("goldCollected", 500);   // the wave levels' gold
        Play.Click(gm.btnStart);
        Assert.Equal(1, waves.waveNumberCount);
        Assert.Equal(1, enemies.length);

        // Wave 1: seven white ninjas, one by one; the newest is spared until all are out, so the
        // field is never clear before the wave ends, then the last one is killed too.
        var seen = new System.Collections.Generic.HashSet<object>();
        while (seen.Count < 7) {
            Engine.RunSeconds(0.1f);
            foreach (var e in enemies) seen.Add(e);
            HitAll(enemies, 1);
        }
        Assert.Equal(1, waves.waveNumberCount);
        HitAll(enemies, 0);
        Engine.RunSeconds(2);
        Assert.Equal(2, waves.waveNumberCount);
        Assert.Equal("7", gm.textKillCount.text);
        var endScreen = GameObject.Find("EndScreen").transform;
        Assert.Equal(9999f, endScreen.localPosition.y);

        // Wave 2 (red ninjas) walks through: the third one reaching the target ends the game.
        Engine.RunSeconds(20);
        Assert.Equal(0f, endScreen.localPosition.y);
        Assert.Same(gm.chancesMaterial[2], gm.chancesCount.renderer.material);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(2, PlayerPrefs.GetInt("neverEndTotalWave"));
        Assert.Equal(7, PlayerPrefs.GetInt("neverEndDeadCount"));
        Assert.Equal(500, PlayerPrefs.GetInt("goldCollected"));
        Play.Click(gm.btnReload);
        Assert.Equal("NeverEndEndController", Engine.LoadedLevel);
        var end = NeverEndEndController.sharedInstance();
        Assert.Equal("Waves: 2", end.texts[0].text);
        Assert.Equal("Enemies killed: 7", end.texts[2].text);
    }
}
