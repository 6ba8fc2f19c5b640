/*
 * Keeps two pools of prebuilt heroes and tracks which of them are out. releaseHero picks a pooled
 * hero that is not released, resets it, and places it at the spawn point, shifting every other
 * hero 3 units on x. It then starts the hero's path to heroTarget and records it as released.
 * onFixedUpdate advances every released hero, turns arrival into idle and removes dead heroes,
 * which makes them free again.
 */
using UnityEngine;

using UnityScript.Lang;

/// <summary>
/// Pools five archers and five sorceresses at Awake and releases a free one to the spawn point.
/// </summary>
public class HeroManager
	: MonoBehaviour {
    #region Instance
    [System.NonSerialized]
	private static HeroManager instance;	
    #endregion
		
	//Objects
	public GameObject archerPrefab;
	public GameObject sorceressPrefab;
	
	public GameObject[] archerDyingSounds;
	public GameObject[] sorceressDyingSounds;

	//Array to storage Heros
	private Array arrayOfArchers = new Array();
	private Array arrayOfSorceress = new Array();
	
	//Array to cache Heros
	private Array cacheOfArchers = new Array();
	private Array cacheOfSorceress = new Array();
	
	//Spawn Point and target Index
	public GameObject heroTarget;
	public Transform heroSpawnPoint;
	private int spawnPointIndex = 0;
	/// <summary>
	/// The pool size per type, which also bounds how many heroes of a type can be out at once.
	/// </summary>
	private int maxHeroNumber = 5;
	
	/// <summary>
	/// Flips between 3 and 0 on each release, so consecutive heroes stand side by side. The first
	/// release gets +3.
	/// </summary>
	private int releaseOffsetX = 0;
	
	#region Methods
	
	#region Unity Delegates
	
	public virtual void Awake (){
		instance = this;
		
		initCacheOfArchers();
		initCacheOfSorceress();
	}
	
	#endregion
	
	#region Public Methods
	public static HeroManager sharedInstance () {
		return instance;
	}
	
	//getters, setters, is functions
	public virtual Array getArrayOfArchers () {
		return arrayOfArchers;
	}
	
	public virtual Array getArrayOfSorceress () {
		return arrayOfSorceress;
	}
	#endregion

	public virtual void  initCacheOfArchers (){
		for (var i = 0; i < maxHeroNumber; i++) {
			GameObject go = (GameObject) Instantiate (archerPrefab, Vector3.zero, Quaternion.identity);
		
			// The name is set before init because HeroArcher.init finds child objects through it.
			go.name = "Archer" + (i + 1);
		
			HeroArcher heroArcher = (HeroArcher)go.GetComponent(typeof(HeroArcher));
			heroArcher.init(i);
			heroArcher.dyingSound = archerDyingSounds;
		
			cacheOfArchers.Push(go);
		}
	}

	public virtual void  initCacheOfSorceress (){
		for (var i = 0; i < maxHeroNumber; i++) {
			GameObject go = (GameObject) Instantiate (sorceressPrefab, Vector3.zero, Quaternion.identity);
		
			// As with archers, the unique name is assigned before init runs.
			go.name = "Sorceress" + (i + 1);

			HeroSorceress heroSorceress = (HeroSorceress)go.GetComponent(typeof(HeroSorceress));
			heroSorceress.init(i);
			heroSorceress.dyingSound = sorceressDyingSounds;
	
			cacheOfSorceress.Push(go);
		}
	}

	/// <summary>
	/// The first cached hero that is not released: a dead hero has left the released array
	/// (updateArchers, updateSorceress), so it can be released again.
	/// </summary>
	private GameObject getFreeHero (Array cache, Array released) {
		for (var i = 0; i < cache.length; i++) {
			var free = true;
			for (var j = 0; j < released.length; j++)
				if (released[j] == cache[i])
					free = false;
			if (free)
				return cache[i] as GameObject;
		}
		// Null when every pooled hero is out; releaseHero uses the result without a check.
		return null;
	}

	/// <summary>
	/// Takes a cached hero that is not out; the caller keeps the released count under the cap of
	/// at most five.
	/// </summary>
	public virtual void  releaseHero (HeroBase.HeroType heroType, int level){
		HeroBase heroBase = null;
	
		if(heroType == HeroBase.HeroType.archer) {
			heroBase = (HeroArcher)getFreeHero(cacheOfArchers, arrayOfArchers).GetComponent(typeof(HeroArcher));
			heroBase.setLevel(level);
		} else if(heroType == HeroBase.HeroType.sorceress) {
			heroBase = (HeroSorceress)getFreeHero(cacheOfSorceress, arrayOfSorceress).GetComponent(typeof(HeroSorceress));
			heroBase.setLevel(level);
		} 
		
		// Resetting before positioning restores the scale and idle status of a hero that is coming
		// back from getHit.
		heroBase.reset();
		
		heroBase.transform.position = heroSpawnPoint.position;
		
		if (releaseOffsetX == 0)
						releaseOffsetX = 3;
		else 
						releaseOffsetX = 0;

		Vector3 releasePosition = heroBase.transform.position;
		releasePosition.x = heroBase.transform.position.x + releaseOffsetX;
		heroBase.transform.position = releasePosition;

		//Add hero to pathfing movimentation
		StartCoroutine(heroBase.gotoTarget(heroTarget.transform, true));
		
		// Adding the hero to the released array makes onFixedUpdate drive it and makes getFreeHero
		// skip it.
		if(heroType == HeroBase.HeroType.archer)
			arrayOfArchers.Push(heroBase.gameObject);
		else if(heroType == HeroBase.HeroType.sorceress)
			arrayOfSorceress.Push(heroBase.gameObject);
	}
	
	public virtual void  updateArchers (){
		// Each released hero's tick logic runs first, then its status is read. onTarget becomes
		// idle, and dead removes the entry. The i-- keeps the loop on the element that shifted
		// down: removing index 1 of 3 moves the old index 2 to index 1.
		for(var i = 0; i < arrayOfArchers.length; i++) {
			HeroBase heroAux = (arrayOfArchers[i] as GameObject).GetComponent(typeof(HeroBase)) as HeroBase;
			
			heroAux.onFixedUpdate();
		
			if(heroAux.status == HeroBase.HeroStatus.onTarget) {
				heroAux.status = HeroBase.HeroStatus.idle;
			} else if(heroAux.status == HeroBase.HeroStatus.dead) {
				arrayOfArchers.RemoveAt(i);
				
				i--;
				
				GameManager.sharedInstance().itemsController.updateHerosLabel();
			}
		}
	}
	
	public virtual void  updateSorceress (){
		// The same loop as updateArchers, applied to released sorceresses.
		for(var i = 0; i < arrayOfSorceress.length; i++) {
			HeroBase heroAux = (arrayOfSorceress[i] as GameObject).GetComponent(typeof(HeroBase)) as HeroBase;
			
			heroAux.onFixedUpdate();
			
			if(heroAux.status == HeroBase.HeroStatus.onTarget) {
				heroAux.status = HeroBase.HeroStatus.idle;
			} else if(heroAux.status == HeroBase.HeroStatus.dead) {
				arrayOfSorceress.RemoveAt(i);
				
				i--;

				GameManager.sharedInstance().itemsController.updateHerosLabel();
			}
		}
	}
	
	public virtual void  onFixedUpdate () {
		// Archers are updated before sorceresses on each tick.
		updateArchers();
		updateSorceress();
	}
	
	public virtual void destroyObjects () {
		GameObject go = null;
		
		// Every pooled hero, released or not, is destroyed by emptying both caches from the front.
		while(cacheOfArchers.length > 0) {
			go = (GameObject)cacheOfArchers[0];
			cacheOfArchers.RemoveAt(0);			
			
			Destroy(go);
		}
		
		while(cacheOfSorceress.length > 0) {
			go = (GameObject)cacheOfSorceress[0];
			cacheOfSorceress.RemoveAt(0);			
			
			Destroy(go);
		}		
		
		cacheOfArchers.Clear();
		cacheOfSorceress.Clear();
	}
	
	#endregion
}
