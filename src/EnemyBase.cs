/*
 * Drives a pathfinding enemy. init attaches a Seeker and three path modifiers. gotoTarget requests
 * a path, and its callback pathCreated stores the result. onFixedUpdate starts hit processing and,
 * while status is running and goingToTarget is set, steps along the path with followPath. Damage
 * goes through addHit into a queue that processHits feeds to getHit, which lowers power and leads
 * to onDie or, for the bad-girl types, a one-time second life; reset restores the per-spawn flags
 * so the object can be reused.
 */
using System;
using UnityEngine;
using System.Collections;
using Pathfinding;

[Serializable]
public class EnemyBase : MonoBehaviour
{
    [Serializable]
    public enum EnemyType
    {
        // Small
        whiteNinja, // 0
        redNinja, // 1
        blackNinja, // 2
        bigMustache, // 3
        badGirl, // 4
        
        // Big
        bigBossBigMustache, // 5
        bigBossBadGirl, // 6
        bigBossUglyGuy, // 7
    }
    
    [Serializable]
    public enum EnemyStatus
    {
        idle, // 0
        attacking, // 1
        waitting, // 2
        running, // 3
        hitted, // 4
        dying, // 5
        dead, // 6
        reborning, // 7
        
        onTarget // 8
    }

    public EnemyType    type;

    public String[] animationList;
    public Vector3  position;
    /// <summary>
    /// Current hit points, changed only by setPower and getHit; a value below 1 means the enemy is
    /// dying or dead.
    /// </summary>
    private int      power;
    private int      initialPower;
    public float    speed;
    /// <summary>
    /// Shared state read across the class: getHit and processHits act only in running or waitting,
    /// followPath only advances in running, and reaching the last waypoint sets onTarget.
    /// </summary>
    public EnemyStatus  status = EnemyStatus.idle;

    // Common resources.
    public GameObject[] bloodPrefab;
    public GameObject pivot;
    public bool     isBigBoss;
    public GameObject[] dyingSound;
    
    public Transform    bloodSpawnPoint;

    public GameObject   shadow;
    public Transform    target;
    
    /// <summary>
    /// Gates followPath in onFixedUpdate; stopFollowPath and resumeFollowPath toggle it without
    /// dropping the stored path or waypoint index.
    /// </summary>
    private bool goingToTarget;
    
