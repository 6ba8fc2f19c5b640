/*
 * Runs the tutorial level, game level 0 in wave-based mode. init loads a TutorialDescriptor,
 * registers this object as the static shared instance and releases the first wave at once; after
 * that, checkpoints drive the lesson. Each onCheckpoint call advances tutorialIndex and changes
 * the scene at certain steps. At most steps it also scales the matching entry of
 * WaveController.tutorialPages up and pauses the game, and zoomOutPage shrinks the page again.
 * Wave numbering uses WaveController.waveNumberCount, so releases here and the spawn-point check
 * in WaveController read one shared counter.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialController : MonoBehaviour {
    [System.NonSerialized]
    public static bool isCameraReversed;
    public int enemyDeadCount;
    
    private int[] numberEnemies;
    private EnemyProperty[] enemyProperty;
    private int waveSizeCount;
    private WaveState waveState;
    private int totalWaveNumber;
    /// <summary>
    /// createWave gates updateWave: it starts true so the first call releases a wave, that release
    /// clears it, and checkWaveEnd sets it again once no enemy is left.
    /// </summary>
    private bool createWave, firstNinjaCreated;
    /// <summary>
    /// Starts at 0 and only onCheckpoint raises it; it selects both the page in tutorialPages and
    /// the scene change for each step.
    /// </summary>
    private int tutorialIndex;
    
    [System.NonSerialized]
    private static TutorialController instance;
    
    public TutorialController(){
        waveState=WaveState.waitingNewWaveTime;
        createWave=true;
    }
    
    // restart the game levels, setup the initial conditions
    public virtual void restart(){
        WaveController.sharedInstance().waveNumberCount=0;
        waveSizeCount=0;
        createWave=true;
    }
    
    public virtual void checkWaveEnd(bool lostEnemy) {
        // the check of player lost is in GameManager shared instance
        if (lostEnemy){
            // A lost enemy is handed to GameManager instead of being counted; only kills are
            // tallied here.
            GameManager.sharedInstance().onLostChance(false);
        } else {
            enemyDeadCount ++;            
        }       
        // check if there is no enemies left in the wave
        if (!isThereAnyEnemyAlive()){
            createWave = true;
        } 
    }
    
    public static TutorialController sharedInstance() {
        // Null until init has run on some instance.
        return instance;
    }
    
    // load the descriptor of enemies
    // and release the first wave of the tutorial level
    public virtual void init(GameObject waveDescriptor) {
        instance = this;
        createWave = true;
        TutorialController.isCameraReversed = true;
        var enemies = ((TutorialDescriptor)waveDescriptor.GetComponent(typeof(TutorialDescriptor)));
        enemies.load();
        numberEnemies = enemies.numberEnemies;
        enemyProperty = enemies.enemyProperty;
        totalWaveNumber = enemies.numberEnemies.Length;
        updateWave();
    }
    
    // only zoomIn and zoomOut will be used
    public virtual IEnumerator zoomInPage() {
        if(WaveController.sharedInstance().tutorialPages[tutorialIndex]){
            if(tutorialIndex == 3){
                // The fourth page waits an extra 1.5 s before opening.
                yield return new WaitForSeconds(1.5f);
            }
            var tutorialPage = WaveController.sharedInstance().tutorialPages[tutorialIndex];
            iTween.ScaleTo(tutorialPage, new Hashtable { {"x", 1.5f}, {"z", 1.35f}, {"time", 0.25f} });
            // The 0.3 s wait outlasts the 0.25 s scale tween, so the game pauses only once the
            // page is fully open.
            yield return new WaitForSeconds(0.3f);
            GameManager.sharedInstance().pauseGameTutorial();
            if(tutorialIndex==6)
                TutorialController.isCameraReversed = false;
        }
    }
    
    public virtual void zoomOutPage() {
        if(WaveController.sharedInstance().tutorialPages[tutorialIndex]){
            var tutorialPage = WaveController.sharedInstance().tutorialPages[tutorialIndex];
            iTween.ScaleTo(tutorialPage, new Hashtable { {"x", 0}, {"z", 0}, {"time", 0.25f} });
        }
    }
    
    // restart controller after a level is finished
    public virtual void levelFinished() {
        waveSizeCount = 0;
        waveState = WaveState.waitingNewWaveTime;
    }
    
    public virtual bool isThereAnyEnemyAlive(){
        return GameManager.sharedInstance().enemyManager.getArrayOfEnemies().length > 0;
    }
    
    // set the first ninja unreachable by finger in the tutorial levels
    public virtual void setupFirstNinja(){
        // Takes the first entry of WaveController's enemy array and calls cancelFollowPath before
        // placing it at a fixed spot, so it does not keep moving along its path.
        var enemy = (GameObject)WaveController.sharedInstance().getEnemyArray()[0];
        var enemyScript = (EnemyBase)enemy.gameObject.GetComponent(typeof(EnemyBase));
        enemyScript.cancelFollowPath();
        enemy.gameObject.transform.position = 
                    new Vector3(-66.57256f, 0.6796494f, 125.1924f);
    }
    
    public virtual void freeNinjas(){
        for (var i=0; i<GameManager.sharedInstance().enemyManager.getArrayOfEnemies().length; i++){
            var enemy = (GameObject)GameManager.sharedInstance().enemyManager.getArrayOfEnemies()[i];
            var enemyScript = (EnemyBase)enemy.GetComponent(typeof(EnemyBase));
            if (i==0){
                // Vector3 is a struct, so each axis is changed on a copy and written back; the
                // first enemy ends at (4, 0.5, 7), and then every enemy is sent toward the enemy
                // target.
                var position = enemy.transform.position;
                position.x = 4;
                enemy.transform.position = position;
                position = enemy.transform.position;
                position.y = 0.5f;
                enemy.transform.position = position;
                position = enemy.transform.position;
                position.z = 7;
                enemy.transform.position = position;
            }
            enemyScript.gotoTarget(GameManager.sharedInstance().enemyManager.enemyTarget.transform, true);            
        }
    }
    
    public virtual void onCheckpoint() {
        tutorialIndex++;
        if(tutorialIndex==3){
            // set the heigh of check point 4
            // unfreezing and setting the next wave
            var position = GameObject.Find("CheckPoint03").transform.position;
            position.y = 5.5f;
            GameObject.Find("CheckPoint03").transform.position = position;
            position = GameObject.Find("CheckPoint04").transform.position;
            position.y = 5.5f;
            GameObject.Find("CheckPoint04").transform.position = position;
        }else if(tutorialIndex==5){
            freeNinjas();
            var position = GameObject.Find("CheckPoint05").transform.position;
            position.y = 5.5f;
            GameObject.Find("CheckPoint05").transform.position = position;
        }else if(tutorialIndex==6){
            GameManager.sharedInstance().minimapCamera.gameObject.SetActive(true);
        }
        // Steps 2, 4 and 5 show no page. Every other step opens page tutorialIndex; for example,
        // the first checkpoint raises the index to 1 and opens page 1.
        if (tutorialIndex!=2&&tutorialIndex!=4&&tutorialIndex!=5){
            StartCoroutine(zoomInPage());
        }
                        
    }
    
    // update new wave to the controller
    public virtual void updateWave() {
        if (createWave) {
            createWave = false;
            // The shared counter is read here and incremented only after releaseNextWave returns,
            // so the first release sees 0 and the second sees 1. With the one-entry
            // TutorialDescriptor the index is always 0.
            GameManager.sharedInstance().onChangeWave(WaveController.sharedInstance().waveNumberCount);          
            // get the number or enemies and their properties, from the next wave
            var index = WaveController.sharedInstance().waveNumberCount % totalWaveNumber;
            float creationInterval = WaveController.sharedInstance().enemyCreationInterval;
            WaveController.sharedInstance().releaseNextWave(enemyProperty[index],
                                                            numberEnemies[index], 
                                                            creationInterval);
            WaveController.sharedInstance().waveNumberCount++;
        }
        
    }
    
    public virtual void onFixedUpdate () {
    }
    
    public virtual void Main() {}
}
