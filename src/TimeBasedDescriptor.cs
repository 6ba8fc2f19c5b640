/*
 * Builds the enemy table for time-based play. It holds 360 wave entries, filled six at a time as a
 * group of white, red and black ninjas, a big mustache, a bad girl and a rotating boss, and each
 * entry is a new GameObject carrying an EnemyProperty. TimeBasedController.init calls load and
 * copies the two parallel arrays. It then releases entry waveNumberCount % 360 on each wave, so
 * entry i's type, power and speed go out with numberEnemies[i] as the wave size. Power climbs from
 * group to group through running pairs of values.
 */
using UnityEngine;

[System.Serializable]
public class TimeBasedDescriptor : MonoBehaviour {
    public int [] numberEnemies;
    public EnemyProperty[] enemyProperty;
    
    public TimeBasedDescriptor(){
        // Both arrays have length 360 (4*10*9), a multiple of the group size 6, so the loop in
        // load fills every slot without passing the end, and numberEnemies[i] and enemyProperty[i]
        // always describe the same wave.
        numberEnemies = new int[4*10*9];
        enemyProperty = new EnemyProperty[4*10*9];
    }
    
    /***********
     * load the descriptor of enemies
     ***********/        
    public virtual void load(){
        // The (int) casts below truncate these, so red ninjas get speed 6 and the big mustache and
        // big mustache boss get 3.
        var speed = 6.5f;
        var speedBoss = 3.5f;
        var power = 1;
        var power2 = 4;
        var power3 = 20;
        var previousPower = 0;
        var previousPower2 = 0;
        var previousPower3 = 0;
        var count = 0;
        // power and previousPower grow like a Fibonacci sequence from one group to the next: white
        // power runs 1, 2, 3, 5, 8...
        for (var index = 0; index< enemyProperty.Length; index+=6){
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
            // Integer division: a white of power 5 gives a red of 5/2+1 = 3.
            enemyProperty[index+1].power = enemyProperty[index].power/2+1;
            enemyProperty[index+1].speed = (int)speed;
            numberEnemies[index+1] = 7;
            // index + 2        
            enemyProperty[index+2] = new GameObject("enemyProperty"+(index+2))
                                                .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
            enemyProperty[index+2].type = EnemyProperty.BLACK_NINJA;
            enemyProperty[index+2].power = enemyProperty[index].power;
            enemyProperty[index+2].speed = 5;
            numberEnemies[index+2] = 7;
            // index + 3        
            enemyProperty[index+3] = new GameObject("enemyProperty"+(index+3))
                                                .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
            enemyProperty[index+3].type = EnemyProperty.BIG_MUSTACHE;
            // Same pairing as the white, so big mustache power runs 4, 8, 12, 20, 32, and the bad
            // girl below gets half of it: 2, 4, 6, 10, 16.
            enemyProperty[index+3].power = power2 + previousPower2;
            enemyProperty[index+3].speed = (int)speedBoss;
            numberEnemies[index+3] = 7;
            previousPower2 = power2;
            power2 = enemyProperty[index+3].power;
            // index + 4   
            enemyProperty[index+4] = new GameObject("enemyProperty"+(index+4))
                                                .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
            enemyProperty[index+4].type = EnemyProperty.BAD_GIRL;
            enemyProperty[index+4].power = enemyProperty[index+3].power/2;
            enemyProperty[index+4].speed = 4;
            numberEnemies[index+4] = 4;
            // the boss alternates every group of waves
            if(count%3==0){
                // index + 5
                enemyProperty[index+5] = new GameObject("enemyProperty"+(index+5))
                                                   .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
                // count is the group number, so bosses cycle big mustache, bad girl, ugly guy. All
                // three share power3 and previousPower3, so groups 0 to 5 give 20, 20, 40, 60, 50,
                // 110, with the bad girl's halving pulling the later values down.
                enemyProperty[index+5].type = EnemyProperty.BIG_BOSS_BIG_MUSTACHE;
                enemyProperty[index+5].power = power3 + previousPower3;
                enemyProperty[index+5].speed = (int)speedBoss;
                numberEnemies[index+5] = 2;
                previousPower3 = power3;
                power3 = enemyProperty[index+5].power;
            }else if(count%3==1){
                enemyProperty[index+5] = new GameObject("enemyProperty"+(index+5))
                                                   .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
                enemyProperty[index+5].type = EnemyProperty.BIG_BOSS_BAD_GIRL;
                enemyProperty[index+5].power = (power3 + previousPower3)/2;
                enemyProperty[index+5].speed = 4;
                numberEnemies[index+5] = 2;
                previousPower3 = power3;
                power3 = enemyProperty[index+5].power;
            }else if(count%3==2){
                enemyProperty[index+5] = new GameObject("enemyProperty"+(index+5))
                                                   .AddComponent(typeof(EnemyProperty)) as EnemyProperty; 
                enemyProperty[index+5].type = EnemyProperty.BIG_BOSS_UGLY_GUY;
                enemyProperty[index+5].power = power3 + previousPower3;
                enemyProperty[index+5].speed = 4;
                // The ugly guy comes alone; the other bosses come in pairs.
                numberEnemies[index+5] = 1;
                previousPower3 = power3;
                power3 = enemyProperty[index+5].power;
            }
            count++;
        }       
    }    
    
    public virtual void Main() {
	}
	
}