    /// <summary>
    /// Expects a CharacterController already on the object, since it is fetched rather than added
    /// here.
    /// </summary>
    public virtual void init(int index)
    {
        this.index      = index;
        
        this.gameObject.AddComponent(typeof(Seeker));
        this.seeker     = this.gameObject.GetComponent(typeof(Seeker)) as Seeker;
        
        this.gameObject.AddComponent(typeof(AlternativePath));
        AlternativePath altPath = this.gameObject.GetComponent(typeof(AlternativePath)) as AlternativePath;
        // Priorities 4, 3 and 2 order the alternative-path, funnel and smoothing modifiers
        // relative to each other.
        altPath.priority = 4;
        altPath.penalty = 10;
        altPath.randomStep = 3;
        
        this.gameObject.AddComponent(typeof(FunnelModifier));
        FunnelModifier funnel = this.gameObject.GetComponent(typeof(FunnelModifier)) as FunnelModifier;
        funnel.priority = 3;
        
        this.gameObject.AddComponent(typeof(SimpleSmoothModifier));
        SimpleSmoothModifier simpleSmooth = this.gameObject.GetComponent(typeof(SimpleSmoothModifier)) as SimpleSmoothModifier;
        simpleSmooth.priority = 2;
        simpleSmooth.maxSegmentLength = 0.2743957f;
        simpleSmooth.iterations = 3;
        
        this.characterController = this.gameObject.GetComponent(typeof(CharacterController)) as CharacterController;
        
        // Moves the object to (99999, 99999, 99999), one axis per assignment, each step keeping
        // the other two coordinates from the step before.
        this.gameObject.transform.position = new Vector3(99999, gameObject.transform.position.y, this.gameObject.transform.position.z);
        this.gameObject.transform.position = new Vector3(gameObject.transform.position.x, 99999, this.gameObject.transform.position.z);
        this.gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 99999);
    }
    
    public virtual void removeFromScene()
    {
        // Sinks the enemy straight down to y = -5 over 10 seconds at constant speed, keeping its
        // current x and z.
        iTween.MoveTo(gameObject, iTween.Hash("x", transform.position.x, "y", -5, "z", transform.position.z, "easeType", iTween.EaseType.linear, "time", 10));
    }
    
    public virtual void setPower(int power)
    {
        // Both values start equal; getHit lowers only power, so initialPower keeps the spawn
        // value.
        this.power = this.initialPower = power;
    }
    
    public virtual int getPower()
    {
        return(power);
    }
    
    public virtual int getInitialPower()
    {
        return(initialPower);
    }
    
    public virtual void onCreate()
    {
    }

    /// <summary>
    /// Yields nothing here; being virtual, a subclass can supply its own behaviour.
    /// </summary>
    public virtual IEnumerator reborn(GameObject clone, GameObject particlePrefab, UnityScript.Lang.Array arrayOfEnemies)
    {
        yield break;
    }

    public CharacterController  characterController;
    /// <summary>
    /// Ensures onDie is started at most once per life; reset clears it.
    /// </summary>
    private bool                 onEnemyDieExecuted = false;

    public virtual IEnumerator onDie()
    {
        // Without a shared GameManager the coin and death notification are skipped, but the
        // controller, die clip and dead status still apply.
        if(GameManager.sharedInstance() != null)
        {
            if (!this.isBigBoss)
                GameManager.sharedInstance().createCoin(this.gameObject.transform);

            GameManager.sharedInstance().onEnemyDie(this);
        }

        characterController.enabled = false;
        // animationList[2] is the die clip, as the subclasses' init methods fill it.
        gameObject.animation.CrossFade(animationList[2]);
        // dead is set only after 1.5 s; until then status keeps the hitted value getHit gave it,
        // so no further hits are taken.
        yield return new WaitForSeconds(1.5f);
        status = EnemyStatus.dead;
    }
    
    public virtual void reset()
    {
        // Stops any iTween on the object, such as the sink from removeFromScene, before the enemy
        // is reused.
        iTween.Stop(this.gameObject);
        this.goingToTarget = false;
        this.onEnemyDieExecuted = false;

        characterController.enabled = true;
        secondLife = false;
        status = EnemyStatus.idle;
        // Random.Range with int bounds excludes the upper bound, so this yields 1 or 2.
        attackCount = UnityEngine.Random.Range(1, 3);
        attacked = 0;
    }
    
    private Path                 path;
    private Seeker               seeker;
    public float                nextWaypointDistance = 3;
    /// <summary>
    /// Index into path.vectorPath of the waypoint currently being approached.
    /// </summary>
    private int                  currentWaypoint = 0;
    /// <summary>
    /// Set when the path is completed or cancelled; followPath does nothing while it is true.
    /// </summary>
    private bool                 finished;
    public bool                 simpleMove; // If true, will use SimpleMove

    /// <summary>
    /// Seeker callback; a path with an error is ignored, leaving any previous path and waypoint
    /// index in place.
    /// </summary>
    public virtual void pathCreated(Path path)
    {
        if (!path.error)
        {
            this.path       = path; 
            currentWaypoint = 0;
            this.finished   = false;
        }
    }
    
    public virtual void gotoTarget(Transform target, bool simpleMove)
    {
        this.target = target;
        this.simpleMove = simpleMove;
        // The search completes later through pathCreated, but status becomes running at once;
        // until a path arrives, followPath returns without moving.
        seeker.StartPath(transform.position, target.position, new OnPathDelegate(pathCreated));
        this.status = EnemyStatus.running;
        this.goingToTarget = true;
    }
    
    public virtual void cancelFollowPath()
    {
        this.status = EnemyStatus.idle;

        // Because finished stays true, a later resumeFollowPath does not restart this path; a new
        // gotoTarget is needed.
        finished = true;
        currentWaypoint = 0;
        stopFollowPath();
    }
    
    public virtual void followPath()
    {
        if (path == null || this.finished) return;
        
        // The index has passed the last waypoint, so the enemy is on target and path following
        // stops.
        if (currentWaypoint >= path.vectorPath.Length)
        {
            this.status = EnemyStatus.onTarget;
            
            finished = true;
            currentWaypoint = 0;
            stopFollowPath();
        }
        else
        {
            if (simpleMove)
            {
                Vector3 dir = (path.vectorPath[currentWaypoint]-transform.position).normalized;
                // Example: speed 2 and deltaTime 0.02 give a velocity of magnitude 1.2, which
                // SimpleMove treats as units per second, adding gravity.
                dir *= speed * Time.deltaTime * 30.0f;
                characterController.SimpleMove(dir);
            }
            else
            {
                // Moves at most speed × deltaTime toward the waypoint and never overshoots it.
                transform.position = Vector3.MoveTowards(transform.position, path.vectorPath[currentWaypoint], Time.deltaTime*speed);
            }
            transform.LookAt(path.vectorPath[currentWaypoint]);
            
            // A waypoint counts as reached within nextWaypointDistance (default 3); at 2.5 units
            // away, for example, the next call aims at the following waypoint.
            if (Vector3.Distance(transform.position,path.vectorPath[currentWaypoint]) < nextWaypointDistance)
                ++currentWaypoint;
        }
    }
    
    /// <summary>
    /// Pending damage values, consumed front first by processHits.
    /// </summary>
    private UnityScript.Lang.Array    hitsArray = new UnityScript.Lang.Array();
    /// <summary>
    /// attackCount is the number of attacks allowed this life and attacked the number made so far;
    /// reset sets them to 1 or 2 and to 0.
    /// </summary>
    public int      attackCount;
    public int      attacked;
    
    /// <summary>
    /// Queues the damage instead of applying it, so hits that arrive in another state wait until
    /// the enemy is running or waitting.
    /// </summary>
    public virtual void addHit(int powerHit)
    {
        this.hitsArray.Push(powerHit);
    }
    
    /// <summary>
    /// Each onFixedUpdate call starts another instance of this loop. Each pass takes at most one
    /// hit from the front, then waits 0.05 s. Because getHit switches status to hitted, later hits
    /// stay queued until status returns to running.
    /// </summary>
    public virtual IEnumerator processHits()
    {
        while (this.hitsArray.length > 0)
        {
            if (this.status == EnemyStatus.running || this.status == EnemyStatus.waitting)
            {
                StartCoroutine(getHit((int)this.hitsArray[0]));
                this.hitsArray.RemoveAt(0);
            }
            // A dying or arrived enemy discards all remaining queued hits, which also ends the
            // loop.
            if (this.power < 1 || this.status == EnemyStatus.onTarget)  this.hitsArray.Clear();
            yield return new WaitForSeconds(0.05f);
        }
    }
    
    /// <summary>
    /// Example: power 10 and damage 4 leave 6; the hit clip plays and after 0.25 s status is
    /// running again. With power 3, the result of -1 goes to death handling.
    /// </summary>
    public virtual IEnumerator getHit(int damage)
    {
        if (this.status == EnemyStatus.running || this.status == EnemyStatus.waitting)
        {
            this.status = EnemyStatus.hitted;
            GameObject bloodSplah = Instantiate(bloodPrefab[0], this.bloodSpawnPoint.position, this.bloodSpawnPoint.rotation) as GameObject;
            bloodSplah.transform.parent = this.pivot.transform;
            Destroy(bloodSplah, 3);

            // Picks a dying-sound index from 0 to Length - 1; the array needs at least one entry.
            int index = UnityEngine.Random.Range(0, 1000000) % this.dyingSound.Length;
            Destroy(Instantiate(dyingSound[index], this.gameObject.transform.position, this.gameObject.transform.rotation), 2);

            this.power -= damage;
            this.gameObject.animation.Play(animationList[1]);
            // onEnemyDieExecuted keeps a later fatal hit from starting onDie a second time.
            if (this.power < 1 && !this.onEnemyDieExecuted) 
            {
                // Both bad-girl types survive their first fatal hit: they stop path following,
                // play the die clip and after 1 s enter reborning. The next fatal hit after that
                // runs onDie.
                if ((this.type == EnemyType.badGirl || this.type == EnemyType.bigBossBadGirl))
                {
                    if (!this.secondLife)
                    {
                        this.secondLife = true;
                        stopFollowPath();
                        gameObject.animation.CrossFade(animationList[2]);
                        yield return new WaitForSeconds(1);
                        this.status = EnemyStatus.reborning;
                    }
                    else 
                    {
                        this.onEnemyDieExecuted = true;
                        StartCoroutine(onDie());
                    }
                }
                else
                {
                    this.onEnemyDieExecuted = true;
                    StartCoroutine(onDie());
                }
            }
            else 
            {
                yield return new WaitForSeconds(0.25f);
                this.status = EnemyStatus.running;
            }
        }       
    }
    
    /// <summary>
    /// Pauses path following without clearing path, finished or currentWaypoint, so
    /// resumeFollowPath continues from the same waypoint.
    /// </summary>
    public virtual void stopFollowPath()
    {
        goingToTarget = false;
    }
    
    public virtual void resumeFollowPath()
    {
        goingToTarget = true;
    }

    // For bad girl
    public bool secondLife = false;

    public int index;
    public MinimapPointController minimapPoint;
    
    /// <summary>
    /// Starts a processHits loop on every call, then advances along the path only while running
    /// with goingToTarget set.
    /// </summary>
    public virtual void onFixedUpdate()
    {
        StartCoroutine(processHits());

        if (status == EnemyStatus.running && goingToTarget)
            followPath();
    }
}
