using UnityEngine;

[System.Serializable]
public class WaveDescriptor02 : Descriptor {
    public WaveDescriptor02(){
        
    }
    
    // load the descriptor of enemies
    public override void load(){
        var speed = 6.5f;
        var speedBoss = 3.5f;
        numberEnemies = new int[10];
        enemyProperty = new EnemyProperty[10];
        var power = 3;
        var power2 = 12;
        var power3 = 20;
        var newPower = 0;
        var newPower2 = 0;
        var newPower3 = 0;
        // The loop stops at index 0 and 5; for index 5 it fills slots 5 to 8, and slot 9 is set
        // after the loop.
        for (var index = 0; index< enemyProperty.Length-1; index+=5){
            enemyProperty[index] = new GameObject("enemyProperty"+index)
                                                .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
            enemyProperty[index].type = EnemyProperty.WHITE_NINJA;
            // White power goes 3, then 6.
            enemyProperty[index].power = power + newPower;
            enemyProperty[index].speed = 4;
            numberEnemies[index] = 7;
            newPower = power;
            power = enemyProperty[index].power;
            // index + 1        
            enemyProperty[index+1] = new GameObject("enemyProperty"+(index+1))
                                                .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
            enemyProperty[index+1].type = EnemyProperty.RED_NINJA;
            enemyProperty[index+1].power = enemyProperty[index].power/2+1;
            enemyProperty[index+1].speed = (int)speed;
            numberEnemies[index+1] = 7;
            // index + 2        
            enemyProperty[index+2] = new GameObject("enemyProperty"+(index+2))
                                                .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
            enemyProperty[index+2].type = EnemyProperty.BIG_MUSTACHE;
            // Big mustache power goes 12, then 24.
            enemyProperty[index+2].power = power2 + newPower2;
            enemyProperty[index+2].speed = (int)speedBoss;
            numberEnemies[index+2] = 7;
            newPower2 = power2;
            power2 = enemyProperty[index+2].power;
            // index + 3        
            enemyProperty[index+3] = new GameObject("enemyProperty"+(index+3))
                                                .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
            enemyProperty[index+3].type = EnemyProperty.BLACK_NINJA;
            enemyProperty[index+3].power = enemyProperty[index].power;
            enemyProperty[index+3].speed = 5;
            numberEnemies[index+3] = 7;
            // Only the first group gets a boss in slot 4; the second group's slot 4 would be index
            // 9, which is filled after the loop.
            if(index == 0){
                // index + 4
                enemyProperty[index+4] = new GameObject("enemyProperty"+(index+4))
                                                   .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
                enemyProperty[index+4].type = EnemyProperty.BIG_BOSS_BIG_MUSTACHE;
                enemyProperty[index+4].power = power3 + newPower3;
                enemyProperty[index+4].speed = (int)speedBoss;
                numberEnemies[index+4] = 2;
                newPower3 = power3;
                power3 = enemyProperty[index+4].power;
            }
        }
        enemyProperty[enemyProperty.Length-1] = new GameObject("enemyProperty"+(enemyProperty.Length-1))
                                                .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
        enemyProperty[enemyProperty.Length-1].type = EnemyProperty.BIG_BOSS_BAD_GIRL;
        // After the first boss, power3 is 20 and newPower3 is 20, so this boss gets 40/2 = 20.
        enemyProperty[enemyProperty.Length-1].power = (power3 + newPower3)/2;
        enemyProperty[enemyProperty.Length-1].speed = 4;
        numberEnemies[enemyProperty.Length-1] = 2;
    }    
}
