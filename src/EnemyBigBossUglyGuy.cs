/*
 * Adds a ranged attack to the base enemy. While it is running with attacks left, each
 * onFixedUpdate scans idle archers and sorceresses for the nearest one, and starts attackHero if
 * that hero is closer than 15 units. attackHero plays the attack clip, launches a fireball upward,
 * calls the hero's getHit and returns to running. Status stays at attacking through the 1 s
 * wind-up, which keeps new scans from starting while an attack is under way.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyBigBossUglyGuy : EnemyBase
{
    public GameObject   fireBallPrefab;

    public override void init(int index)
    {
        base.init(index);
        
        animationList = new string[4];
        animationList[0] = "UglyGuy@Run";
        animationList[1] = "UglyGuy@Hit";
        animationList[2] = "UglyGuy@Die";
        animationList[3] = "UglyGuy@Attack";

        this.pivot = GameObject.Find(gameObject.name + "/" + "group16/st1");
        this.shadow = GameObject.Find(gameObject.name + "/" + "Shadow");
        this.bloodSpawnPoint = GameObject.Find(gameObject.name + "/" + "BloodSpawnPoint").transform;
        this.magicSpawnPoint = GameObject.Find(gameObject.name + "/" + "MagicSpawnPoint").transform;

        // Range(1, 3) with ints gives 1 or 2 attacks for this life.
        this.attackCount = UnityEngine.Random.Range(1, 3);
    }
    
    public virtual IEnumerator attackHero()
    {
        // attacked is counted at the start, so the attackCount > attacked check in onFixedUpdate
        // already sees this attack.
        this.attacked++;
        this.status = EnemyStatus.attacking;
        gameObject.animation.CrossFade(animationList[3]);
        yield return new WaitForSeconds(1);

        GameObject fireBall = Instantiate(fireBallPrefab, transform.position, transform.rotation) as GameObject;
        // The fireball climbs to y = 15 over 0.5 s and is destroyed after 2 s.
        iTween.MoveTo(fireBall, iTween.Hash("y", 15, "time", 0.5f, "easeType", iTween.EaseType.linear));
        Destroy(fireBall, 2);
        StartCoroutine(attackedHero.getHit());

        this.status = EnemyStatus.running;
        // Clears the target, so the next scan chooses afresh.
        this.attackedHero = null;
    }

    private HeroBase attackedHero = null;
    
    private Transform    magicSpawnPoint;
    
    public virtual void distanceFromHero()
    {
        float distanceVisible = 15;

        // Starts above any real distance, so the first idle hero found is taken. Example: an idle
        // archer at 12 and an idle sorceress at 8 make the sorceress the target, and 8 < 15 starts
        // the attack.
        float distance      = 9999;
        float heroDistance = 0.0f;
        GameObject hero     = null;
        HeroBase obj        = null;
        foreach (GameObject archer in GameManager.sharedInstance().heroManager.getArrayOfArchers())
        {
            hero = archer;
            obj = hero.GetComponent(typeof(HeroBase)) as HeroBase;
            if (obj.status == HeroBase.HeroStatus.idle)
            {
                heroDistance = Vector3.Distance(hero.transform.position, transform.position);
                if (heroDistance < distance)
                {
                    attackedHero = obj;
                    distance = heroDistance;
                }
            }
        }
        
        
        foreach (GameObject sorceress in GameManager.sharedInstance().heroManager.getArrayOfSorceress())
        {
            hero = sorceress;
            obj = hero.GetComponent(typeof(HeroBase)) as HeroBase;
            if (obj.status == HeroBase.HeroStatus.idle)
            {
                heroDistance = Vector3.Distance(hero.transform.position, transform.position);
                if (heroDistance < distance)
                {
                    attackedHero = obj;
                    distance = heroDistance;
                }
            }
        }
        
        if (attackedHero != null && distance < distanceVisible)
            StartCoroutine(attackHero());
    }
    
    public override void onFixedUpdate()
    {
        base.onFixedUpdate();

        if (status == EnemyStatus.running)
        {
            gameObject.animation.CrossFade(animationList[0]);
            
            if (this.attackCount > this.attacked)
                this.distanceFromHero();
        }
    }   
}
