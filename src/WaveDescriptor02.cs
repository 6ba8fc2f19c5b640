/*
 * Defines an eleven-wave table: two rounds of white, red, big mustache and black ninjas, each
 * followed by a boss pair, then a lone ugly guy boss as the last entry. Each power grows from the
 * previous round's value. load allocates fresh arrays and EnemyProperty GameObjects on every call.
 */
using System;
using UnityEngine;

[Serializable]
public class WaveDescriptor02 : Descriptor
{
	public override void load()
	{
		// Speeds are cast to int when stored, so these become 4, 6, 3 and 3.
		float speed_ninja_white = 4;
		float speed_ninja_red = 6.5f;
		float speed_ninja_black = 3.7f;
		float speed_ninja_mustache = 3.6f;
		
		numberEnemies = new int[11];
		enemyProperty = new EnemyProperty[11];
		
		int power_white = 8;
		int power_mustache = 32;
		int power_boss = 160 ;
		
		int previous_power_white = 0;
		int previous_power_mustache = 0;
		int previous_power_boss = 0;
		
		
		// With Length-1 = 10 and step 5, a is 0 and then 5, filling entries 0 to 9 and leaving 10
		// for the final boss.
		for (int a = 0; a < enemyProperty.Length - 1; a = a + 5) {
			enemyProperty[a] = new GameObject("enemyProperty" + a).AddComponent(typeof(EnemyProperty)) as EnemyProperty;
			enemyProperty[a].type = EnemyProperty.WHITE_NINJA;
			// previous_power_white is zero on the first pass, so white goes 8, then 8+8/2=12.
			enemyProperty[a].power = power_white + (previous_power_white / 2);
			enemyProperty[a].speed = (int)speed_ninja_white;
			numberEnemies[a] = 4;
			
			previous_power_white = power_white;
			power_white = enemyProperty[a].power;
			
			enemyProperty[a + 1] = new GameObject("enemyProperty" + (a + 1)).AddComponent(typeof(EnemyProperty)) as EnemyProperty;
			enemyProperty[a + 1].type = EnemyProperty.RED_NINJA;
			// Reds get 8/2+1 = 5, then 12/2+1 = 7.
			enemyProperty[a + 1].power = (enemyProperty[a].power / 2) + 1;
			enemyProperty[a + 1].speed = (int)speed_ninja_red;
			numberEnemies[a + 1] = 4;
			
			enemyProperty[a + 2] = new GameObject("enemyProperty" + (a + 2)).AddComponent(typeof(EnemyProperty)) as EnemyProperty;
			enemyProperty[a + 2].type = EnemyProperty.BIG_MUSTACHE;
			// Mustache power is 32, then 32+32/2 = 48.
			enemyProperty[a + 2].power = power_mustache + (previous_power_mustache / 2);
			enemyProperty[a + 2].speed = (int)speed_ninja_mustache;
			numberEnemies[a + 2] = 4;
			
			previous_power_mustache = power_mustache;
			power_mustache = enemyProperty[a + 2].power;
			
			enemyProperty[a + 3] = new GameObject("enemyProperty" + (a + 3)).AddComponent(typeof(EnemyProperty)) as EnemyProperty;
			enemyProperty[a + 3].type = EnemyProperty.BLACK_NINJA;
			enemyProperty[a + 3].power = enemyProperty[a].power;
			enemyProperty[a + 3].speed = (int)speed_ninja_black;
			// Black waves match the white power (8, then 12) but have five enemies instead of
			// four.
			numberEnemies[a + 3] = 5;
			
			// The first round's boss pair is big mustaches with power 160; the second is bad girls
			// with power 160+160 = 320 and the red ninja's speed of 6.
			if (a == 0) {
				enemyProperty[a + 4] = new GameObject("enemyProperty" + (a + 4)).AddComponent(typeof(EnemyProperty)) as EnemyProperty;
				enemyProperty[a + 4].type = EnemyProperty.BIG_BOSS_BIG_MUSTACHE;
				enemyProperty[a + 4].power = power_boss + (previous_power_boss / 2);
				enemyProperty[a + 4].speed = (int)speed_ninja_mustache;
				numberEnemies[a + 4] = 2;
				previous_power_boss = power_boss;
				power_boss = enemyProperty[a + 4].power;
			} else {
				enemyProperty[a + 4] = new GameObject("enemyProperty" + (a + 4)).AddComponent(typeof(EnemyProperty)) as EnemyProperty;
				enemyProperty[a + 4].type = EnemyProperty.BIG_BOSS_BAD_GIRL;
				enemyProperty[a + 4].power = power_boss + previous_power_boss;
				enemyProperty[a + 4].speed = (int)speed_ninja_red;
				numberEnemies[a + 4] = 2;
				previous_power_boss = power_boss;
				power_boss = enemyProperty[a + 4].power;
			}
		}
		
		enemyProperty[enemyProperty.Length - 1] = new GameObject("enemyProperty" + (enemyProperty.Length - 1)).AddComponent(typeof(EnemyProperty)) as EnemyProperty;
		enemyProperty[enemyProperty.Length - 1].type = EnemyProperty.BIG_BOSS_UGLY_GUY;
		// After the loop power_boss is 320 and previous_power_boss 160, so the final boss has 480.
		enemyProperty[enemyProperty.Length - 1].power = power_boss + previous_power_boss;
		enemyProperty[enemyProperty.Length - 1].speed = (int)speed_ninja_black;
		numberEnemies[enemyProperty.Length - 1] = 1;
	}
}
