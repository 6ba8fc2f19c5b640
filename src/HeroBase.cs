/*
 * Holds the behaviour shared by heroes. init attaches a pathfinding Seeker with modifiers and
 * parks the hero far away. gotoTarget requests a path, which the pathCreated callback stores.
 * onFixedUpdate, called per hero by HeroManager, walks the waypoints while the status is running
 * and checks at intervals whether the hero has stalled. setLevel derives power, getEnemy picks a
 * target within the subclass's range, and getHit plays a death sequence that ends in the dead
 * status the manager watches for.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Pathfinding;

public class HeroBase 
	: MonoBehaviour {
	public enum HeroStatus {
		idle,
		running,
		attacking,
		hitted,
		dying,
		dead,
		onTarget
	}	
	
	public enum HeroType {
		archer,
		sorceress
	}	
	
	public HeroType type = HeroType.archer;

	public string[] animationList;
	
	public HeroStatus status = HeroStatus.idle;
	
	public GameObject pivot;
	public GameObject[] dyingSound;
	public Transform bloodSpawnPoint;
	public GameObject shadow;
	public GameObject miniMapPoint;
	
	public float minAttackDistance; 
	public float maxAttackDistance;
	
	public EnemyBase enemyAttacked;
	
	public GameObject attackSoundPrefab;
	
	private int level = 0;
	private int power = 0;
	private float speed = 4;
	
	private int initialPower = 0;
	
	public Transform target = null;
	public bool simpleMove = false;
	
	//Index in manager
	public int index = 0;
	
	public GameObject skeletonPrefab;
	public GameObject firePrefab;
	
	private bool goingToTarget = false;
	
	private Array hitsArray = new Array();
	
	private bool onHeroDieExecuted = false;
	
	//Attributes for path calculation
	private Vector3 lastPosition;
	/// <summary>
	/// Tick counter for the stall check. At 0 the position is recorded; at 125 it is compared and
	/// reset to -1, so the increment brings it back to 0. Each check therefore looks 125 ticks
	/// back.
	/// </summary>
	private int checkStuckedCount = 0;
	private Path path;
	private Seeker seeker;
	/// <summary>
	/// A waypoint counts as reached once the hero is closer than this. With 3, a hero 2.5 units
	/// from waypoint 0 moves on to waypoint 1.
	/// </summary>
	public float nextWaypointDistance = 3;
	private int currentWaypoint = 0;
	private bool finished = false;
	private CharacterController characterController;
	/// <summary>
	/// Recorded in init so that reset can undo the x and z flattening done in getHit.
	/// </summary>
	private Vector3 ownScale;
	
	public virtual void init (int index) {
		this.index = index;
		ownScale = transform.localScale;
	
		gameObject.AddComponent(typeof(Seeker));
		seeker = gameObject.GetComponent(typeof(
		                                      Seeker
		                                      )) as Seeker;
		
		gameObject.AddComponent(typeof(AlternativePath));
		AlternativePath alternativePath = gameObject.GetComponent(
		                                                       typeof(AlternativePath)
		                                                       ) as AlternativePath;
		alternativePath.priority = 4;
		alternativePath.penalty = 10;
		alternativePath.randomStep = 3;
		
		gameObject.AddComponent(typeof(FunnelModifier));
		FunnelModifier funnelModifier = gameObject.GetComponent(
			typeof(FunnelModifier)
			) as FunnelModifier;
		funnelModifier.priority = 3;
		
		gameObject.AddComponent(typeof(SimpleSmoothModifier));
		SimpleSmoothModifier simpleSmoothModifier = gameObject.GetComponent(
		                                                        typeof(SimpleSmoothModifier)
		                                                        ) as SimpleSmoothModifier;
		// The three modifiers get priorities 4, 3 and 2 on this hero's own Seeker.
		simpleSmoothModifier.priority = 2;
		
		simpleSmoothModifier.maxSegmentLength = 0.2743957f;
		simpleSmoothModifier.iterations = 3;
		
		characterController = GetComponent(typeof(CharacterController)) as CharacterController;
		
		// The pooled hero is parked far from play until releaseHero moves it to the spawn point.
		gameObject.transform.position = new Vector3(99999, 99999, 99999);
	}
	
	public virtual void setPower (int power) {
		this.power = power;
		// initialPower keeps the value given here; setLevel changes power but never initialPower.
		initialPower = power;
	}
	/// <summary>
	/// Archers (any type other than sorceress) get power equal to the level, and sorceresses get
	/// level + 3. For example, level 4 gives 4 or 7. A level of 0 or below leaves power unchanged.
	/// </summary>
	public virtual void setLevel (int level) {
		this.level = level;
		
		if(type == HeroType.sorceress) {
			if(level == 1)
				power = 3;
			else if(level == 2)
				power = 4;
			else if(level == 3)
				power = 5;
			else if(level == 4)
				power = 6;
			else if(level == 5)
				power = 7;
			else if(level >= 6)
				power = level + 3;
		} else {
			if(level == 1)
				power = 1;
			else if(level == 2)
				power = 2;
			else if(level == 3)
				power = 3;
			else if(level == 4)
				power = 4;
			else if(level == 5)
				power = 5;
			else if(level >= 6)
				power = level;
		}
	}
	public virtual int getLevel () {
		return level;
	} 
	public virtual int getPower () {
		return power;
	}
	public virtual int getInitialPower () {
		return initialPower;
	}
	
	public virtual void onCreate () {
	}
	
	public virtual IEnumerator attackEnemy () {
		yield break;
	}
	
	/// <summary>
	/// The sequence takes about 12.8 s before the status is dead: 1 s in hitted, 1.2 s of falling
	/// fire, then 0.6 s of skeleton scaling, then 10 s of waiting.
	/// </summary>
	public virtual IEnumerator getHit () {
		status = HeroStatus.hitted;
		
		yield return new WaitForSeconds(1);
		
		Vector3 initialPosition = transform.position;
		// The fire starts at height 15 and drops onto the hero in 0.5 s.
		initialPosition.y = 15;
	
		GameObject fire = 
			(GameObject)Instantiate(firePrefab,
			                        initialPosition, 
			                        transform.rotation);
		
		iTween.MoveTo(fire, iTween.Hash("y", transform.position.y, 
		                                 "time", 0.5f,
		                             "easeType", iTween.EaseType.linear));
		
		yield return new WaitForSeconds(1.2f);
		
		status = HeroStatus.dying;
		
		GameObject skeleton = 
			(GameObject)Instantiate(skeletonPrefab, 
			                        transform.position, 
			                        transform.rotation);
		iTween.ScaleTo(skeleton, iTween.Hash("x", 2.5f, "z", 2.5f, 
		                                  "time", 0.25f,
		                                  "easeType", iTween.EaseType.linear));
		// The flattening to 0 on x and z stays until reset restores ownScale.
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "z", 0, 
		                                  "time", 0.25f,
		                                  "easeType", iTween.EaseType.linear));
		
		yield return new WaitForSeconds(0.6f);

		skeleton.animation.Play("Skeleton@Die");

		iTween.MoveTo(fire, iTween.Hash("y", -10, 
		                             "time", 0.5f,
		                             "easeType", iTween.EaseType.linear));
		
		Vector3 hiddenPosition = transform.position;
		hiddenPosition.y = 9999;
		// The hero is hidden by moving it to y 9999. The object stays active, so the pool can
		// release it again.
		transform.position = hiddenPosition;
		
		Destroy(fire, 10);
		Destroy(skeleton, 15);
		
		yield return new WaitForSeconds(10);

		iTween.MoveTo(skeleton, iTween.Hash("y",-4,
			"time",8,
			"easeType", iTween.EaseType.linear));
		
		// When HeroManager sees dead, it drops the hero from its released list, which frees the
		// hero for getFreeHero.
		status = HeroStatus.dead;
	}
	
	public virtual void reset () {
		// releaseHero calls this before every release, to clear tweens and state left over from
		// getHit and from earlier travel.
		iTween.Stop(gameObject);
		// A hero released again after its death sequence flattened it gets its own scale back.
		transform.localScale = ownScale;
		goingToTarget = false;
		onHeroDieExecuted = false;
		
		characterController.enabled = true;
		
		miniMapPoint.renderer.enabled = true;
		
		status = HeroStatus.idle;
	}
	
	//Pathfind movimentation
	public virtual void pathCreated (Path path ){
		// A path with an error is ignored, and any earlier path and waypoint index stay in place.
		if(!path.error) {
			this.path = path;
			currentWaypoint = 0;
			finished = false;
		}
	}
	
	public virtual IEnumerator gotoTarget (Transform target, bool simpleMove ) {
		// After a 0.1 s wait, the path is requested asynchronously. The status becomes running at
		// once, but followPath returns early until pathCreated has stored a path.
		yield return new WaitForSeconds(0.1f);
	
		this.target = target;
		this.simpleMove = simpleMove;
		
		seeker.StartPath(transform.position, target.position, pathCreated);
	
		status = HeroStatus.running;
		goingToTarget = true;
	}
	
	public virtual void checkIfStucked () {
		// Moving less than 1 unit across the 125-tick window counts as arrival. The onTarget
		// status is turned into idle by the manager, which lets the subclass start attacking.
		if(Vector3.Distance(lastPosition, transform.position) < 1) {
			status = HeroStatus.onTarget;
			
			finished = true;
			currentWaypoint = 0;
			
			stopFollowPath();
		}
	}
	
	public virtual void followPath () {
		if(path == null || finished)
			return;
		
		// Once every waypoint is passed, the hero arrives the same way as in the stall check.
		if(currentWaypoint >= path.vectorPath.Length) {
			status = HeroStatus.onTarget;
				
			finished = true;
			currentWaypoint = 0;
			
			stopFollowPath();
		}
		else {
			// SimpleMove takes a velocity in units per second and applies gravity. With speed 4
			// and a delta time of 0.02, it gets 4 × 0.02 × 30 = 2.4 units per second.
			if(simpleMove) {
				Vector3 dirVelocity = path.vectorPath[currentWaypoint] - transform.position;
				dirVelocity = dirVelocity.normalized;
				dirVelocity *= speed * Time.deltaTime*30;
				
				characterController.SimpleMove(dirVelocity);
			} else {
				// Without simpleMove, the hero steps speed × deltaTime toward the waypoint, for
				// example 0.08 units at a delta time of 0.02, ignoring collisions.
				transform.position = Vector3.MoveTowards(transform.position, 
			                                         path.vectorPath[currentWaypoint], 
			                                          Time.deltaTime * speed);
			}
			
			transform.LookAt(path.vectorPath[currentWaypoint]);
			
			if(Vector3.Distance(transform.position,path.vectorPath[currentWaypoint]) < nextWaypointDistance)
				currentWaypoint++;
		}
	}
	
	public virtual void addHit (int powerHit) {
		hitsArray.Push(powerHit);
	}
	
	public virtual void stopFollowPath () {
		goingToTarget = false;
	}
	public virtual void resumeFollowPath () {
		goingToTarget = true;
	}
	
	public virtual EnemyBase getEnemy () {
		// The 9999 start means an empty list, or one with no running enemy, fails the range check
		// and returns null.
		float distance = 9999;
		float aux = 0;
		EnemyBase result = null;
		
		for(var i = 0; i < GameManager.sharedInstance().enemyManager.getArrayOfEnemies().length; i++) {
			try {
				GameObject objectAux = GameManager.sharedInstance().enemyManager.getArrayOfEnemies()[i] 
					as GameObject;
				EnemyBase enemyAux = objectAux.GetComponent(typeof(EnemyBase)) as EnemyBase;
				
				if(enemyAux.status == EnemyBase.EnemyStatus.running) {
					aux = Vector3.Distance(objectAux.transform.position, transform.position);

					if(aux < distance) {
						result = enemyAux;
						distance = aux;
					}
				}
			} catch(System.Exception) {
				// Any exception during the scan, such as an entry without EnemyBase, ends the
				// whole search with null.
				return null;
			}
		}
		
		// Only the single nearest enemy is tested against the range. With a range of 3 to 20, a
		// nearest enemy at 2 units gives null even if another stands at 10.
		if(distance >= minAttackDistance && distance <= maxAttackDistance)
			return result;
		
		return null;
	}
	
	public virtual void onFixedUpdate () {
		if(status == HeroStatus.running && goingToTarget) {
			followPath();
			
			if(checkStuckedCount == 0) {
				lastPosition = transform.position;
			} else if(checkStuckedCount >= 125) {
				checkStuckedCount = -1;
				
				checkIfStucked();
			}
			
			checkStuckedCount++;
		}
	}
}
