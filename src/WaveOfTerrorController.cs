/*
 * Drives a level's waves. init picks the descriptor for GameManager's gameLevel, loads it and
 * copies its counts and properties. Each fixed update then releases one wave through the shared
 * WaveController while createWave is set. checkWaveEnd sets the flag again once no enemy remains,
 * so init must run before updateWave.
 */
using System;
using UnityEngine;

[Serializable]
public class WaveOfTerrorController : MonoBehaviour
{
	/// <summary>
	/// Resetting the shared counter and the flag makes the next updateWave release wave 0 again.
	/// </summary>
	public virtual void restart()
	{
		WaveController.sharedInstance().waveNumberCount = 0;
		waveSizeCount = 0;
		createWave = true;
	}
	
	public virtual void checkWaveEnd(bool isBigBoss, bool lostEnemy)
	{
		// A lost enemy costs a chance, passing on whether it was a big boss; otherwise it counts
		// as killed.
		if (lostEnemy) {
			GameManager.sharedInstance().onLostChance(isBigBoss);
		} else {
			enemyDeadCount++;
		}
		if (!isThereAnyEnemyAlive()) {
			createWave = true;
		}
	}
	
	public virtual void init(GameObject waveDescriptor)
	{
		createWave = true;
		Descriptor auxWave = null;
		
		// Only levels 1, 2 and 3 choose a descriptor; any other level leaves auxWave null when
		// load is called.
		if (GameManager.sharedInstance().gameLevel == 1) {
			auxWave = waveDescriptor.GetComponent(typeof(WaveDescriptor01)) as WaveDescriptor01;
		} else if (GameManager.sharedInstance().gameLevel == 2) {
			auxWave = waveDescriptor.GetComponent(typeof(WaveDescriptor02)) as WaveDescriptor02;
		} else if (GameManager.sharedInstance().gameLevel == 3) {
			auxWave = waveDescriptor.GetComponent(typeof(WaveDescriptor03)) as WaveDescriptor03;
		}
		
		auxWave.load();
		
		this.numberEnemies = auxWave.numberEnemies;
		this.enemyProperty = auxWave.enemyProperty;
		// The number of waves equals the descriptor's slot count, which is 15 for level 3.
		this.totalWaveNumber = auxWave.numberEnemies.Length;
	}
	
	public virtual void levelFinished()
	{
		waveSizeCount = 0;
		waveState = WaveState.waitingNewWaveTime;
	}
	
	public virtual bool isThereAnyEnemyAlive()
	{
		return (GameManager.sharedInstance().enemyManager.getArrayOfEnemies().length > 0);
	}
	
	public virtual void updateWave()
	{
		if (createWave && WaveController.sharedInstance().waveNumberCount < enemyProperty.Length) {
			// Clearing the flag at once means one wave is released each time it is set; waves stop
			// after the last property index.
			createWave = false;
			GameManager.sharedInstance().onChangeWave(WaveController.sharedInstance().waveNumberCount);
			
			// While both arrays have the same length, this modulo leaves the index unchanged, for
			// example 7 % 15 = 7.
			int waveType = WaveController.sharedInstance().waveNumberCount % totalWaveNumber;
			float enemyCreationInterval = WaveController.sharedInstance().enemyCreationInterval;
			if (enemyProperty[WaveController.sharedInstance().waveNumberCount].type == EnemyProperty.BLACK_NINJA) {
				// Black ninja waves use a 0.001 interval instead of the shared one.
				enemyCreationInterval = 0.001f;
			}
			
			WaveController.sharedInstance().releaseNextWave(enemyProperty[waveType], numberEnemies[waveType], enemyCreationInterval);
			// Incremented after release, so onChangeWave and releaseNextWave both see the index of
			// the wave being started.
			WaveController.sharedInstance().waveNumberCount = WaveController.sharedInstance().waveNumberCount + 1;
		}
	}
	
	public virtual void onFixedUpdate()
	{
		updateWave();
	}

	public int enemyDeadCount = 0;

	int[] numberEnemies;

	EnemyProperty[] enemyProperty;

	int waveSizeCount;

	WaveState waveState = WaveState.waitingNewWaveTime;

	int totalWaveNumber;

	bool createWave = true;
}
