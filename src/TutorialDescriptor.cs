/*
 * Supplies the tutorial's wave table: a single entry of five black ninjas with power 1 and speed
 * 4. TutorialController takes the wave index modulo this length of 1, so every tutorial wave
 * repeats it.
 */
using UnityEngine;

[System.Serializable]
public class TutorialDescriptor : MonoBehaviour {
    public int[] numberEnemies;
    public EnemyProperty[] enemyProperty;
    
    public TutorialDescriptor(){
        // load fills as many entries as these arrays hold, so their length sets the number of
        // distinct tutorial waves.
        numberEnemies = new int[1];
        enemyProperty = new EnemyProperty[1];
    }
    
    // load the descriptor of enemies
    public virtual void load(){
        var power = 1;
        var previousPower = 0;
        for (var index = 0; index< enemyProperty.Length; index++) {
            enemyProperty[index] = new GameObject("enemyProperty"+index).
                                                AddComponent(typeof(EnemyProperty)) as EnemyProperty;
            enemyProperty[index].type = EnemyProperty.BLACK_NINJA;
            // previousPower is never updated, so each entry has power 1.
            enemyProperty[index].power = power + previousPower;
            enemyProperty[index].speed = 4;
            numberEnemies[index] = 5;
        }    
    }    
    
    public virtual void Main() {
	}	
}
