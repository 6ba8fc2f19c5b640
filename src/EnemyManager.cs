/*
 * Pre-creates fixed pools of enemy objects when the component wakes, then hands them out in timed
 * groups through the releaseEnemies coroutine and tracks the released ones in a shared active
 * list. Each released enemy is reset, placed at a rotating spawn point, given power and speed from
 * an EnemyProperty and, outside one special mode, sent toward enemyTarget. onFixedUpdate is not a
 * Unity message, so other code must call it; it steps the active enemies and retires at most one
 * per call when it reaches the target or dies, reporting to WaveController. Bad girls that enter
 * the reborning state are handed a pooled clone looked up by their index.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class EnemyManager : MonoBehaviour
{
	public Material whiteNinjaMaterial;
	
	public Material redNinjaMaterial;
	
	public Material blackNinjaMaterial;
	
	public GameObject ninjaPrefab;
	
	public GameObject bigMustachePrefab;
	
	public GameObject badGirlPrefab;
	
	public GameObject bigBossBigMustachePrefab;
	
	public GameObject bigBossBigBadGirlPrefab;
	
	public GameObject bigBossUglyGuyPrefab;
	
	public GameObject particleBadGirlReborn;
	
	public GameObject[] ninjaDyingSounds;
	
	public GameObject[] bigMustacheDyingSounds;
	
	public GameObject[] badGirlDyingSounds;
	
	public GameObject[] uglyGuyDyingSounds;
	
	public GameObject[] bloodPrefab;
	
	public GameObject enemyTarget;
	
	public MinimapPointController minimapPointPrefab;
	
	/// <summary>
	/// Enemies currently released, in release order; getEnemy, updateMinimapPoint and onFixedUpdate
	/// read it, and the bad girl reborn coroutines are given it as well.
	/// </summary>
	private Array arrayOfEnemies = new Array();
	
	/// <summary>
	/// Pools are filled once in Awake and never grown; releaseEnemies takes entry i for the i-th
	/// enemy of a group, so each wave reuses the same objects.
	/// </summary>
	private Array cacheOfNinjas = new Array();
	
	private Array cacheOfBigMustache = new Array();
	
	private Array cacheOfBadGirl = new Array();
	
	/// <summary>
	/// Clone pools are built in the same loop iteration as their originals, with the same i;
	/// onFixedUpdate looks up a clone in them by enemy.index.
	/// </summary>
	private Array cacheOfBadGirlClone = new Array();
	
	private Array cacheOfBigBossBigMustache = new Array();
	
	private Array cacheOfBigBossBadGirl = new Array();
	
	private Array cacheOfBigBossBadGirlClone = new Array();
	
	private Array cacheOfBigBossUglyGuy = new Array();
	
	/// <summary>
	/// Shared by every spawn list passed in and kept between releases, so consecutive groups rotate
	/// through the points.
	/// </summary>
	private int spawnPointIndex;
	
	/// <summary>
	/// Size of each regular pool (ninja, big mustache, bad girl and bad girl clone); the boss pools
	/// use fixed counts of 2, 2 and 1.
	/// </summary>
	private int maxEnemy = 7;
	
	/// <summary>
	/// Builds every pool up front so a release only repositions existing objects; the prefab, blood
	/// and sound fields must already be assigned when this runs.
	/// </summary>
	public void Awake ()
	{
		initCacheOfNinjas();
		initCacheOfBigMustaches();
		initCacheOfBadGirl();
		initCacheOfBigBossBigMustache();
		initCacheOfBigBossBadGirl();
		initCacheOfBigBossUglyGuy();
	}

	public Array getArrayOfEnemies ()
	{
		return arrayOfEnemies;
	}

	/// <summary>
	/// All three ninja colours share this pool and releaseEnemies only swaps the material. The name
	/// is set before init because EnemyNinja.init finds its child objects by a path that starts
	/// with this name.
	/// </summary>
	public void initCacheOfNinjas ()
	{
		for (int i = 0; i < maxEnemy; i++)
		{
			GameObject obj = (GameObject)Instantiate(ninjaPrefab, Vector3.zero, Quaternion.identity);
			obj.name = "WhiteNinja" + (i + 1);
			obj.AddComponent<EnemyNinja>();
			EnemyNinja objEnemyComponent = obj.GetComponent<EnemyNinja>();
			objEnemyComponent.init(i);
			objEnemyComponent.bloodPrefab = bloodPrefab;
			objEnemyComponent.dyingSound = ninjaDyingSounds;
			cacheOfNinjas.Push(obj);
		}
	}

	public void initCacheOfBigMustaches ()
	{
		for (int i = 0; i < maxEnemy; i++)
		{
			GameObject obj = (GameObject)Instantiate(bigMustachePrefab, Vector3.zero, Quaternion.identity);
			obj.name = "BigMustache" + (i + 1);
			obj.AddComponent<EnemyBigMustache>();
			EnemyBigMustache objEnemyComponent = obj.GetComponent<EnemyBigMustache>();
			objEnemyComponent.init(i);
			objEnemyComponent.bloodPrefab = bloodPrefab;
			objEnemyComponent.dyingSound = bigMustacheDyingSounds;
			cacheOfBigMustache.Push(obj);
		}
	}

	/// <summary>
	/// Each iteration makes an original and a clone with the same index; the clone pool supplies
	/// the object used when an original is reborn.
	/// </summary>
	public void initCacheOfBadGirl ()
	{
		for (int i = 0; i < maxEnemy; i++)
		{
			GameObject obj = (GameObject)Instantiate(badGirlPrefab, Vector3.zero, Quaternion.identity);
			obj.name = "BadGirl" + (i + 1);
			obj.AddComponent<EnemyBadGirl>();
			EnemyBadGirl objEnemyComponent = obj.GetComponent<EnemyBadGirl>();
			objEnemyComponent.type = EnemyBase.EnemyType.badGirl;
			objEnemyComponent.init(i);
			objEnemyComponent.bloodPrefab = bloodPrefab;
			objEnemyComponent.dyingSound = badGirlDyingSounds;
			cacheOfBadGirl.Push(obj);
			
			obj = (GameObject)Instantiate(badGirlPrefab, Vector3.zero, Quaternion.identity);
			obj.name = "BadGirlClone" + (i + 1);
			obj.AddComponent<EnemyBadGirl>();
			objEnemyComponent = obj.GetComponent<EnemyBadGirl>();
			objEnemyComponent.type = EnemyBase.EnemyType.badGirl;
			objEnemyComponent.init(i);
			objEnemyComponent.bloodPrefab = bloodPrefab;
			objEnemyComponent.dyingSound = badGirlDyingSounds;
			cacheOfBadGirlClone.Push(obj);
		}
	}

	public void initCacheOfBigBossBigMustache ()
	{
		for (int i = 0; i < 2; i++)
		{
			GameObject obj = (GameObject)Instantiate(bigBossBigMustachePrefab, Vector3.zero, Quaternion.identity);
			obj.name = "BigBossBigMustache" + (i + 1);
			obj.AddComponent<EnemyBigBossBigMustache>();
			EnemyBigBossBigMustache objEnemyComponent = obj.GetComponent<EnemyBigBossBigMustache>();
			objEnemyComponent.type = EnemyBase.EnemyType.bigBossBigMustache;
			objEnemyComponent.init(i);
			objEnemyComponent.isBigBoss = true;
			objEnemyComponent.bloodPrefab = bloodPrefab;
			objEnemyComponent.dyingSound = bigMustacheDyingSounds;
			cacheOfBigBossBigMustache.Push(obj);
		}
	}

	public void initCacheOfBigBossBadGirl ()
	{
		for (int i = 0; i < 2; i++)
		{
			GameObject obj = (GameObject)Instantiate(bigBossBigBadGirlPrefab, Vector3.zero, Quaternion.identity);
			obj.name = "BigBosBadGirl" + (i + 1);
			obj.AddComponent<EnemyBigBossBadGirl>();
			EnemyBigBossBadGirl objEnemyComponent = obj.GetComponent<EnemyBigBossBadGirl>();
			objEnemyComponent.type = EnemyBase.EnemyType.bigBossBadGirl;
			objEnemyComponent.init(i);
			objEnemyComponent.isBigBoss = true;
			objEnemyComponent.bloodPrefab = bloodPrefab;
			objEnemyComponent.dyingSound = badGirlDyingSounds;
			cacheOfBigBossBadGirl.Push(obj);
			
			obj = (GameObject)Instantiate(bigBossBigBadGirlPrefab, Vector3.zero, Quaternion.identity);
			obj.name = "BigBosBadGirlClone" + (i + 1);
			obj.AddComponent<EnemyBigBossBadGirl>();
			objEnemyComponent = obj.GetComponent<EnemyBigBossBadGirl>();
			objEnemyComponent.type = EnemyBase.EnemyType.bigBossBadGirl;
			objEnemyComponent.init(i);
			objEnemyComponent.isBigBoss = true;
			// Only the boss clone is flagged secondLife; the original boss bad girl is not.
			objEnemyComponent.secondLife = true;
			objEnemyComponent.bloodPrefab = bloodPrefab;
			objEnemyComponent.dyingSound = badGirlDyingSounds;
			cacheOfBigBossBadGirlClone.Push(obj);
		}
	}

	public void initCacheOfBigBossUglyGuy ()
	{
		for (int i = 0; i < 1; i++)
		{
			GameObject obj = (GameObject)Instantiate(bigBossUglyGuyPrefab, Vector3.zero, Quaternion.identity);
			obj.name = "BigBosUglyGuy" + (i + 1);
			// No component is added here, so the prefab itself has to carry EnemyBigBossUglyGuy
			// for this lookup to find one.
			EnemyBigBossUglyGuy objEnemyComponent = obj.GetComponent<EnemyBigBossUglyGuy>();
			objEnemyComponent.type = EnemyBase.EnemyType.bigBossUglyGuy;
			objEnemyComponent.init(i);
			objEnemyComponent.isBigBoss = true;
			objEnemyComponent.bloodPrefab = bloodPrefab;
			objEnemyComponent.dyingSound = uglyGuyDyingSounds;
			cacheOfBigBossUglyGuy.Push(obj);
		}
	}

	/// <summary>
	/// Steps forward before returning and wraps to 0 on reaching Length. With four points and a
	/// start of 0, calls return 1, 2, 3, 0, 1, ...
	/// </summary>
	public int getSpawnPointIndex (GameObject[] spawnPointList)
	{
		spawnPointIndex++;
		if (spawnPointIndex == spawnPointList.Length)
			spawnPointIndex = 0;
		return spawnPointIndex;
	}

	/// <summary>
	/// Each call instantiates a new marker and attaches it to the enemy, so callers add one only
	/// where a marker is needed.
	/// </summary>
	public void addMiniMapPoint (EnemyBase enemy)
	{
		MinimapPointController obj = (MinimapPointController)Instantiate(minimapPointPrefab, Vector3.zero, Quaternion.identity);
		obj.attchToHolder(enemy);
	}

	/// <summary>
	/// Start with StartCoroutine; enemies appear one every enemyCreationInterval seconds. Index i
	/// reads pooled entry i, so numberEnemies must stay within the pool for the type: 7 for ninjas,
	/// big mustaches and bad girls, 2 for the big mustache and bad girl bosses, and 1 for the ugly
	/// guy.
	/// </summary>
	public System.Collections.IEnumerator releaseEnemies (GameObject[] spawnPointList, EnemyProperty enemyProperty, int numberEnemies, float enemyCreationInterval)
	{
		// The Smoke child of the chosen spawn point is put back to local y 0 and shown, undoing
		// the sinking done at the end of the previous release.
		Transform spawnPoint = spawnPointList[getSpawnPointIndex(spawnPointList)].transform;
		Transform smokeSpawnPoint = spawnPoint.FindChild("Smoke");
		Vector3 smokePos = smokeSpawnPoint.localPosition;
		smokePos.y = 0;
		smokeSpawnPoint.localPosition = smokePos;
		smokeSpawnPoint.gameObject.SetActive(true);		
		EnemyNinja enemyNinja = null;
		// Regular groups get a minimap marker only on their first enemy; updateMinimapPoint gives
		// the new head of the active list a marker when needed.
		for (int i = 0; i < numberEnemies; i++)
		{
			EnemyBase enemy = null;
			if (enemyProperty.type == EnemyProperty.WHITE_NINJA)
			{
				enemyNinja = ((GameObject)cacheOfNinjas[i]).GetComponent<EnemyNinja>();
				enemyNinja.pivot.renderer.material = whiteNinjaMaterial;
				enemy = enemyNinja;
				if (i == 0)
					addMiniMapPoint(enemy);
			}
			else if (enemyProperty.type == EnemyProperty.RED_NINJA)
			{
				enemyNinja = ((GameObject)cacheOfNinjas[i]).GetComponent<EnemyNinja>();
				enemyNinja.pivot.renderer.material = redNinjaMaterial;
				enemy = enemyNinja;
				if (i == 0)
					addMiniMapPoint(enemy);
			}
			else if (enemyProperty.type == EnemyProperty.BLACK_NINJA)
			{
				enemyNinja = ((GameObject)cacheOfNinjas[i]).GetComponent<EnemyNinja>();
				enemyNinja.pivot.renderer.material = blackNinjaMaterial;
				enemy = enemyNinja;
				if (i == 0)
					addMiniMapPoint(enemy);
			}
			else if (enemyProperty.type == EnemyProperty.BIG_MUSTACHE)
			{
				enemy = ((GameObject)cacheOfBigMustache[i]).GetComponent<EnemyBigMustache>();
				if (i == 0)
					addMiniMapPoint(enemy);
			}
			else if (enemyProperty.type == EnemyProperty.BAD_GIRL)
			{
				enemy = ((GameObject)cacheOfBadGirl[i]).GetComponent<EnemyBadGirl>();
				if (i == 0)
					addMiniMapPoint(enemy);
			}
			else if (enemyProperty.type == EnemyProperty.BIG_BOSS_BIG_MUSTACHE)
			{
				// Each boss advances the spawn index again, so the smoke and the bosses use
				// different points: with four points and an index of 0, the smoke shows at point 1
				// and two bosses appear at points 2 and 3.
				spawnPoint = spawnPointList[getSpawnPointIndex(spawnPointList)].transform;
				enemy = ((GameObject)cacheOfBigBossBigMustache[i]).GetComponent<EnemyBigBossBigMustache>();
				addMiniMapPoint(enemy);
			}
			else if (enemyProperty.type == EnemyProperty.BIG_BOSS_BAD_GIRL)
			{
				spawnPoint = spawnPointList[getSpawnPointIndex(spawnPointList)].transform;
				enemy = ((GameObject)cacheOfBigBossBadGirl[i]).GetComponent<EnemyBigBossBadGirl>();
				addMiniMapPoint(enemy);
			}
			else if (enemyProperty.type == EnemyProperty.BIG_BOSS_UGLY_GUY)
			{
				spawnPoint = spawnPointList[getSpawnPointIndex(spawnPointList)].transform;
				enemy = ((GameObject)cacheOfBigBossUglyGuy[i]).GetComponent<EnemyBigBossUglyGuy>();
				addMiniMapPoint(enemy);
			}
			// Pooled objects are reused between waves, so each one is reset before it is placed
			// and given this group's power and speed.
			enemy.reset();
			enemy.transform.position = spawnPoint.position;
			enemy.setPower(enemyProperty.power);
			enemy.speed = enemyProperty.speed;
			
			// In the tagWaveBased mode on level 0, the first enemy is parked at a fixed spot with
			// the waiting status, and no enemy is sent to the target here; otherwise every enemy
			// heads for enemyTarget.
			if(GameManager.sharedInstance().gameLevel == 0 && GameManager.sharedInstance().gameType == "tagWaveBased")
			{
				if(i == 0)
				{
					enemy.gameObject.transform.position = new Vector3(-46.64271f, 0, 98.54028f);
					enemy.status = EnemyBase.EnemyStatus.waitting;
				}
			}
			else
				enemy.gotoTarget(enemyTarget.transform, true);
			
					
			arrayOfEnemies.Push(enemy.gameObject);
			yield return new WaitForSeconds(enemyCreationInterval);
			
		}
		// After the last enemy the smoke object is moved to y -10 over 5 seconds, and it is hidden
		// after 7 so the move has finished first.
		System.Collections.Hashtable moveArgs = new System.Collections.Hashtable();
		moveArgs.Add("y", -10);
		moveArgs.Add("time", 5);
		iTween.MoveTo(smokeSpawnPoint.gameObject, moveArgs);
		yield return new WaitForSeconds(7);
		smokeSpawnPoint.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns the earliest-released enemy whose status is running, or null when the list is empty
	/// or none is running.
	/// </summary>
	public EnemyBase getEnemy ()
	{
		for (int i = 0; i < arrayOfEnemies.length; i++)
		{	
			EnemyBase enemy = ((GameObject)arrayOfEnemies[i]).GetComponent<EnemyBase>();
			if (enemy.status == EnemyBase.EnemyStatus.running)
				return enemy;
		}
		return null;
	}

	/// <summary>
	/// Only the head of the active list needs a marker; this runs after a removal so the next enemy
	/// in line gets one if it had none.
	/// </summary>
	public void updateMinimapPoint ()
	{
		if(arrayOfEnemies.length>0)
		{
			EnemyBase enemy = ((GameObject)arrayOfEnemies[0]).GetComponent<EnemyBase>();
			if (enemy.minimapPoint == null)		
				addMiniMapPoint(enemy);
		}
		
	}

	/// <summary>
	/// After any RemoveAt the loop breaks, so at most one enemy leaves the list per call, the
	/// shifted indices are never walked, and the leaving enemy skips its own onFixedUpdate for this
	/// step.
	/// </summary>
	public void onFixedUpdate ()
	{
		for (int i = 0; i < arrayOfEnemies.length; i++)
		{		
			EnemyBase enemy = ((GameObject)arrayOfEnemies[i]).GetComponent<EnemyBase>();
			if (enemy.status == EnemyBase.EnemyStatus.onTarget)
			{	
				// Moving the enemy to y 99999 takes it out of play without deactivating it.
				var objPos = enemy.transform.position;
				objPos.y = 99999;
				enemy.transform.position = objPos;
				arrayOfEnemies.RemoveAt(i);
				// In the level 0 tagWaveBased mode an enemy that reaches the target is appended to
				// the end of the list, moved to the first spawn point and sent to the target
				// again, so it keeps looping.
				if(GameManager.sharedInstance().gameLevel == 0 && GameManager.sharedInstance().gameType == "tagWaveBased")
				{
					arrayOfEnemies.Add(enemy.gameObject);
					enemy.transform.position = WaveController.sharedInstance().spawnPoint[0].transform.position;
					enemy.gotoTarget(enemyTarget.transform, true);
				}
				
				// The second argument tells WaveController whether the enemy reached the target
				// (true) or died (false).
				WaveController.sharedInstance().checkWaveEnd(enemy.isBigBoss, true);
				updateMinimapPoint();
				break;
			}
			else if (enemy.status == EnemyBase.EnemyStatus.dead)
			{
				arrayOfEnemies.RemoveAt(i);
				enemy.removeFromScene();
				WaveController.sharedInstance().checkWaveEnd(enemy.isBigBoss, false);
				updateMinimapPoint();				
				break;
			}
			else if (enemy.status == EnemyBase.EnemyStatus.reborning)
			{
				// Any reborning enemy that is not a regular bad girl is cast to
				// EnemyBigBossBadGirl and takes its clone from the boss clone pool. No break
				// follows, so enemy.onFixedUpdate still runs for it this step.
				GameObject badGirlClone = null;
				if (enemy.type == EnemyBase.EnemyType.badGirl)
				{
					badGirlClone = (GameObject)cacheOfBadGirlClone[enemy.index];
					StartCoroutine((enemy as EnemyBadGirl).reborn(badGirlClone, particleBadGirlReborn, arrayOfEnemies));
				}
				else
				{					
					badGirlClone = (GameObject)cacheOfBigBossBadGirlClone[enemy.index];
					StartCoroutine((enemy as EnemyBigBossBadGirl).reborn(badGirlClone, particleBadGirlReborn, arrayOfEnemies));
				}
			}
			enemy.onFixedUpdate();
		}
	}
}
