/*
 * Runs one gameplay scene. Start reads the chosen mode from PlayerPrefs, sets up a wave level's
 * sky, lights, water and materials, and then pauses until the player taps play. Update sends touch
 * or mouse input through a raycast to the on-screen buttons, item and shop handlers and the player
 * joypad, while FixedUpdate drives the wave, player, enemy and hero updates only when the game is
 * running. Enemy deaths and lost chances feed the gold, kill and chance counters, and onWinGame or
 * onLostGame save progress through updateGameData before closeLevel or exitGame loads the next
 * scene. Awake stores a static instance that sharedInstance returns.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using UnityObject = UnityEngine.Object;

[Serializable]
public class GameManager : BaseScript
{
    /// <summary>
    /// isPaused counts both paused and showGem as paused, and FixedUpdate skips both. lostGame and
    /// winGame are final states: resumeGame and resumeGameTutorial return early in them, and
    /// pauseGame leaves them in place.
    /// </summary>
    public enum GameState
    {
        playing,
        paused,
        showGem,
        lostGame,
        winGame,
    }

    /// <summary>
    /// onLostChance clamps indexChances to this value and reads chancesMaterial[indexChances - 1],
    /// so chancesMaterial needs at least MAX_CHANCES entries.
    /// </summary>
    [NonSerialized]
    public static int MAX_CHANCES = 3;
    /// <summary>
    /// The ruby, sea water and amber tags also serve as PlayerPrefs keys in newGame, createBackup
    /// and retoreBackup. onDestroyGem compares against the emerald, ruby and amber tags.
    /// </summary>
    [NonSerialized]
    public static string TAG_COIN = "tagCoin";
    [NonSerialized]
    public static string TAG_EMERALD = "tagEmerald";
    [NonSerialized]
    public static string TAG_RUBY = "tagRuby";
    [NonSerialized]
    public static string TAG_SEA_WATER = "tagSeaWater";
    [NonSerialized]
    public static string TAG_AMBER = "tagAmber";
    [NonSerialized]
    public static string TAG_AMETHYST = "tagAmethyst";
    [NonSerialized]
    public static string TAG_JASPER = "tagJasper";

    /// <summary>
    /// Start ends by calling pauseGame, which moves this from playing to paused until the first
    /// play tap.
    /// </summary>
    public GameState gameState = GameState.playing;
    public GameObject btnStart;
    public GameObject btnOpenShopping;
    public GameObject alertDialog;
    public GameObject soundClickPrefab;
    public ItemsController itemsController;
    public Camera loadingCamera;
    public GUITexture loadingTexture;
    /// <summary>
    /// onEnemyDie indexes entries 0 to 5 as the level and boss count go up, so level 3 needs six
    /// prefabs here.
    /// </summary>
    public GemController[] gemPrefab;
    public int maxNumberOfArchers = 2;
    public int maxNumberOfSourceress = 2;
    public GameObject btnPlay;
    public GameObject btnPause;
    /// <summary>
    /// Stays false until the first resume. The first resume hides the start button; later resumes
    /// hide the alert dialog and the shop instead. pauseGame shows the dialog only once this is
    /// true.
    /// </summary>
    private bool gameStarted;
    public GameObject btnReload;
    public Camera screenControllerCamera;
    public Camera minimapCamera;
    public Camera mainCamera;
    public GameObject lampsLight;
    public Material[] skyboxList;
    public Light[] sun;
    public GameObject fallingLeaves;
    public PlayerController player;
    public TextMesh textKillCount;
    public TextMesh textKillCountBackground;
    public TextMesh textScoreCount;
    public TextMesh textScoreCountBackground;
    public TextMesh textCoinCount;
    public TextMesh textCoinCountBackground;
    public GameObject chancesCount;
    public Material[] chancesMaterial;
    /// <summary>
    /// Counts the chances lost so far. It serves as a 1-based index into chancesMaterial and never
    /// goes above MAX_CHANCES.
    /// </summary>
    private int indexChances;
    public GameObject lostGameSound;
    public ComboController comboController;
    private GUIStyle buttonStyle;
    /// <summary>
    /// Holds gold earned in this run; wave mode seeds it from goldCollected. Purchased gold is kept
    /// apart in goldPurchased, and updateCoinCount spends that first.
    /// </summary>
    private int goldCount;
    private int enemyDeadCount;
    public EnemyManager enemyManager;
    public HeroManager heroManager;
    private int bomb01Price = 6;
    public int gameLevel;
    public string gameType;
    private float[] displayControllSize = new float[2];
    public GameObject winMessage;
    public int goldPurchased;
    private int bigBossKillCount;
    /// <summary>
    /// These are fields, so touch Moved and Ended phases and held or released mouse frames reuse
    /// the hit from the last Began raycast rather than casting again.
    /// </summary>
    private Ray ray;
    private RaycastHit raycastHit;
    public GameObject river;
    public Material rockMaterial;
    public Material groundMaterial;
    public GameObject directionalLight;
    public Material waterDayLight;
    public Material waterNoonLight;
    public Material waterNightLight;
    [NonSerialized]
    private static GameManager instance;

    /// <summary>
    /// Rises by 100 for each big boss killed in never-end mode.
    /// </summary>
    private int scoreCount;
    private float startTime;
    private int restSeconds;
    private int countDownSeconds;
    /// <summary>
    /// Set by onWinGame and onLostGame. It picks the branch taken in updateGameData and the scene
    /// that closeLevel loads.
    /// </summary>
    private bool victory;
    private UnityScript.Lang.Array arrayArchers = new UnityScript.Lang.Array();
    private UnityScript.Lang.Array arraySorceress = new UnityScript.Lang.Array();

    /// <summary>
    /// Resets saved progress: level 0, no gold and no kills, the sword unlocked (1) and the bomb,
    /// archer and sorceress locked, and every gem count at zero.
    /// </summary>
    public static void newGame()
    {
        PlayerPrefs.SetInt("lastScene", 0);
        PlayerPrefs.SetInt("enemyKilled", 0);
        PlayerPrefs.SetInt("goldCollected", 0);
        PlayerPrefs.SetInt("tagNewItemSword", 1);
        PlayerPrefs.SetInt("tagNewItemBomb", 0);
        PlayerPrefs.SetInt("tagNewItemArcher", 0);
        PlayerPrefs.SetInt("tagNewItemSorceress", 0);
        PlayerPrefs.SetInt("tagRuby", 0);
        PlayerPrefs.SetInt("tagSeaWater", 0);
        PlayerPrefs.SetInt("tagAmber", 0);
        PlayerPrefs.SetInt("tagAmethyst", 0);
        PlayerPrefs.SetInt("tagJasper", 0);
    }

    /// <summary>
    /// The OK button on the pause alert dialog gives up the run through exitGame.
    /// </summary>
    public override void onAlertDialogOk()
    {
        exitGame();
    }

    /// <summary>
    /// Cancel closes the dialog by resuming play.
    /// </summary>
    public override void onAlertDialogCancel()
    {
        resumeGame();
    }

    /// <summary>
    /// Copies the ruby, sea water and amber counts under "backupGold"-prefixed keys. Start calls
    /// this in wave mode, so retoreBackup can later roll these three counts back after a loss or an
    /// exit.
    /// </summary>
    public virtual void createBackup()
    {
        PlayerPrefs.SetInt("backupGold" + TAG_RUBY, PlayerPrefs.GetInt(TAG_RUBY));
        PlayerPrefs.SetInt("backupGold" + TAG_SEA_WATER, PlayerPrefs.GetInt(TAG_SEA_WATER));
        PlayerPrefs.SetInt("backupGold" + TAG_AMBER, PlayerPrefs.GetInt(TAG_AMBER));
    }

    /// <summary>
    /// Writes the backup copies made by createBackup back over the live gem counts. No other saved
    /// key is restored.
    /// </summary>
    public virtual void retoreBackup()
    {
        PlayerPrefs.SetInt(TAG_RUBY, PlayerPrefs.GetInt("backupGold" + TAG_RUBY));
        PlayerPrefs.SetInt(TAG_SEA_WATER, PlayerPrefs.GetInt("backupGold" + TAG_SEA_WATER));
        PlayerPrefs.SetInt(TAG_AMBER, PlayerPrefs.GetInt("backupGold" + TAG_AMBER));
    }

    /// <summary>
    /// Awake has already run at this point, so instance and the items controller are ready before
    /// updateCoinCount calls checkGoldForItems.
    /// </summary>
    public override void Start()
    {
        PluginManager.showFullscreenAds();
        victory = false;
        gameType = PlayerPrefs.GetString("GameType");
        goldPurchased = PlayerPrefs.GetInt(InAppBillingManager.GOLD_PORCHASED_KEY);
        // These default rock and ground colours stay in effect for levels 0 and 1. Levels 2 and 3
        // override them below.
        rockMaterial.color = new Color(0.37f, 0.39f, 0.35f);
        groundMaterial.color = new Color(0.58f, 0.58f, 0.43f);

        if (gameType == "tagWaveBased")
        {
            createBackup();
            // lastScene picks one of the scene set-ups for 0 to 3. Any other value gets no
            // lighting changes, but gold is still loaded.
            gameLevel = PlayerPrefs.GetInt("lastScene");
            if (gameLevel == 0)
            {
                RenderSettings.skybox = skyboxList[0];
                // Only this branch checks river for null. Levels 1 to 3 assign its material
                // directly, so they need it set.
                if (river != null) river.renderer.material = waterDayLight;
                foreach (Transform child in fallingLeaves.transform)
                {
                    child.gameObject.SetActive(false);
                }
                foreach (Transform child in lampsLight.transform)
                {
                    // Both the grandchildren and each lamp child are deactivated, so every light
                    // under lampsLight goes dark.
                    foreach (Transform obj in child) obj.gameObject.SetActive(false);
                    child.gameObject.SetActive(false);
                }
            }
            else if (gameLevel == 1)
            {
                RenderSettings.skybox = skyboxList[0];
                river.renderer.material = waterDayLight;
                if (fallingLeaves != null) foreach (Transform child in fallingLeaves.transform)
                    {
                        child.gameObject.SetActive(false);
                    }
                if (lampsLight != null)
                {
                    foreach (Transform child in lampsLight.transform)
                    {
                        foreach (Transform obj in child) obj.gameObject.SetActive(false);
                        child.gameObject.SetActive(false);
                    }
                }
            }
            else if (gameLevel == 2)
            {
                // Quaternion is a struct, so the rotation is edited on a local copy and then
                // assigned back to the transform.
                var lightRotation = directionalLight.transform.localRotation;
                lightRotation.eulerAngles = new Vector3(32, 25, 200);
                directionalLight.transform.localRotation = lightRotation;
                rockMaterial.color = new Color(0.3f, 0.3f, 0.3f);
                groundMaterial.color = new Color(0.5f, 0.5f, 0.4f);
                RenderSettings.fogColor = new Color(0.41f, 0.08f, 0);
                RenderSettings.ambientLight = new Color(1, 0.75f, 0.37f);
                RenderSettings.skybox = skyboxList[1];
                rockMaterial.color = new Color(0.3f, 0.3f, 0.3f);
                river.renderer.material = waterNoonLight;
                foreach (Transform child in lampsLight.transform)
                {
                    foreach (Transform obj in child) obj.gameObject.SetActive(false);
                    child.gameObject.SetActive(false);
                }
            }
            else if (gameLevel == 3)
            {
                // Night level: this sets blue-tinted materials, fog and ambient light, dims the
                // first sun to half, and leaves the lamps on because this branch does not touch
                // lampsLight.
                rockMaterial.color = new Color(0.15f, 0.17f, 0.47f);
                groundMaterial.color = new Color(0.15f, 0.17f, 0.47f);
                RenderSettings.fogColor = new Color(0, 0, 0.16f);
                RenderSettings.ambientLight = new Color(0.17f, 0.28f, 0.87f);
                RenderSettings.skybox = skyboxList[2];
                river.renderer.material = waterNightLight;
                sun[0].color = new Color(0.5f, 0.5f, 0.5f);
                foreach (Transform child in fallingLeaves.transform)
                {
                    child.gameObject.SetActive(false);
                }
            }
            // Calling updateCoinCount with 0 changes no total. It only refreshes the coin text and
            // the items' gold checks.
            goldCount = PlayerPrefs.GetInt("goldCollected");
            updateCoinCount(0);
        }
        else if (gameType == "tagNeverEnd")
        {
            // Never-end and time-based runs always start from zero earned gold. Purchased gold
            // still adds to the total shown.
            goldCount = 0;
            updateCoinCount(0);
        }
        else if (gameType == "tagTimeBased")
        {
            goldCount = 0;
            updateCoinCount(0);
            resetTime();
        }
        // gameStarted is still false here, so the pause shows no alert dialog. It only freezes
        // time and swaps the play and pause buttons.
        pauseGame();
    }

    public virtual void resetTime()
    {
        startTime = Time.time;
    }

    /// <summary>
    /// Saves earned gold for wave levels, the only mode that starts from it. Victory advances
    /// lastScene by one; a wave-level loss keeps the kill count but restores the gem backup.
    /// </summary>
    public virtual void updateGameData()
    {
        if (gameType == "tagWaveBased") PlayerPrefs.SetInt("goldCollected", goldCount);
        if (victory)
        {
            PlayerPrefs.SetInt("lastScene", PlayerPrefs.GetInt("lastScene") + 1);
            PlayerPrefs.SetInt("enemyKilled", enemyDeadCount);
        }
        else if (gameType == "tagWaveBased")
        {
            PlayerPrefs.SetInt("enemyKilled", enemyDeadCount);
            retoreBackup();
        }
        else if (gameType == "tagNeverEnd")
        {
            return;
        }
        else if (gameType == "tagTimeBased")
        {
        }
    }

    /// <summary>
    /// Hides the controls and shows the loading overlay before loading. A win always goes to
    /// VictoryScreen whatever the mode. A loss loads the scene for the current mode, and an unknown
    /// gameType loads no scene.
    /// </summary>
    public virtual void closeLevel()
    {
        screenControllerCamera.gameObject.SetActive(false);
        if (victory)
        {
            loadingCamera.enabled = true;
            loadingTexture.enabled = true;
            Application.LoadLevel("VictoryScreen");
        }
        else
        {
            loadingCamera.enabled = true;
            loadingTexture.enabled = true;
            if (gameType == "tagWaveBased")
                Application.LoadLevel("LostScreen");
            else if (gameType == "tagNeverEnd")
                Application.LoadLevel("NeverEndEndController");
            else if (gameType == "tagTimeBased")
                Application.LoadLevel("TimeBasedEndController");
        }
    }

    /// <summary>
    /// victory is set before updateGameData so that method takes its advancing branch.
    /// GameObject.Find returns only active objects, so WinMessage, LostMessage and EndScreen must
    /// be active when this runs.
    /// </summary>
    public virtual System.Collections.IEnumerator onWinGame()
    {
        victory = true;
        updateGameData();
        GameObject.Find("WinMessage").SetActive(true);
        GameObject.Find("LostMessage").SetActive(false);
        gameState = GameState.winGame;
        GameObject screenEnd = GameObject.Find("EndScreen");
        // Slides the end screen to local (0, 0, 100) over 0.2 s. The 0.3 s wait below covers the
        // slide, and that wait uses scaled time.
        iTween.MoveTo(screenEnd, new Boo.Lang.Hash {{"x", 0}, {"y", 0}, {"z", 100}, {"islocal", true}, {"time", 0.2f}});
        yield return new WaitForSeconds(0.3f);
        UnityObject.Destroy(UnityObject.Instantiate(lostGameSound, transform.position, transform.rotation), 5);
        screenControllerCamera.enabled = true;
        minimapCamera.enabled = true;
        // gameState is already winGame, so pauseGame freezes time and swaps the buttons, but shows
        // no dialog and keeps the state.
        pauseGame();
    }

    /// <summary>
    /// Reached from the alert dialog's OK button. In wave mode this treats quitting like a loss:
    /// gold and kills are saved and the gem counts are rolled back before LostScreen loads. Other
    /// modes save nothing here.
    /// </summary>
    public virtual void exitGame()
    {
        screenControllerCamera.gameObject.SetActive(false);
        loadingCamera.enabled = true;
        loadingTexture.enabled = true;
        if (gameType == "tagWaveBased")
        {
            PlayerPrefs.SetInt("goldCollected", goldCount);
            PlayerPrefs.SetInt("enemyKilled", enemyDeadCount);
            retoreBackup();
            Application.LoadLevel("LostScreen");
        }
        else if (gameType == "tagNeverEnd")
            Application.LoadLevel("NeverEndEndController");
        else if (gameType == "tagTimeBased")
            Application.LoadLevel("TimeBasedEndController");
    }

    /// <summary>
    /// The unlock chain reads saved flags once per call. The bomb comes from wave 5 on any level.
    /// The archer needs the bomb, wave 3 or later and level 2 or higher. The sorceress also needs
    /// the archer and level 3. These conditions exclude each other, so each wave change offers at
    /// most one item. Example: level 2, wave 3, bomb unlocked and archer locked offers the archer
    /// only.
    /// </summary>
    public virtual void onChangeWave(int waveNumberCount)
    {
        var bomb = PlayerPrefs.GetInt(ItemsController.TAG_NEW_ITEM_BOMB);
        var archer = PlayerPrefs.GetInt(ItemsController.TAG_NEW_ITEM_ARCHER);
        var sorceress = PlayerPrefs.GetInt(ItemsController.TAG_NEW_ITEM_SORCERESS);
        if (bomb == 0 && waveNumberCount >= 5)
            itemsController.createNewItem(ItemsController.TAG_NEW_ITEM_BOMB);
        if (bomb != 0 && archer == 0 && waveNumberCount >= 3 && gameLevel > 1)
            itemsController.createNewItem(ItemsController.TAG_NEW_ITEM_ARCHER);
        if (bomb != 0 && archer != 0 && sorceress == 0 && waveNumberCount >= 3 && gameLevel > 2)
            itemsController.createNewItem(ItemsController.TAG_NEW_ITEM_SORCERESS);
    }

    /// <summary>
    /// An emerald advances the tutorial, and a ruby or an amber wins the level. Any other tag does
    /// nothing.
    /// </summary>
    public virtual void onDestroyGem(string tag)
    {
        if (tag == TAG_EMERALD) TutorialController.sharedInstance().onCheckpoint();
        else if (tag == TAG_RUBY || tag == TAG_AMBER) StartCoroutine_Auto(onWinGame());
    }

    /// <summary>
    /// The gem's GemController must sit two levels above the gem, and its parent needs a child
    /// called PivotCamera. For 8 scaled seconds, showGem stops FixedUpdate, hides the HUD and
    /// minimap cameras, and the main camera follows the gem. After that, control and the playing
    /// state return.
    /// </summary>
    public virtual System.Collections.IEnumerator onGetGem(GameObject gem)
    {
        var gemController = (GemController) gem.transform.parent.parent.GetComponent(typeof(GemController));
        StartCoroutine_Auto(gemController.startDestroyTimer());
        gameState = GameState.showGem;
        screenControllerCamera.enabled = false;
        minimapCamera.enabled = false;
        var cameraController = (CameraController) mainCamera.GetComponent(typeof(CameraController));
        cameraController.enabled = false;
        var followScript = (SmoothFollow3D) mainCamera.GetComponent(typeof(SmoothFollow3D));
        followScript.target = gem.transform.parent.Find("PivotCamera").transform;
        followScript.enabled = true;
        yield return new WaitForSeconds(8);
        screenControllerCamera.enabled = true;
        minimapCamera.enabled = true;
        followScript.enabled = false;
        cameraController.enabled = true;
        gameState = GameState.playing;
    }

    /// <summary>
    /// Resets the count that onEnemyDie compares with its gem-drop thresholds.
    /// </summary>
    public virtual void onReleaseBigBoss()
    {
        bigBossKillCount = 0;
    }

    public virtual void onHeroDie(HeroBase heroBase)
    {
    }

    /// <summary>
    /// In wave mode the tutorial (level 0) gives no gold. Its first kill fires a checkpoint and its
    /// fifth drops gemPrefab[0] 1.3 units above the enemy. On other levels a big boss pays 200 and
    /// may drop a gem depending on level, boss count and boss type. Example: on level 3, a seventh
    /// boss kill that is the ugly guy drops gemPrefab[5]. Normal enemies pay 10.
    /// </summary>
    public virtual void onEnemyDie(EnemyBase enemyBase)
    {
        Vector3 gemPos;
        gemPos = new Vector3();
        if (gameType == "tagWaveBased")
        {
            enemyDeadCount++;
            textKillCount.text = string.Empty + enemyDeadCount;
            textKillCountBackground.text = textKillCount.text;
            if (gameLevel == 0)
            {
                if (enemyDeadCount == 1)
                    TutorialController.sharedInstance().onCheckpoint();
                else if (enemyDeadCount == 5)
                {
                    gemPos = enemyBase.transform.position;
                    gemPos.y = gemPos.y + 1.3f;
                    Instantiate(gemPrefab[0], gemPos, Quaternion.identity);
                }
            }
            else if (enemyBase.isBigBoss)
            {
                bigBossKillCount++;
                updateCoinCount(200);
                gemPos = enemyBase.transform.position;
                gemPos.y = gemPos.y + 1.3f;
                if (gameLevel == 1 && bigBossKillCount == 2)
                    Instantiate(gemPrefab[0], gemPos, Quaternion.identity);
                else if (gameLevel == 2 && bigBossKillCount == 2 && enemyBase.type == EnemyBase.EnemyType.bigBossBigMustache)
                    Instantiate(gemPrefab[1], gemPos, Quaternion.identity);
                else if (gameLevel == 2 && bigBossKillCount == 6 && enemyBase.type == EnemyBase.EnemyType.bigBossBadGirl)
                    Instantiate(gemPrefab[2], gemPos, Quaternion.identity);
                else if (gameLevel == 3 && bigBossKillCount == 2 && enemyBase.type == EnemyBase.EnemyType.bigBossBigMustache)
                    Instantiate(gemPrefab[3], gemPos, Quaternion.identity);
                else if (gameLevel == 3 && bigBossKillCount == 6 && enemyBase.type == EnemyBase.EnemyType.bigBossBadGirl)
                    Instantiate(gemPrefab[4], gemPos, Quaternion.identity);
                else if (gameLevel == 3 && bigBossKillCount == 7 && enemyBase.type == EnemyBase.EnemyType.bigBossUglyGuy)
                    Instantiate(gemPrefab[5], gemPos, Quaternion.identity);
            }
            else
                updateCoinCount(10);
        }
        else if (gameType == "tagNeverEnd")
        {
            // Never-end mode counts kills and pays like wave mode, and adds 100 score per boss,
            // but never drops gems.
            enemyDeadCount++;
            textKillCount.text = string.Empty + enemyDeadCount;
            textKillCountBackground.text = textKillCount.text;
            if (enemyBase.isBigBoss)
            {
                bigBossKillCount++;
                scoreCount += 100;
                updateCoinCount(200);
            }
            else
                updateCoinCount(10);
        }
        else if (gameType == "tagTimeBased")
            if (enemyBase.isBigBoss)
                updateCoinCount(200);
            else
                updateCoinCount(10);
    }

    public virtual void updateTotalTime(int totalTime)
    {
        // Pads to at least three digits: 7 shows as "007", and 1234 shows all four digits.
        textScoreCount.text = string.Format("{0:000}", totalTime);
        textScoreCountBackground.text = textScoreCount.text;
    }

    public static GameManager sharedInstance()
    {
        return instance;
    }

    /// <summary>
    /// Runs before any Start, so setting instance here lets other objects' Start reach it. The
    /// object named MusicController is destroyed so it stops playing in this scene.
    /// </summary>
    public override void Awake()
    {
        UnityObject.Destroy(GameObject.Find("MusicController"));
        instance = this;
        if (itemsController != null)
            itemsController.start();
    }

    /// <summary>
    /// Time-based mode loses time instead of a chance. Never-end ignores isBigBoss and ends on the
    /// third lost chance. Wave mode also ends at once when a big boss gets through. Example: the
    /// first loss moves indexChances 0→1 and shows chancesMaterial[0], and the third shows [2] and
    /// starts onLostGame.
    /// </summary>
    public virtual void onLostChance(bool isBigBoss)
    {
        if (gameType == "tagTimeBased")
            WaveController.sharedInstance().reduceTime();
        else if (gameType == "tagNeverEnd")
        {
            indexChances++;
            if (indexChances >= MAX_CHANCES)
            {
                // The clamp keeps later calls after the loss from indexing past
                // chancesMaterial[MAX_CHANCES - 1].
                indexChances = MAX_CHANCES;
                StartCoroutine_Auto(onLostGame());
            }
            chancesCount.renderer.material = chancesMaterial[indexChances - 1];
        }
        else
        {
            indexChances++;
            if (indexChances >= MAX_CHANCES || isBigBoss)
            {
                indexChances = MAX_CHANCES;
                StartCoroutine_Auto(onLostGame());
            }
            chancesCount.renderer.material = chancesMaterial[indexChances - 1];
        }
    }

    /// <summary>
    /// Spendable gold is earned plus purchased, the same total the coin text shows.
    /// </summary>
    public virtual int getGoldCount()
    {
        return goldCount + goldPurchased;
    }

    /// <summary>
    /// Costs come from purchased gold first. Example: with purchased 50, earned 30 and a cost of
    /// 60, purchased cannot cover it alone, but 80 can, so the cost becomes -10, earned drops to 20
    /// and purchased goes to 0. If even the sum falls short, or purchased is 0, earned alone is
    /// reduced and can go below zero. Zero changes nothing. Only the purchased balance is saved
    /// here.
    /// </summary>
    public virtual void updateCoinCount(int variation)
    {
        if (variation < 0)
            if (goldPurchased >= Mathf.Abs(variation))
            {
                goldPurchased += variation;
                PlayerPrefs.SetInt(InAppBillingManager.GOLD_PORCHASED_KEY, goldPurchased);
            }
            else if (goldPurchased > 0 && goldPurchased + goldCount >= Mathf.Abs(variation))
            {
                variation += goldPurchased;
                goldCount += variation;
                goldPurchased = 0;
                PlayerPrefs.SetInt(InAppBillingManager.GOLD_PORCHASED_KEY, goldPurchased);
            }
            else
                goldCount += variation;
        else if (variation > 0)
            goldCount += variation;
        // Shows the spendable total padded to six digits, for example 20 as "000020".
        textCoinCount.text = string.Format("{0:000000}", goldCount + goldPurchased);
        textCoinCountBackground.text = instance.textCoinCount.text;
        itemsController.checkGoldForItems();
    }

    /// <summary>
    /// Drops a money bag at the given transform's position through MoneyBagController's static
    /// instance.
    /// </summary>
    public virtual void createCoin(Transform spawnCoin)
    {
        StartCoroutine_Auto(MoneyBagController.instance.createMoneyBag(spawnCoin.position));
    }

    /// <summary>
    /// victory is cleared before updateGameData so wave mode rolls the gems back. LostMessage and
    /// EndScreen must be active for GameObject.Find. The state becomes lostGame only after the 0.3
    /// s slide, so the earlier state holds until then.
    /// </summary>
    public virtual System.Collections.IEnumerator onLostGame()
    {
        victory = false;
        updateGameData();
        GameObject.Find("LostMessage").SetActive(true);
        if (gameType == "tagTimeBased")
        {
        }
        else if (gameType == "tagNeverEnd")
        {
            // Stores the reached wave and kill total for the never-end result scene.
            PlayerPrefs.SetInt("neverEndTotalWave", WaveController.sharedInstance().waveNumberCount);
            PlayerPrefs.SetInt("neverEndDeadCount", enemyDeadCount);
        }
        else
            winMessage.SetActive(false);
        GameObject screenEnd = GameObject.Find("EndScreen");
        iTween.MoveTo(screenEnd, new Boo.Lang.Hash {{"x", 0}, {"y", 0}, {"z", 100}, {"islocal", true}, {"time", 0.2f}});
        yield return new WaitForSeconds(0.3f);
        UnityObject.Destroy(UnityObject.Instantiate(lostGameSound, transform.position, transform.rotation), 5);
        gameState = GameState.lostGame;
        // In lostGame state, pauseGame freezes time and swaps the buttons without showing the
        // dialog.
        pauseGame();
    }

    /// <summary>
    /// victory is false unless a win has run, so this normally loads the mode's loss scene.
    /// </summary>
    public virtual void onReloadButtonClicked()
    {
        closeLevel();
    }

    /// <summary>
    /// On the tutorial level in wave mode, play uses the tutorial resume, which can end the level
    /// after the fifth kill.
    /// </summary>
    public virtual void resume()
    {
        if (gameLevel == 0 && gameType == "tagWaveBased")
            StartCoroutine_Auto(resumeGameTutorial());
        else
            resumeGame();
    }

    /// <summary>
    /// Called from Update every frame, which runs even at timeScale 0, so the play button works
    /// while paused. On Android and WP8, a Began touch raycasts from the HUD camera and checks the
    /// buttons in order; any other hit goes to the item and shop handlers. Every hit also goes to
    /// the joypad.
    /// </summary>
    public virtual void onTouchScreen()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
        {
            var i = 0;
            var touches = Input.touches;
            var length = touches.Length;
            while (i < length)
            {
                if (touches[i].phase == TouchPhase.Began)
                {
                    ray = screenControllerCamera.ScreenPointToRay(touches[i].position);
                    if (Physics.Raycast(ray.origin, ray.direction, out raycastHit))
                    {
                        if (raycastHit.transform.Equals(btnPlay.transform) || raycastHit.transform.Equals(btnStart.transform))
                        {
                            UnityObject.Destroy(UnityObject.Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
                            resume();
                        }
                        else if (btnOpenShopping != null && raycastHit.transform.Equals(btnOpenShopping.transform))
                        {
                            UnityObject.Destroy(UnityObject.Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
                            resumeGame();
                            StartCoroutine_Auto(ShoppingController.sharedInstance().show());
                        }
                        else if (raycastHit.transform.Equals(btnPause.transform))
                        {
                            UnityObject.Destroy(UnityObject.Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
                            pauseGame();
                        }
                        else if (raycastHit.transform.Equals(btnReload.transform))
                        {
                            UnityObject.Destroy(UnityObject.Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
                            onReloadButtonClicked();
                        }
                        else
                        {
                            itemsController.checkItemClick(raycastHit);
                            ShoppingController.sharedInstance().checkItemClick(raycastHit);
                        }
                        player.onTouchJoypad(raycastHit, touches[i].position);
                    }
                }
                else if (touches[i].phase == TouchPhase.Moved) player.onMoveJoypad(raycastHit, touches[i].position);
                else if (touches[i].phase == TouchPhase.Ended || touches[i].phase == TouchPhase.Canceled) player.onReleaseJoypad(raycastHit, touches[i].position);
                // Only the first touch is handled each frame.
                break;
            }
        }
        else if (Input.GetMouseButton(0))
            if (Input.GetMouseButtonDown(0))
            {
                ray = screenControllerCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray.origin, ray.direction, out raycastHit))
                {
                    if (raycastHit.transform.Equals(btnPlay.transform) || raycastHit.transform.Equals(btnStart.transform))
                    {
                        UnityObject.Destroy(UnityObject.Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
                        // Same choice as resume(), written out inline.
                        if (gameLevel == 0 && gameType == "tagWaveBased")
                            StartCoroutine_Auto(resumeGameTutorial());
                        else
                            resumeGame();
                    }
                    else if (btnOpenShopping != null && raycastHit.transform.Equals(btnOpenShopping.transform))
                    {
                        UnityObject.Destroy(UnityObject.Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
                        resumeGame();
                        StartCoroutine_Auto(ShoppingController.sharedInstance().show());
                    }
                    else if (raycastHit.transform.Equals(btnPause.transform))
                    {
                        UnityObject.Destroy(UnityObject.Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
                        pauseGame();
                    }
                    else if (raycastHit.transform.Equals(btnReload.transform))
                    {
                        UnityObject.Destroy(UnityObject.Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
                        onReloadButtonClicked();
                    }
                    else
                    {
                        itemsController.checkItemClick(raycastHit);
                        ShoppingController.sharedInstance().checkItemClick(raycastHit);
                    }
                    player.onTouchJoypad(raycastHit, Input.mousePosition);
                }
            }
            else player.onMoveJoypad(raycastHit, Input.mousePosition);
        else player.onReleaseJoypad(raycastHit, Input.mousePosition);
    }

    public static ItemsController getItemsController()
    {
        return instance.itemsController;
    }

    /// <summary>
    /// Runs the wave, player, enemy and hero steps in that order. Unity skips FixedUpdate at
    /// timeScale 0, so won or lost games also stop here after pauseGame.
    /// </summary>
    public override void FixedUpdate()
    {
        if (gameState == GameState.paused || gameState == GameState.showGem) return;
        WaveController.sharedInstance().onFixedUpdate();
        player.onFixedUpdate();
        enemyManager.onFixedUpdate();
        heroManager.onFixedUpdate();
    }

    public override void Update()
    {
        onTouchScreen();
        if (gameType == "tagTimeBased")
        {
        }
    }

    public virtual bool isGameLost()
    {
        return gameState == GameState.lostGame;
    }

    public override bool isPaused()
    {
        return gameState == GameState.paused || gameState == GameState.showGem;
    }

    /// <summary>
    /// This is the tutorial version of resumeGame. It also zooms the tutorial page out and parks
    /// the start button at x 9999 instead of deactivating it, so pauseGameTutorial can bring it
    /// back. It does nothing once the game is won or lost.
    /// </summary>
    public virtual System.Collections.IEnumerator resumeGameTutorial()
    {
        if (isGameLost() || gameState == GameState.winGame) yield break;
        FightMusicController.sharedInstance().resumeMusic();
        TutorialController.sharedInstance().zoomOutPage();
        Time.timeScale = 1;
        if (gameStarted)
        {
            // Buttons and the dialog are hidden by moving them to 9999 on one axis rather than by
            // deactivating them.
            alertDialog.transform.localPosition = new Vector3(alertDialog.transform.localPosition.x, 9999, alertDialog.transform.localPosition.z);
            StartCoroutine_Auto(ShoppingController.sharedInstance().hide());
        }
        else
            gameStarted = true;
        gameState = GameState.playing;
        // An x above 9000 means pauseGame parked the pause button. It takes the play button's
        // spot, and the play button is parked in turn.
        if (btnPause.transform.position.x > 9000)
        {
            btnPause.transform.position = btnPlay.transform.position;
            btnPlay.transform.position = new Vector3(9999, btnPlay.transform.position.y, btnPlay.transform.position.z);
        }
        btnStart.transform.position = new Vector3(9999, btnStart.transform.position.y, btnStart.transform.position.z);
        // After the fifth tutorial kill, resuming waits one second and then wins the level.
        if (enemyDeadCount == 5)
        {
            yield return new WaitForSeconds(1);
            StartCoroutine_Auto(onWinGame());
        }
    }

    public virtual void resumeGame()
    {
        if (isGameLost() || gameState == GameState.winGame) return;
        FightMusicController.sharedInstance().resumeMusic();
        Time.timeScale = 1;
        if (gameStarted)
        {
            alertDialog.transform.localPosition = new Vector3(alertDialog.transform.localPosition.x, 9999, alertDialog.transform.localPosition.z);
            StartCoroutine_Auto(ShoppingController.sharedInstance().hide());
        }
        else
        {
            gameStarted = true;
            // On the first start, the start button and its children are turned off for good.
            foreach (Transform child in btnStart.transform)
            {
                child.gameObject.SetActive(false);
            }
            btnStart.gameObject.SetActive(false);
        }
        gameState = GameState.playing;
        if (btnPause.transform.position.x > 9000)
        {
            btnPause.transform.position = btnPlay.transform.position;
            btnPlay.transform.position = new Vector3(9999, btnPlay.transform.position.y, btnPlay.transform.position.z);
        }
    }

    /// <summary>
    /// Works as a toggle: calling it while paused resumes instead. The alert dialog (local y 0)
    /// appears only once play has started and the game has not ended.
    /// </summary>
    public virtual void pauseGame()
    {
        if (gameState == GameState.paused) resume();
        else
        {
            FightMusicController.sharedInstance().pauseMusic();
            if (gameState != GameState.lostGame && gameState != GameState.winGame && gameStarted) alertDialog.transform.localPosition = new Vector3(alertDialog.transform.localPosition.x, 0, alertDialog.transform.localPosition.z);
            Time.timeScale = 0;
            // A lost or won game keeps its state, so isGameLost holds and play cannot resume it.
            if (!isGameLost() && gameState != GameState.winGame) gameState = GameState.paused;
            // The play button takes the pause button's spot, and the pause button is parked at x
            // 9999; resume reverses this.
            btnPlay.transform.position = btnPause.transform.position;
            btnPause.transform.position = new Vector3(9999, btnPause.transform.position.y, btnPause.transform.position.z);
        }
    }

    /// <summary>
    /// A pause for tutorial steps: it freezes time and returns the start button to local x 255, but
    /// skips the music and dialog changes and sets paused whatever the current state.
    /// </summary>
    public virtual void pauseGameTutorial()
    {
        Time.timeScale = 0;
        gameState = GameState.paused;
        btnStart.transform.localPosition = new Vector3(255, btnStart.transform.localPosition.y, btnStart.transform.localPosition.z);
    }
}
