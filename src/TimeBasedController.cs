using UnityEngine;
using System;

/// <summary>
/// Drives the time-based mode: a single countdown shared across waves, extended by clearing waves
/// and shortened by enemies reaching the end of the path.
/// </summary>
[Serializable]
public class TimeBasedController : MonoBehaviour {
    public int waveNumberCount;
    public int enemyDeadCount, enemyLostCount;
    public int totalTime;
    
    private int[] numberEnemies;
    private EnemyProperty[] enemyProperty;
    private int waveSizeCount;
    private float startGameTime;
    private float startTime, waveStartTime;
    private float nowTime;
    private WaveState waveState;
    private int totalWaveNumber; 
    private int remainingTime;
    private int roundedRestSeconds;
    private bool createWave;
    private bool gameFinished;
    
    public TimeBasedController(){
        // -100 marks a time that has not been sampled yet; clock() and restart() test for exactly
        // this value.
        startGameTime=-100;
        // Large initial value so the first updateTimeWave() sees a big elapsed time; createWave
        // already forces the first release anyway.
        nowTime=9999;
        waveState=WaveState.waitingNewWaveTime;
        // Extra seconds added on top of timeBetweenWaves for the countdown, so the first countdown
        // starts at timeBetweenWaves + 2 (12 with the default of 10).
        remainingTime=2;
        createWave=true;
    }
    
    /*********
     * restart the game levels, setup the initial conditions
     * 
     *********/
    public virtual void restart(){
        waveNumberCount=0;
        waveSizeCount=0;
        startTime=-100; waveStartTime=-100;
        createWave=true;
        gameFinished=false; startGameTime=-100; remainingTime=2;
        enemyDeadCount=0; enemyLostCount=0;
    }
    
    // clock function that adjust to control levels based on time
    // it counts the total time of game, whether the ninjas arrive the
    // big boss (the player loses the game when it happens), the player
    // kills all ninjas before the time ends, or the counting time ends
    // because it reaches the maximum time (player wins the game in this case)
    public virtual bool clock () {
        // call the startTime callRequest to get the current time
        if (!gameFinished){
            // startTime is reset to -100 after each cleared wave, so the per-wave countdown
            // restarts here, while startGameTime is set only once and keeps the total game time.
            if (startTime == -100){
                startTime = Time.time;
            }
            if (startGameTime == -100){
                startGameTime = Time.time;
            }
            // show the time in the game for the player
            // it uses two variables: totalTime and the remainingTime, these variables
            // used to update the counting time
            var actualTime = Time.time;
            var elapsedTime = actualTime-startTime;        
            // Countdown = timeBetweenWaves + remainingTime - ceil(elapsed). Example: 10 + 2 -
            // ceil(3.2) = 8 seconds shown.
            roundedRestSeconds = (int)
                  (WaveController.sharedInstance().timeBetweenWaves + 
                   remainingTime - Mathf.CeilToInt(elapsedTime));
            totalTime = Mathf.CeilToInt(actualTime-startGameTime);  
            
            GameManager.sharedInstance().updateTotalTime(totalTime);
            // The countdown may reach 0 and still show "00" for that second; it only ends the game
            // once it goes below zero.
            if (roundedRestSeconds < 0){
                gameFinished = true;
                roundedRestSeconds = 0;
                // Results are saved before onLostGame starts, so the end screen can read them from
                // PlayerPrefs.
                PlayerPrefs.SetInt("timeBasedTotalTime", totalTime);
                PlayerPrefs.SetInt("timeBasedLostCount", enemyLostCount);
                PlayerPrefs.SetInt("timeBasedDeadCount", enemyDeadCount);
                StartCoroutine(GameManager.sharedInstance().onLostGame());
                WaveController.sharedInstance().textClockCount.text = "00";
                return false;
            } else {
                // More than 15 seconds left shows yellow; 15 or less shows red.
                if(roundedRestSeconds>15){
                    WaveController.sharedInstance().textClockCount.renderer.material.color = Color.yellow;
                }else{
                    WaveController.sharedInstance().textClockCount.renderer.material.color = Color.red;
                }
                WaveController.sharedInstance().textClockCount.text = 
                                                    System.String.Format("{0:00}", roundedRestSeconds);
                WaveController.sharedInstance().textClockCountBackground.text = 
                    WaveController.sharedInstance().textClockCount.text;           
                return true;
            }            
        }
        // Once gameFinished is set, clock() always returns false, so onFixedUpdate stops releasing
        // waves.
        return false;
    }
    
