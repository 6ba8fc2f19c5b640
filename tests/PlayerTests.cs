using UnityEngine;
using Xunit;

public class PlayerTests
{
    // Loads a wave-mode scene at the given level and presses start.
    static GameManager Load(string scene, int level)
    {
        Play.Load(scene, "tagWaveBased", level);
        var gm = GameManager.sharedInstance();
        Play.Click(gm.btnStart);
        return gm;
    }

    // Steers with the joypad straight towards `to` (ground plane) for as long as the way takes.
    static void Walk(PlayerController p, Vector3 to)
    {
        var pad = Engine.ScreenPointOf(p.joypad);
        var d = new Vector3(to.x - p.transform.position.x, to.z - p.transform.position.z, 0);
        Engine.SetMouse(pad, true);
        Engine.Frame();
        Engine.SetMouse(pad + d.normalized * 60, true);
        Engine.RunSeconds(d.magnitude / p.speed);
        Engine.SetMouse(pad, false);
        Engine.Frame();
    }

    static float Y(string name) => GameObject.Find(name).transform.position.y;

    [Fact]
    public void PlayerSteersFightsCollectsAndWalksTheTutorial()
    {
        // GameScene, level 1: the joypad drag to the right runs the player along world +x.
        var gm = Load("GameScene", 1);
        var p = gm.player;
        var start = p.transform.position;
        var pad = Engine.ScreenPointOf(p.joypad);
        Engine.SetMouse(pad, true);
        Engine.Frame();
        Engine.SetMouse(pad + new Vector3(80, 0, 0), true);
        Engine.RunSeconds(1);
        Assert.Equal(PlayerController.RUNNING, p.status);
        Assert.Equal("Wushi@Run", p.wushiAnimation.current);
        Assert.True(p.transform.position.x - start.x > 5);
        Assert.True(Mathf.Abs(p.transform.position.z - start.z) < 0.1f);
        Engine.SetMouse(pad, false);
        Engine.Frame();
        Assert.NotEqual(PlayerController.RUNNING, p.status);

        // A new item, tapped once its collider is on, is collected.
        gm.itemsController.createNewItem(ItemsController.TAG_NEW_ITEM_BOMB);
        Engine.RunSeconds(1.2f);
        Play.Click(GameObject.Find("NewItemBomb(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt(ItemsController.TAG_NEW_ITEM_BOMB));
        Assert.Null(GameObject.Find("NewItemBomb(Clone)"));

        // Standing in the way of the first running ninja, the sword kills it.
        var enemies = gm.enemyManager.getArrayOfEnemies();
        for (int t = 0; t < 40 && (enemies.length == 0
            || ((GameObject)enemies[0]).GetComponent<EnemyBase>().status != EnemyBase.EnemyStatus.running); t++)
            Engine.RunSeconds(0.5f);
        var ninja = ((GameObject)enemies[0]).transform.position;
        p.transform.position = ninja + (gm.enemyManager.enemyTarget.transform.position - ninja).normalized * 2;
        Engine.RunSeconds(2);
        Assert.True(int.Parse(gm.textKillCount.text) >= 1);
        Assert.True(gm.comboController.hitIndex >= 1);
        Assert.True(gm.getGoldCount() >= 10);

        // A tapped ruby is shown, then wins the level.
        UnityEngine.Object.Instantiate(gm.gemPrefab[0], p.transform.position + new Vector3(4, 1, 0), Quaternion.identity);
        Engine.RunSeconds(1.2f);
        Play.Click(GameObject.Find("Gem"));
        Assert.Equal(GameManager.GameState.showGem, gm.gameState);
        Assert.Equal(1, PlayerPrefs.GetInt(GameManager.TAG_RUBY));
        Engine.RunSeconds(11);
        Assert.Equal(2, PlayerPrefs.GetInt("lastScene"));   // the victory is saved, the end screen pauses
        Assert.Equal(0f, Time.timeScale);
        Assert.Empty(Engine.Errors);

        // Tutorial: kill the waiting ninja, walk the checkpoints; each page pauses until start.
        gm = Load("Tutorial", 0);
        p = gm.player;
        var waiting = ((GameObject)gm.enemyManager.getArrayOfEnemies()[0]).transform.position;
        Walk(p, waiting + (p.transform.position - waiting).normalized * 1.5f);
        Engine.RunSeconds(1.5f);
        Assert.Equal("1", gm.textKillCount.text);
        Play.Click(gm.btnStart);
        Walk(p, GameObject.Find("CheckPoint01").transform.position);
        Assert.Equal(-20f, Y("CheckPoint03"));
        Walk(p, GameObject.Find("CheckPoint02").transform.position);
        Assert.Equal(5.5f, Y("CheckPoint03"));
        Assert.Equal(5.5f, Y("CheckPoint04"));
        Assert.Equal(-20f, Y("CheckPoint05"));
        Engine.RunSeconds(2);
        Play.Click(gm.btnStart);
        Walk(p, GameObject.Find("CheckPoint03").transform.position);
        Assert.Equal(-20f, Y("CheckPoint05"));
        Walk(p, GameObject.Find("CheckPoint04").transform.position);
        Assert.Equal(5.5f, Y("CheckPoint05"));
        Engine.RunSeconds(0.5f);
        Assert.Equal(EnemyBase.EnemyStatus.running, ((GameObject)gm.enemyManager.getArrayOfEnemies()[0]).GetComponent<EnemyBase>().status);
        Walk(p, GameObject.Find("CheckPoint05").transform.position);
        Assert.True(gm.minimapCamera.gameObject.activeSelf);
        WaveController.sharedInstance().restart();   // through the tutorial's own controller
        Assert.Equal(0, WaveController.sharedInstance().waveNumberCount);
        Assert.Empty(Engine.Errors);
    }
}
