/// <summary>
/// Turns a placed bomb into a proximity mine. Each fixed step a counter advances, and after about
/// 26 steps the bomb checks every running enemy. Enemies close to the bomb are collected, but only
/// while the object named "Wushi" is at least maximalRange away. If any enemy was collected, the
/// bomb spawns an explosion, spreads its power over those enemies in order, clears the list and
/// destroys itself.
/// </summary>
[System.Serializable]
public class BombController : UnityEngine.MonoBehaviour {
    private float fightDistance;
    private UnityEngine.GameObject attackedNinja;
    private int distanceCheckController;
    private UnityScript.Lang.Array enemyArray;
    public int maximalRange;
    public int power;
    public UnityEngine.GameObject explosionPrefab;
    private UnityEngine.GameObject player;
    private int count;
    public BombController()
    {
        this.enemyArray = new UnityScript.Lang.Array();
        this.maximalRange = 3;
        this.power = 12;
    }
    public virtual void Start()
    {
        this.player = UnityEngine.GameObject.Find("Wushi");
    }
    
    public virtual void distanceFromEnemy()
    {
        // This is measured once per check; while the player stands closer than maximalRange, no
        // enemy is collected.
        float playerDistance = UnityEngine.Vector3.Distance(this.player.transform.position, this.transform.position);
        int range = this.maximalRange;
        System.Collections.IEnumerator enemies = GameManager.sharedInstance().enemyManager.getArrayOfEnemies().GetEnumerator();
        while (enemies.MoveNext())
        {
            UnityEngine.GameObject enemyObject = (UnityEngine.GameObject) enemies.Current;
            EnemyBase enemy = (EnemyBase) enemyObject.GetComponent(typeof(EnemyBase));
            if (enemy.status == EnemyBase.EnemyStatus.running)
            {
                this.fightDistance = UnityEngine.Vector3.Distance(enemyObject.transform.position, this.transform.position);
                // The range starts at maximalRange and widens by 2 after the first enemy is added.
                // With the default of 3, the first enemy must be under 3 away and any later one
                // under 5.
                if (this.fightDistance < range && playerDistance >= this.maximalRange)
                {
                    if (this.enemyArray.length == 0)
                    {
                        range += 2;
                    }
                    this.enemyArray.Push(enemy);
                }
            }
        }
        if (this.enemyArray.length > 0)
        {
            UnityEngine.Object.Instantiate(this.explosionPrefab, this.transform.position, this.transform.rotation);
            // Power is handed out in list order. With power 12 and enemies of power 5 and 10, the
            // first takes 5, leaving 7. The second is not below 7, so it takes the remaining 7 and
            // the loop stops.
            int remainingPower = this.power;
            System.Collections.IEnumerator hitEnemies = this.enemyArray.GetEnumerator();
            while (hitEnemies.MoveNext())
            {
                EnemyBase enemy = (EnemyBase) hitEnemies.Current;
                if (enemy.getPower() < remainingPower)
                {
                    enemy.addHit(enemy.getPower());
                    remainingPower -= enemy.getPower();
                }
                else
                {
                    // An enemy whose power equals what is left lands here too: it takes the rest
                    // and the loop ends.
                    if (remainingPower > 0)
                    {
                        enemy.addHit(remainingPower);
                        break;
                    }
                }
            }
            // The list is only emptied here. Enemies that pass in one check therefore stay
            // collected only if that check fires.
            this.enemyArray.Clear();
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
    
    public virtual void FixedUpdate()
    {
        // The count starts at 0, so the first check runs on the 27th step. After a check the count
        // restarts at 1, so later checks come every 26 steps.
        if (this.count > 25)
        {
            this.count = 0;
            this.distanceFromEnemy();
        }
        this.count++;
    }
    
    public virtual void Main()
    {
        return;
    }
    
}