    /**********
     * Check wheter the last ninja was killed and update it 
     * in kill count, it decrease the number of ninjas in the
     * wave and check if it is zero. In this case, the next wave
     * is easily loaded
     * It is very relevant: if there is no more ninjas in the wave
     * the remainingTime is updated and, in case of lost enemy,
     * the remainingTime is adjusted
     **********/    
    public virtual void checkWaveEnd(bool lostEnemy) {
        // Every removed enemy must come through here exactly once, or the dead and lost counts and
        // the wave-end test drift.
        if (lostEnemy){
            // the check of player lost is in GameManager
            // it updates the status/scores that state if the game is 
            // winned or lost
            enemyLostCount ++;
            // reduce 5s from the counting time when the enemy arrives at bigBoss
            reduceTime();            
        } else {
            enemyDeadCount ++;            
        }       
        // check if there is no enemies left in the wave
        if (!isThereAnyEnemyAlive()){
            // Carries the seconds still left into the next wave, capped so timeBetweenWaves +
            // remainingTime never exceeds 75. Example: with timeBetweenWaves 10 and 70 seconds
            // left, remainingTime becomes 65.
            if(WaveController.sharedInstance().timeBetweenWaves+roundedRestSeconds>75){
                remainingTime = (int)(75-WaveController.sharedInstance().timeBetweenWaves);
            }else{
                remainingTime = roundedRestSeconds;
            }
            // Losing the last enemy of a wave halves the carried-over time. Integer division: 7
            // becomes 3.
            if(lostEnemy){
                remainingTime = remainingTime/2;
            }
            // Resetting both start times makes clock() restart the countdown and updateTimeWave()
            // release the next wave on the next tick.
            startTime = -100; waveStartTime = -100;
            createWave = true;
        } 
    }
      
    /***********
     * load the descriptor of enemies
     ***********/         
    public virtual void init(GameObject waveDescriptor) {
        startTime = -100; waveStartTime = -100;
        createWave = true;
        var enemies = ((TimeBasedDescriptor)waveDescriptor.GetComponent(typeof(TimeBasedDescriptor)));
        enemies.load();
        numberEnemies = enemies.numberEnemies;
        enemyProperty = enemies.enemyProperty;
        // Waves cycle through this list by modulo, so it must not be empty.
        totalWaveNumber = enemies.numberEnemies.Length;        
    }
    
    // end of level
    public virtual void levelFinished() {
        startTime = -100;
        waveSizeCount = 0;
        waveState = WaveState.waitingNewWaveTime;
    }
    
    public virtual bool isThereAnyEnemyAlive(){
        return GameManager.sharedInstance().enemyManager.getArrayOfEnemies().length > 0;
    }
    
    // reduce time of the time based levels when the enemy arrives at the last 
    // gameObject of path
    public virtual void reduceTime(){
        // Moving the start back by 5 seconds takes 5 seconds off the countdown shown by clock().
        startTime = startTime-5;
    }
    
    public virtual void updateTimeWave(){
        if (waveStartTime == -100){
            waveStartTime = Time.time;
        }
        var elapsedTime = nowTime-waveStartTime;        
        // This local hides the field of the same name; it holds the seconds elapsed in the current
        // wave, not the countdown.
        int roundedRestSeconds = Mathf.CeilToInt(elapsedTime);
        if (roundedRestSeconds >= WaveController.sharedInstance().timeBetweenWaves || 
                                                    createWave) {
            createWave = false;
            waveStartTime = Time.time;
            GameManager.sharedInstance().onChangeWave(waveNumberCount);          
            // get the number or enemies and their properties, from the next wave
            var index = waveNumberCount % totalWaveNumber;
            float creationInterval = WaveController.sharedInstance().enemyCreationInterval;
            if (enemyProperty[index].type == EnemyProperty.BLACK_NINJA) {
                // blackNinjas are created with 0.001s interval between each other, to mislead the attack
                creationInterval = 0.001f;
            }
            WaveController.sharedInstance().releaseNextWave(enemyProperty[index],
                                                            numberEnemies[index], 
                                                            creationInterval);
            waveNumberCount ++;
        }
        // nowTime is sampled after the check, so the elapsed time lags one fixed step behind.
        nowTime = Time.time;
    }
    
    public virtual void onFixedUpdate () {
        // Waves are released only while the countdown is still running.
        if(clock()){
          updateTimeWave();
        }
    }
    
    public virtual void Main() {
	}
}
