/*
 * Builds the fifteen-slot wave table for a level. Three passes of five slots each add white, red,
 * mustache and black ninja waves of seven, then a boss wave of two. Powers grow with each pass,
 * and the last slot becomes a single ugly-guy boss. Each EnemyProperty sits on its own new
 * GameObject, and WaveOfTerrorController copies both arrays after load.
 */
using System;
using UnityEngine;

[Serializable]
public class WaveDescriptor03 : Descriptor
{
	public override void load()
	{
		// Speeds are cast to int when stored, so 6.5 becomes 6 and 3.5 becomes 3.
		float speed_ninja_white = 4;
		float speed_ninja_red = 6.5f;
		float speed_ninja_mustache = 3.5f;
		
		// Both arrays share indexes, so the count in slot i goes with the property in slot i.
		numberEnemies = new int[15];
		enemyProperty = new EnemyProperty[15];
		
		int power_white = 8;
		int power_mustache = 32;
		int power_boss = 160 ;
		
		int previous_power_white = 0;
		int previous_power_mustache = 0;
		int previous_power_boss = 0;
		
		
		// Steps of five run a = 0, 5, 10 while a is below 14, filling slots 0 to 14 in three
		// passes.
		for (int a = 0; a < enemyProperty.Length - 1; a = a + 5) {
			enemyProperty[a] = new GameObject("enemyProperty" + a).AddComponent(typeof(EnemyProperty)) as EnemyProperty;
			enemyProperty[a].type = EnemyProperty.WHITE_NINJA;
			// previous_power_white holds the white power from two steps back, so white goes 8, 12, 16.
			enemyProperty[a].power = power_white + (previous_power_white/2);
			enemyProperty[a].speed = (int)speed_ninja_white;
			numberEnemies[a] = 7;
			
			previous_power_white = power_white;
			power_white = enemyProperty[a].power;
			
			enemyProperty[a+1] = new GameObject("enemyProperty" + (a+1)).AddComponent(typeof(EnemyProperty)) as EnemyProperty;
			enemyProperty[a+1].type = EnemyProperty.RED_NINJA;
			// Red power is half of this pass's white power plus one under integer division, giving
			// 5, 7 and 9.
			enemyProperty[a+1].power = (enemyProperty[a].power/2) + 1;
			enemyProperty[a+1].speed = (int)speed_ninja_red;
			numberEnemies[a+1] = 7;
		
			enemyProperty[a+2] = new GameObject("enemyProperty" + (a+2)).AddComponent(typeof(EnemyProperty)) as EnemyProperty;
			enemyProperty[a+2].type = EnemyProperty.BIG_MUSTACHE;
			// Adds half of the previous mustache power, giving 32, 48 and 64 across the passes.
			enemyProperty[a+2].power = power_mustache + (previous_power_mustache/2);
			enemyProperty[a+2].speed = (int)speed_ninja_mustache;
			numberEnemies[a+2] = 7;
			
			previous_power_mustache = power_mustache;
			power_mustache = enemyProperty[a+2].power;
		
			enemyProperty[a+3] = new GameObject("enemyProperty" + (a+3)).AddComponent(typeof(EnemyProperty)) as EnemyProperty;
			enemyProperty[a+3].type = EnemyProperty.BLACK_NINJA;
			// The black ninja copies the white power of the same pass, and its enemies are
			// released almost at once by the controller.
			enemyProperty[a+3].power = enemyProperty[a].power;
			enemyProperty[a+3].speed = 5;
			numberEnemies[a+3] = 7;
			
			// Only the first pass uses the mustache boss; later passes use the bad-girl boss at
			// speed 4.
			if (a == 0) {
				enemyProperty[a+4] = new GameObject("enemyProperty" + (a+4)).AddComponent(typeof(EnemyProperty)) as EnemyProperty;
				enemyProperty[a+4].type = EnemyProperty.BIG_BOSS_BIG_MUSTACHE;
				// previous_power_boss is still zero on the first pass, so the first boss has exactly 160.
				enemyProperty[a+4].power = power_boss + (previous_power_boss/2);
				enemyProperty[a+4].speed = (int)speed_ninja_mustache;
				numberEnemies[a+4] = 2;
				previous_power_boss = power_boss;
				power_boss = enemyProperty[a+4].power;
			} else {
				enemyProperty[a+4] = new GameObject("enemyProperty" + (a+4)).AddComponent(typeof(EnemyProperty)) as EnemyProperty;
				enemyProperty[a+4].type = EnemyProperty.BIG_BOSS_BAD_GIRL;
				// Adds the whole previous boss power rather than half, giving 160 + 160 = 320 on
				// the second pass and 320 + 160 = 480 on the third.
				enemyProperty[a+4].power = power_boss + previous_power_boss;
				enemyProperty[a+4].speed = (int)speed_ninja_white;
				numberEnemies[a+4] = 2;
				previous_power_boss = power_boss;
				power_boss = enemyProperty[a+4].power;
			}
			
		}
		
		// Set after the loop, this takes slot 14, which the third pass also wrote, and makes it
		// one ugly guy with power 480 + 320 = 800.
		enemyProperty[enemyProperty.Length-1] = new GameObject("enemyProperty" + (enemyProperty.Length-1)).AddComponent(typeof(EnemyProperty)) as EnemyProperty;
		enemyProperty[enemyProperty.Length-1].type = EnemyProperty.BIG_BOSS_UGLY_GUY;
		enemyProperty[enemyProperty.Length-1].power = power_boss + previous_power_boss;
		enemyProperty[enemyProperty.Length-1].speed = 3;
		numberEnemies[enemyProperty.Length-1] = 1;
	}
}
