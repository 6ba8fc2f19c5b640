/*
 * Builds a table of 360 enemy entries in 60 groups of six, each entry an EnemyProperty component
 * on its own new GameObject, paired with an enemy count at the same index. In each group, the
 * first five slots hold fixed enemy types whose power grows from group to group. The sixth slot
 * holds a boss whose type cycles through three kinds. Power values come from Fibonacci-style
 * running pairs of step and previous value. load depends on the constructor having sized both
 * arrays first.
 */
using System;
using UnityEngine;

[Serializable]
public class NeverEndDescriptor : MonoBehaviour
{
    public int[] numberEnemies;
    public EnemyProperty[] enemyProperty;

    /// <summary>
    /// Both arrays get 360 slots, a multiple of six, which load relies on because each pass writes
    /// indexes i through i+5.
    /// </summary>
    public NeverEndDescriptor()
    {
        numberEnemies = new int[360];
        enemyProperty = new EnemyProperty[360];
    }

    public virtual void load()
    {
        // Speeds are stored as ints, so these values truncate: 6.5 gives 6 for red ninjas and 3.5
        // gives 3 for big mustache types.
        float speedStep = 6.5f;
        float speedStepBoss = 3.5f;
        int powerStepNormalEnemy = 1;
        int powerStepNormalBoss = 3;
        int powerStepBigBoss = 15;
        // Each step/previous pair forms a Fibonacci-like sequence. The new power is step +
        // previous; then previous takes the old step, and step takes the new power.
        int previousPowerNormalEnemy = 0;
        int previousPowerNormalBoss = 0;
        int previousPowerBigBoss = 0;
        int groupCount = 0;
        for (int i = 0; i < enemyProperty.Length; i += 6)
        {
            enemyProperty[i] = (EnemyProperty)new GameObject("enemyProperty" + i).AddComponent(typeof(EnemyProperty));
            enemyProperty[i].type = EnemyProperty.WHITE_NINJA;
            // Group 0 gives 1+0=1, then 1+1=2, 2+1=3 and 3+2=5, so white ninja power runs 1, 2, 3,
            // 5, 8 across groups.
            enemyProperty[i].power = powerStepNormalEnemy + previousPowerNormalEnemy;
            enemyProperty[i].speed = 4;
            numberEnemies[i] = 7;
            previousPowerNormalEnemy = powerStepNormalEnemy;
            powerStepNormalEnemy = enemyProperty[i].power;
            enemyProperty[i + 1] = (EnemyProperty)new GameObject("enemyProperty" + (i + 1)).AddComponent(typeof(EnemyProperty));
            enemyProperty[i + 1].type = EnemyProperty.RED_NINJA;
            // Uses integer division: power 1 gives 0+1=1, and power 5 gives 2+1=3.
            enemyProperty[i + 1].power = enemyProperty[i].power / 2 + 1;
            enemyProperty[i + 1].speed = (int)speedStep;
            numberEnemies[i + 1] = 7;
            enemyProperty[i + 2] = (EnemyProperty)new GameObject("enemyProperty" + (i + 2)).AddComponent(typeof(EnemyProperty));
            enemyProperty[i + 2].type = EnemyProperty.BLACK_NINJA;
            enemyProperty[i + 2].power = enemyProperty[i].power;
            enemyProperty[i + 2].speed = 5;
            numberEnemies[i + 2] = 7;
            enemyProperty[i + 3] = (EnemyProperty)new GameObject("enemyProperty" + (i + 3)).AddComponent(typeof(EnemyProperty));
            enemyProperty[i + 3].type = EnemyProperty.BIG_MUSTACHE;
            // Starts at 3+0=3, then runs 6, 9, 15, 24 across groups.
            enemyProperty[i + 3].power = powerStepNormalBoss + previousPowerNormalBoss;
            enemyProperty[i + 3].speed = (int)speedStepBoss;
            numberEnemies[i + 3] = 7;
            previousPowerNormalBoss = powerStepNormalBoss;
            powerStepNormalBoss = enemyProperty[i + 3].power;
            enemyProperty[i + 4] = (EnemyProperty)new GameObject("enemyProperty" + (i + 4)).AddComponent(typeof(EnemyProperty));
            enemyProperty[i + 4].type = EnemyProperty.BAD_GIRL;
            // Half the big mustache power, truncated: 3 gives 1 and 9 gives 4.
            enemyProperty[i + 4].power = enemyProperty[i + 3].power / 2;
            enemyProperty[i + 4].speed = 4;
            numberEnemies[i + 4] = 4;
            // groupCount % 3 is always 0, 1 or 2, so one branch fills slot i+5 on every pass, and
            // all three branches advance the same big-boss pair.
            if (groupCount % 3 == 0)
            {
                enemyProperty[i + 5] = (EnemyProperty)new GameObject("enemyProperty" + (i + 5)).AddComponent(typeof(EnemyProperty));
                enemyProperty[i + 5].type = EnemyProperty.BIG_BOSS_BIG_MUSTACHE;
                enemyProperty[i + 5].power = powerStepBigBoss + previousPowerBigBoss;
                enemyProperty[i + 5].speed = (int)speedStepBoss;
                numberEnemies[i + 5] = 2;
                previousPowerBigBoss = powerStepBigBoss;
                powerStepBigBoss = enemyProperty[i + 5].power;
            }
            else
            {
                if (groupCount % 3 == 1)
                {
                    enemyProperty[i + 5] = (EnemyProperty)new GameObject("enemyProperty" + (i + 5)).AddComponent(typeof(EnemyProperty));
                    enemyProperty[i + 5].type = EnemyProperty.BIG_BOSS_BAD_GIRL;
                    // Halving the sum keeps this boss from growing. Group 0 sets both values to
                    // 15, so this gives (15+15)/2 = 15 and the pair stays at 15 and 15. The next
                    // ugly guy then gets 30, and the big mustache boss after it gets 45.
                    enemyProperty[i + 5].power = (powerStepBigBoss + previousPowerBigBoss) / 2;
                    enemyProperty[i + 5].speed = 4;
                    numberEnemies[i + 5] = 2;
                    previousPowerBigBoss = powerStepBigBoss;
                    powerStepBigBoss = enemyProperty[i + 5].power;
                }
                else
                {
                    if (groupCount % 3 == 2)
                    {
                        enemyProperty[i + 5] = (EnemyProperty)new GameObject("enemyProperty" + (i + 5)).AddComponent(typeof(EnemyProperty));
                        enemyProperty[i + 5].type = EnemyProperty.BIG_BOSS_UGLY_GUY;
                        enemyProperty[i + 5].power = powerStepBigBoss + previousPowerBigBoss;
                        enemyProperty[i + 5].speed = 4;
                        numberEnemies[i + 5] = 1;
                        previousPowerBigBoss = powerStepBigBoss;
                        powerStepBigBoss = enemyProperty[i + 5].power;
                    }
                }
            }
            // Counts the groups of six waves, not enemies; it picks the boss type.
            groupCount++;
        }
    }
}
