using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
    // Loads a mode's scene with saved data, starts it and puts the player off the enemies' way.
    static GameManager Start(string scene, string type, int level, params (string, int)[] prefs)
    {
        Scenes.RegisterAll();
        Engine.Reset();
        PlayerPrefs.SetString("GameType", type);
        PlayerPrefs.SetInt("lastScene", level);
        foreach (var (k, v) in prefs) PlayerPrefs.SetInt(k, v);
        Application.LoadLevel(scene);
        Engine.Frame();
        var gm = GameManager.sharedInstance();
        Play.Click(gm.btnStart);
        gm.player.transform.position = new Vector3(30, 0, -10);
        return gm;
    }

    static UnityScript.Lang.Array Enemies => GameManager.sharedInstance().enemyManager.getArrayOfEnemies();
    static EnemyBase Enemy(int i) => ((GameObject)Enemies[i]).GetComponent<EnemyBase>();
    static HeroBase Hero(UnityScript.Lang.Array heroes, int i) => ((GameObject)heroes[i]).GetComponent<HeroBase>();
    static bool Exists(string name) => GameObject.Find(name) != null;

    // Sends one enemy of a kind in, as a wave does.
    static EnemyBase Release(int type, int power)
    {
        var p = new GameObject("TestEnemy").AddComponent<EnemyProperty>();
        p.type = type;
        p.power = power;
        p.speed = 4;
        WaveController.sharedInstance().releaseNextWave(p, 1, 1);
        return Enemy(Enemies.length - 1);
    }

    // Plays level 2 until `count` waves are out: an enemy is killed once the next one is out, so
    // the field clears only when the whole wave of four has come.
    static void ClearWaves(int count)
    {
        var waves = WaveController.sharedInstance();
        var seen = new HashSet<object>();
        for (int w = waves.waveNumberCount; ; ) {
            Engine.RunSeconds(0.2f);
            if (waves.waveNumberCount >= count) return;
            if (waves.waveNumberCount != w) { w = waves.waveNumberCount; seen.Clear(); }
            foreach (var e in Enemies) seen.Add(e);
            for (int i = 0; i + (seen.Count < 4 ? 1 : 0) < Enemies.length; i++) Enemy(i).addHit(100);
        }
    }

    [Fact]
    public void ItemsDropBombsCallHeroesUpgradeAndUnlockByWave()
    {
        var gm = Start("GameScene", "tagWaveBased", 2, ("goldCollected", 1000), ("tagNewItemSword", 1),
            ("tagNewItemBomb", 1), ("tagNewItemSorceress", 1));
        var ic = gm.itemsController;
        var gold = gm.textCoinCount;

        // Level 2 offers the archer when the fourth wave comes, not before.
        ClearWaves(3);
        Assert.False(Exists("NewItemArcher(Clone)"));
        ClearWaves(4);
        Assert.True(Exists("NewItemArcher(Clone)"));

        // The fourth wave: five black ninjas of power 8 at once. A bomb dropped on their way
        // (75 gold), the player gone: its 12 are spent as 8 + 4.
        Engine.RunSeconds(0.2f);
        var blacks = Enumerable.Range(0, Enemies.length).Select(Enemy).ToList();
        Assert.Equal("001120", gold.text);
        gm.player.transform.position = Vector3.Lerp(blacks[0].transform.position, gm.enemyManager.enemyTarget.transform.position, 0.25f);
        Play.Click(ic.itemList[0].gameObject);
        Assert.Equal("001045", gold.text);
        gm.player.transform.position = new Vector3(30, 0, -10);
        Engine.RunSeconds(8);
        Assert.Equal(new[] { 0, 4, 8, 8, 8 }, blacks.Select(b => b.getPower()));
        Assert.True(Exists("Explosion(Clone)"));
        Assert.False(Exists("Bomb(Clone)"));
        for (int i = 0; i < Enemies.length; i++) Enemy(i).addHit(100);
        Engine.RunSeconds(1.2f);

        // Archers cost 125 each up to the cap of 3; then the icon shows the limit and nothing is charged.
        Play.Click(GameObject.Find("NewItemArcher(Clone)"));
        Assert.Equal("001095", gold.text);
        for (int i = 0; i < 4; i++) Play.Click(ic.itemList[1].gameObject);
        Assert.Equal("3/3", ic.itemList[1].txtItemCount.text);
        Assert.Same(ic.archerLimitMaterial, ic.itemList[1].renderer.material);
        Assert.Equal("000720", gold.text);
        Play.Click(ic.itemList[2].gameObject);
        Assert.Equal("1/3", ic.itemList[2].txtItemCount.text);
        Assert.Equal("000595", gold.text);

        // Upgrading the archer to level 2 costs 375, is saved under the wave mode's key and
        // raises the archers in play; level 3 (500) is too dear: the shop slides in.
        Play.Click(ic.btnUgradeItems[1].gameObject);
        Assert.Equal(2, PlayerPrefs.GetInt("tagNewItemArcher"));
        Assert.Equal("2", ic.itemList[1].txtItemLevel.text);
        Assert.Equal(2, Hero(gm.heroManager.getArrayOfArchers(), 2).getPower());
        Assert.Equal("000220", gold.text);
        Play.Click(ic.btnUgradeItems[1].gameObject);
        Engine.RunSeconds(0.5f);
        Assert.Equal(0f, ShoppingController.sharedInstance().transform.localPosition.y);
        Assert.Equal(2, PlayerPrefs.GetInt("tagNewItemArcher"));
        Assert.Equal("000220", gold.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ArcherWalksAndShootsAndTheUglyGuyBurnsIt()
    {
        var gm = Start("GameScene", "tagWaveBased", 1, ("goldCollected", 1000), ("tagNewItemArcher", 1), ("maxArcherNumber", 5));
        var label = gm.itemsController.itemList[1].txtItemCount;
        Play.Click(gm.itemsController.itemList[1].gameObject);
        var archer = Hero(gm.heroManager.getArrayOfArchers(), 0);

        // It walks from its spawn point to its target and shoots the first ninja (power 1).
        Engine.RunSeconds(6.5f);
        Assert.True(Vector3.Distance(archer.transform.position, gm.heroManager.heroTarget.transform.position) < 3.1f);
        Assert.Equal("1", gm.textKillCount.text);

        // The boss throws a fireball at it when it stands idle; then the boss is killed. The
        // archer burns, is hidden, and leaves the list and the count some 13 s later.
        var ugly = Release(EnemyProperty.BIG_BOSS_UGLY_GUY, 50);
        for (int t = 0; t < 100 && ugly.attacked == 0; t++) Engine.RunSeconds(0.1f);
        Engine.RunSeconds(1.1f);
        Assert.True(Exists("FireBall(Clone)"));
        ugly.addHit(100);
        Engine.RunSeconds(2.5f);
        Assert.True(Exists("Fire(Clone)"));
        Assert.True(Exists("Skeleton(Clone)"));
        Assert.Equal("1/5", label.text);
        Engine.RunSeconds(11);
        Assert.Equal(9999f, archer.transform.position.y);
        Assert.Equal(HeroBase.HeroStatus.dead, archer.status);
        Assert.Equal(0, gm.heroManager.getArrayOfArchers().length);
        Assert.Equal("0/5", label.text);

        // Five more archers, the sixth release of the pool of five: the burnt one is free again
        // and comes back at its own scale.
        for (int i = 0; i < 5; i++) Play.Click(gm.itemsController.itemList[1].gameObject);
        Assert.Equal("5/5", label.text);
        Assert.Contains(archer.gameObject, gm.heroManager.getArrayOfArchers().Cast<GameObject>());
        Assert.Equal(Vector3.one, archer.transform.localScale);
        // Known script issue: hit mid-attack, the archer runs two attacks that share enemyAttacked,
        // and the second throws in HeroArcher.attackEnemy. Nothing else may fail.
        Assert.All(Engine.Errors, e => Assert.Contains("HeroArcher.attackEnemy", e.StackTrace));
    }

    [Fact]
    public void ExtraBombsGoFirstAndTheLastOneWithoutGoldLocksTheBomb()
    {
        var gm = Start("GameScene", "tagWaveBased", 1, (ItemsController.EXTRA_BOMBS, 2));
        var ic = gm.itemsController;
        Play.Click(ic.itemList[0].gameObject);
        Assert.Equal("1", ic.extraBombsLable.text);
        Assert.True(ic.itemList[0].gameObject.activeSelf);
        Play.Click(ic.itemList[0].gameObject);
        Assert.Equal(0, PlayerPrefs.GetInt(ItemsController.EXTRA_BOMBS));
        Assert.False(ic.extraBombsLable.gameObject.activeSelf);
        Assert.False(ic.itemList[0].gameObject.activeSelf);
        Assert.Equal("000000", gm.textCoinCount.text);
        int bombs = Engine.LiveObjects.Count(g => g.name == "Bomb(Clone)");
        ic.createBomb();   // unpaid: no bomb
        Assert.Equal(bombs, Engine.LiveObjects.Count(g => g.name == "Bomb(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void KillsPayBadGirlsSplitAndMarkersFollowTheHead()
    {
        var gm = Start("GameScene", "tagWaveBased", 1);
        Engine.RunSeconds(5.2f);
        EnemyBase e0 = Enemy(0), e1 = Enemy(1);
        Assert.NotNull(e0.minimapPoint);
        Assert.Null(e1.minimapPoint);

        // A ninja pays 10 gold and a money bag.
        e0.addHit(1);
        Engine.RunSeconds(0.2f);
        Assert.Equal("1", gm.textKillCount.text);
        Assert.Equal("000010", gm.textCoinCount.text);
        Assert.True(Exists("MoneyBag(Clone)"));
        // Once it is dead the next one heads the list and gets the marker; the bag is gone.
        Engine.RunSeconds(3.5f);
        Assert.Same(e1, Enemy(0));
        Assert.Same(e1.transform, e1.minimapPoint.transform.parent);
        Assert.Null(e0.minimapPoint);
        Assert.False(Exists("MoneyBag(Clone)"));

        // A boss pays 200 and no bag.
        var boss = Release(EnemyProperty.BIG_BOSS_BIG_MUSTACHE, 5);
        boss.addHit(5);
        Engine.RunSeconds(0.2f);
        Assert.Equal("2", gm.textKillCount.text);
        Assert.Equal("000210", gm.textCoinCount.text);
        Assert.False(Exists("MoneyBag(Clone)"));

        // A bad girl's first death splits her into two of half her power; neither counts as a
        // kill until it dies again.
        var girl = Release(EnemyProperty.BAD_GIRL, 10);
        girl.addHit(10);
        Engine.RunSeconds(3);
        var clone = GameObject.Find("BadGirlClone1").GetComponent<EnemyBase>();
        Assert.Contains(clone.gameObject, Enemies.Cast<GameObject>());
        foreach (var g in new[] { girl, clone }) {
            Assert.Equal(5, g.getPower());
            Assert.Equal(EnemyBase.EnemyStatus.running, g.status);
        }
        Assert.True(Vector3.Distance(girl.transform.position, clone.transform.position) < 2);
        Assert.Equal("2", gm.textKillCount.text);
        girl.addHit(5);
        clone.addHit(5);
        Engine.RunSeconds(0.2f);
        Assert.Equal("4", gm.textKillCount.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void UpgradePricesStopAtTheTenthAndLevelsAreKeptPerMode()
    {
        // Time-based games keep their own levels ("...Custom" keys); bought gold pays.
        var gm = Start("TimeBasedScene", "tagTimeBased", 0, ("goldPurchased", 5000),
            ("tagNewItemSword", 3), ("tagNewItemSwordCustom", 9));
        var ic = gm.itemsController;
        Assert.Equal("9", ic.itemList[3].txtItemLevel.text);
        // Levels 10 and 11 both cost the last price, 1000.
        Play.Click(ic.btnUgradeItems[3].gameObject);
        Play.Click(ic.btnUgradeItems[3].gameObject);
        Assert.Equal("11", ic.itemList[3].txtItemLevel.text);
        Assert.Equal(11, PlayerPrefs.GetInt("tagNewItemSwordCustom"));
        Assert.Equal(3, PlayerPrefs.GetInt("tagNewItemSword"));
        Assert.Equal("003000", gm.textCoinCount.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HeroPowerFollowsLevelAndTargetsMustLieInTheBand()
    {
        var gm = Start("GameScene", "tagWaveBased", 1);
        Engine.RunSeconds(5.2f);
        var hm = gm.heroManager;
        foreach (var level in new[] { 1, 5, 6 }) hm.releaseHero(HeroBase.HeroType.sorceress, level);
        hm.releaseHero(HeroBase.HeroType.archer, 7);
        var sorceress = Hero(hm.getArrayOfSorceress(), 0);
        var archer = Hero(hm.getArrayOfArchers(), 0);
        Assert.Equal(new[] { 3, 7, 9 }, hm.getArrayOfSorceress().Cast<GameObject>().Select(h => h.GetComponent<HeroBase>().getPower()));
        Assert.Equal(7, archer.getPower());

        // The nearest running enemy, only if it lies 3 to 20 away (archer) or within 10 (sorceress).
        EnemyBase e0 = Enemy(0), e1 = Enemy(1);
        EnemyBase Target(HeroBase h, float d0, float d1)
        {
            e0.transform.position = h.transform.position + new Vector3(0, 0, d0);
            e1.transform.position = h.transform.position + new Vector3(d1, 0, 0);
            return h.getEnemy();
        }
        Assert.Same(e0, Target(archer, 10, 15));
        Assert.Same(e1, Target(archer, 19, 12));
        Assert.Null(Target(archer, 2, 10));
        Assert.Null(Target(archer, 21, 30));
        Assert.Same(e0, Target(sorceress, 1, 5));
        Assert.Null(Target(sorceress, 11, 12));
    }

    [Fact]
    public void HitsWaitOutTheHitWindowAndBossBadGirlsLiveTwice()
    {
        var gm = Start("GameScene", "tagWaveBased", 2);
        // Quick combo hits climb to the top step and stay there.
        var combo = gm.comboController;
        for (int i = 1; i <= 6; i++) {
            combo.hit(Vector3.one);
            Assert.Equal(Mathf.Min(i, combo.hitEffect.Length), combo.hitIndex);
        }
        // Two hits at once on a ninja of power 8: the second waits until the first one's 0.25 s are over.
        var ninja = Enemy(0);
        ninja.addHit(1);
        ninja.addHit(1);
        Engine.RunSeconds(0.1f);
        Assert.Equal(7, ninja.getPower());
        Assert.Equal(EnemyBase.EnemyStatus.hitted, ninja.status);
        Engine.RunSeconds(0.6f);
        Assert.Equal(6, ninja.getPower());
        Assert.Equal(EnemyBase.EnemyStatus.running, ninja.status);

        // The boss bad girl too splits at her first death and dies at her second.
        var girl = Release(EnemyProperty.BIG_BOSS_BAD_GIRL, 10);
        girl.addHit(10);
        Engine.RunSeconds(3);
        Assert.Equal("0", gm.textKillCount.text);
        Assert.Equal(5, GameObject.Find("BigBosBadGirlClone1").GetComponent<EnemyBase>().getPower());
        Assert.Equal(5, girl.getPower());
        girl.addHit(5);
        Engine.RunSeconds(0.2f);
        Assert.Equal("1", gm.textKillCount.text);
        Assert.Empty(Engine.Errors);
    }
}
