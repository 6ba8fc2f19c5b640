/*
 * Holds the scene settings for enemy waves and routes the per-frame wave logic to one mode
 * controller. Start publishes this object as the static shared instance and reads GameType from
 * PlayerPrefs. From that and GameManager's gameLevel, it creates one of the tutorial,
 * wave-of-terror, never-end or time-based controllers on a new GameObject and initialises it with
 * waveDescriptor. restart, checkWaveEnd and onFixedUpdate repeat the same selection to forward
 * calls, so GameType and gameLevel must stay as they were at Start. The controllers call back into
 * releaseNextWave to spawn enemies.
 */
using UnityEngine;

// statistics about the game, the arguments that can be used to design the levels
[System.Serializable]
public class WaveController : MonoBehaviour {
    public GameObject[] tutorialPages;
    public GameObject waveDescriptor;
    public GameObject[] bigBossSpawnPointList;
    public float[] speedList;
    /// <summary>
    /// Passed on as the spacing between spawned enemies of a wave; the time-based controller
    /// replaces it with 0.001 for black ninjas.
    /// </summary>
    public int enemyCreationInterval = 5;
    public int totalWaveNumber = 5;     // total wave is like the number of levels in turn based levels
    public Material[] ninjaMaterial;
    public Material[] mustacheMaterial;
    public int repeateWave = 1;
    public GameObject[] spawnPoint;
    public bool timeBased;
    public bool bigBossFree;
    /// <summary>
    /// In time-based play the countdown is timeBetweenWaves plus the carried-over seconds minus the
    /// elapsed seconds. When a wave ends, timeBetweenWaves plus the carry is capped at 75, so with
    /// the default 10 the carry is at most 65.
    /// </summary>
    public float timeBetweenWaves = 10;        // used to object to control the time between enemy's waves
    /// <summary>
    /// Counter used by the tutorial and by the wave-based spawn-point check; the time-based
    /// controller keeps its own.
    /// </summary>
    public int waveNumberCount;
    public TextMesh textClockCount, textClockCountBackground;
    
    [System.NonSerialized]
    private static WaveController instance;
    
    private UnityScript.Lang.Array enemyArray = new UnityScript.Lang.Array();
    private string gameType;
    private TutorialController tutorialController;
    private WaveOfTerrorController waveOfTerrorController;
    private NeverEndController neverEndController;
    private TimeBasedController timeBasedController;
    
    /*****************
     * return the array of enemies
     *****************/
    public virtual UnityScript.Lang.Array getEnemyArray(){
        // The field itself is returned, so callers see and change the same list.
        return enemyArray;
    }
    
    /**********
     * return the shared instace of this script
     * *******/
    public static WaveController sharedInstance(){
        return instance;
    }
    
    public virtual void Start() {
        instance = this;
        gameType = PlayerPrefs.GetString("GameType");
        // check whether it is turn based, never end or time based
        // the enemies are turned on according to the gameLevel
        if(gameType == "tagWaveBased"){
            if(GameManager.sharedInstance().gameLevel==0){
                tutorialController=((TutorialController)new GameObject("tmp").
                                              AddComponent(typeof(TutorialController)));
                // waveDescriptor must carry the descriptor component that the chosen controller's
                // init looks up, e.g. TutorialDescriptor here or TimeBasedDescriptor for
                // tagTimeBased.
                tutorialController.init(waveDescriptor);
            }else{
                waveOfTerrorController=((WaveOfTerrorController)new GameObject("tmp").
                                                        AddComponent(typeof(WaveOfTerrorController)));
                waveOfTerrorController.init(waveDescriptor);
            }
        } else if(gameType == "tagNeverEnd"){
            neverEndController=((NeverEndController)new GameObject("tmp").
                                                            AddComponent(typeof(NeverEndController)));
            neverEndController.init(waveDescriptor);
        } else if(gameType == "tagTimeBased"){
            timeBasedController=((TimeBasedController)new GameObject("tmp").
                                                        AddComponent(typeof(TimeBasedController)));
            timeBasedController.init(waveDescriptor);
        }
	}
	
	/**********
     * find the enemies in the wave and release them
     **********/
	public virtual void releaseNextWave(EnemyProperty enemyProperty, 
                                             int numberEnemies,
                                             float enemyCreationInterval) {
        EnemyManager enemyManager = GameManager.sharedInstance().enemyManager;
        // The coroutine runs on this object, so the spawning is tied to WaveController rather than
        // to the calling controller.
        StartCoroutine(enemyManager.releaseEnemies(spawnPoint, enemyProperty, numberEnemies,
                                                   enemyCreationInterval));    
        // TutorialController increments waveNumberCount only after this call returns, so this
        // holds during its second release; from then on spawnPoint[1] takes spawnPoint[2]'s
        // position and rotation.
        if(gameType == "tagWaveBased"&&this.waveNumberCount==1){
            spawnPoint[1].transform.position = spawnPoint[2].transform.position;
            spawnPoint[1].transform.rotation = spawnPoint[2].transform.rotation;
        }
    }
	
	public virtual void restart() {
        waveNumberCount = 0;
        bigBossFree = false;
        if (gameType == "tagWaveBased") {
            if(GameManager.sharedInstance().gameLevel==0){
                tutorialController.restart();
            }else{
                waveOfTerrorController.restart();
            }
        } else if(gameType == "tagNeverEnd"){
            neverEndController.restart();
        } else if(gameType == "tagTimeBased"){
            timeBasedController.restart();
        }
    }
	
	public virtual void reduceTime() {
        // Start creates timeBasedController only in tagTimeBased mode, so this call needs that
        // mode.
        timeBasedController.reduceTime();
	}
	
	public virtual void checkWaveEnd(bool isBigBoss, bool lostEnemy) {
        if(gameType == "tagTimeBased"){
            timeBasedController.checkWaveEnd(lostEnemy);
        }else if(gameType == "tagNeverEnd"){
            neverEndController.checkWaveEnd(lostEnemy);
        }else if(gameType == "tagWaveBased"){
            // On the tutorial level wave ends are not forwarded, and isBigBoss reaches only the
            // wave-of-terror controller.
            if(GameManager.sharedInstance().gameLevel==0){
                return;
            }
            waveOfTerrorController.checkWaveEnd(isBigBoss, lostEnemy);
        }
    }
	
	// It controls every level methods, it adjust the different levels
	public virtual void onFixedUpdate () {
        if (gameType == "tagWaveBased") {
            if(GameManager.sharedInstance().gameLevel==0){
                tutorialController.onFixedUpdate();
            }else{
                waveOfTerrorController.onFixedUpdate();
            }
        } else if(gameType == "tagNeverEnd"){
            neverEndController.onFixedUpdate();
        } else if(gameType == "tagTimeBased"){
            timeBasedController.onFixedUpdate();
        }
    }
	
	public virtual void Main(){
	}
}
