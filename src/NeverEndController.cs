using UnityEngine;
using System;

/// <summary>
/// Drives the never-ending mode: waves of the never-ending descriptor follow each other, cycling
/// through its list, until GameManager loses the game after MAX_CHANCES enemies get through.
/// </summary>
[Serializable]
public class NeverEndController : MonoBehaviour {
    public int enemyDeadCount;
    
    private int[] numberEnemies;
    private EnemyProperty[] enemyProperty;
    private int totalWaveNumber;
    private bool createWave;
    
    public NeverEndController(){
        createWave=true;
    }
    
    // restart the game levels, setup the initial conditions
    public virtual void restart(){
        WaveController.sharedInstance().waveNumberCount=0;
        createWave=true;
    }
    
    public virtual void checkWaveEnd(bool lostEnemy) {
        // the check of player lost is in GameManager, it counts the chances
        if (lostEnemy){
            GameManager.sharedInstance().onLostChance(false);
        } else {
            enemyDeadCount ++;            
        }       
        // check if there is no enemies left in the wave
        if (!isThereAnyEnemyAlive()){
            createWave = true;
        } 
    }
    
    // load the descriptor of enemies, the first wave is released by the next onFixedUpdate
    public virtual void init(GameObject waveDescriptor) {
        createWave = true;
        var enemies = ((NeverEndDescriptor)waveDescriptor.GetComponent(typeof(NeverEndDescriptor)));
        enemies.load();
        numberEnemies = enemies.numberEnemies;
        enemyProperty = enemies.enemyProperty;
        totalWaveNumber = enemies.numberEnemies.Length;
    }
    
    public virtual bool isThereAnyEnemyAlive(){
        return GameManager.sharedInstance().enemyManager.getArrayOfEnemies().length > 0;
    }
    
    // update new wave to the controller
    public virtual void updateWave() {
        if (createWave) {
            createWave = false;
            GameManager.sharedInstance().onChangeWave(WaveController.sharedInstance().waveNumberCount);          
            // The count keeps growing (GameManager saves it as the waves of the game), so the
            // list is read modulo its length and never runs out.
            var index = WaveController.sharedInstance().waveNumberCount % totalWaveNumber;
            float creationInterval = WaveController.sharedInstance().enemyCreationInterval;
            if (enemyProperty[index].type == EnemyProperty.BLACK_NINJA) {
                // blackNinjas are created with 0.001s interval between each other, to mislead the attack
                creationInterval = 0.001f;
            }
            WaveController.sharedInstance().releaseNextWave(enemyProperty[index],
                                                            numberEnemies[index], 
                                                            creationInterval);
            WaveController.sharedInstance().waveNumberCount++;
        }
    }
    
    public virtual void onFixedUpdate () {
        updateWave();
    }
}
