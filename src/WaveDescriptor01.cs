/*
 * Defines a ten-wave table for a wave-based level: three rounds of white, red and black ninjas,
 * seven of each, then a pair of big mustache bosses as the last entry. load allocates both arrays
 * itself. Each call therefore replaces the inherited numberEnemies and enemyProperty with fresh
 * arrays and new EnemyProperty GameObjects.
 */
using UnityEngine;

[System.Serializable]
public class WaveDescriptor01 : Descriptor {
    public WaveDescriptor01(){
        
    }
    
    // load the descriptor of enemies
    public override void load(){
        var speed = 6.5f;
        var speedBoss = 3.5f;
        numberEnemies = new int[10];
        enemyProperty = new EnemyProperty[10];
        var power = 1;
        var power2 = 4;
        var power3 = 20;
        var previousPower = 0;
        var previousPower2 = 0;
        var previousPower3 = 0;
        // The bound Length-1 = 9 with step 3 visits 0, 3 and 6, filling entries 0 to 8 and leaving
        // 9 for the boss; white power runs 1, 2, 3.
        for (var index = 0; index< enemyProperty.Length-1; index+=3){
            enemyProperty[index] = new GameObject("enemyProperty"+index)
                                                .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
            enemyProperty[index].type = EnemyProperty.WHITE_NINJA;
            // Game level descriptions for turn base
            enemyProperty[index].power = power + previousPower;
            enemyProperty[index].speed = 4;
            numberEnemies[index] = 7;
            previousPower = power;
            power = enemyProperty[index].power;
            // index + 1        
            enemyProperty[index+1] = new GameObject("enemyProperty"+(index+1))
                                                .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
            enemyProperty[index+1].type = EnemyProperty.RED_NINJA;
            // Integer division gives reds 1, 2, 2 for whites 1, 2, 3.
            enemyProperty[index+1].power = enemyProperty[index].power/2+1;
            // The cast truncates 6.5 to 6; the boss's 3.5 likewise becomes 3.
            enemyProperty[index+1].speed = (int)speed;
            numberEnemies[index+1] = 7;
            // index + 2        
            enemyProperty[index+2] = new GameObject("enemyProperty"+(index+2))
                                                .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
            enemyProperty[index+2].type = EnemyProperty.BLACK_NINJA;
            enemyProperty[index+2].power = enemyProperty[index].power; // same power as the white
            enemyProperty[index+2].speed = 5;
            numberEnemies[index+2] = 7;
        }
        enemyProperty[enemyProperty.Length-1] = new GameObject("enemyProperty"+(enemyProperty.Length-1))
                                                    .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
        enemyProperty[enemyProperty.Length-1].type = EnemyProperty.BIG_BOSS_BIG_MUSTACHE;
        // previousPower3 is still 0, so the boss has power 20.
        enemyProperty[enemyProperty.Length-1].power = power3 + previousPower3;
        enemyProperty[enemyProperty.Length-1].speed = (int)speedBoss;
        numberEnemies[enemyProperty.Length-1] = 2;
    }    
}
