/// <summary>
/// Makes an enemy type with its own animation names and body parts. init finds its pivot, shadow
/// and blood spawn point by path under its own object's name. Each fixed step replays the run
/// animation while it is running. reborn is a coroutine that turns one enemy into two half-strength
/// ones. It plays a smoke effect and scale tweens, sends both back toward the target, and only then
/// adds the clone to the enemy list passed in.
/// </summary>
[System.Serializable]
public class EnemyBadGirl : EnemyBase {
    public EnemyBadGirl()
    {
    }
    public override void init(int index)
    {
        // The base init runs first, so the names and objects set below replace whatever it left.
        base.init(index);
        this.animationList = new string[4];
        this.animationList[0] = "BadGirl@Run";
        this.animationList[1] = "BadGirl@Hit";
        this.animationList[2] = "BadGirl@Die";
        this.animationList[3] = "BadGirl@Reborn";
        // These lookups are built from the object's own name, so that name must lead only to this
        // enemy's hierarchy. If BloodSpawnPoint is missing, reading .transform on the null result
        // throws.
        this.pivot = UnityEngine.GameObject.Find(this.gameObject.name + "/group4/Group/Main/DeformationSystem/Root_M");
        this.shadow = UnityEngine.GameObject.Find(this.gameObject.name + "/Shadow");
        this.bloodSpawnPoint = UnityEngine.GameObject.Find(this.gameObject.name + "/BloodSpawnPoint").transform;
    }
    public override void onFixedUpdate()
    {
        base.onFixedUpdate();
        if ((base.status == EnemyBase.EnemyStatus.running))
        {
            // Cross-fading to the clip that is already playing keeps it running, so calling this
            // every step is harmless.
            this.gameObject.animation.CrossFade(this.animationList[0]);
            return;
        }
        return;
    }
    
    public override System.Collections.IEnumerator reborn(UnityEngine.GameObject clone, UnityEngine.GameObject particleRendererPrefab, UnityScript.Lang.Array arrayOfEnemies)
    {
        this.status = EnemyBase.EnemyStatus.idle;
        // Integer halving: an initial power of 7 gives 3. The clone copies this halved value
        // later, so both halves end with equal power.
        this.setPower(this.getInitialPower() / 2);
        EnemyBadGirl enemyBadGirlClone = (EnemyBadGirl) clone.GetComponent(typeof(EnemyBadGirl));
        UnityEngine.Vector3 position = this.transform.position;
        position.y = 0.5f;
        UnityEngine.GameObject smoke = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(particleRendererPrefab, position, UnityEngine.Quaternion.identity);
        // Timeline: a 0.3 s wait, then a 0.5 s shrink to scale 10 within a 0.7 s wait. Next both
        // enemies grow to 30 over 0.5 s, then the smoke sinks. About 1.5 s pass before both move
        // again.
        yield return new UnityEngine.WaitForSeconds(0.3f);
        Boo.Lang.Hash shrinkArgs = new Boo.Lang.Hash();
        shrinkArgs.Add("x", 10);
        shrinkArgs.Add("y", 10);
        shrinkArgs.Add("z", 10);
        shrinkArgs.Add("time", 0.5f);
        iTween.ScaleTo(this.gameObject, shrinkArgs);
        yield return new UnityEngine.WaitForSeconds(0.7f);
        this.gameObject.animation.CrossFade(this.animationList[0]);
        // The clone is reset and set to scale 10 so it matches the shrunk original before both
        // grow together.
        enemyBadGirlClone.reset();
        clone.animation.CrossFade(this.animationList[0]);
        enemyBadGirlClone.transform.localScale = new UnityEngine.Vector3(10, 10, 10);
        enemyBadGirlClone.speed = this.speed;
        enemyBadGirlClone.secondLife = true;
        position = this.transform.position;
        // With int arguments, Range excludes the upper bound, so each offset is only -1 or 0.
        position.x = position.x + UnityEngine.Random.Range(-1, 1);
        position.z = position.z + UnityEngine.Random.Range(-1, 1);
        enemyBadGirlClone.transform.position = position;
        enemyBadGirlClone.setPower(this.getPower());
        Boo.Lang.Hash growArgs = new Boo.Lang.Hash();
        growArgs.Add("x", 30);
        growArgs.Add("y", 30);
        growArgs.Add("z", 30);
        growArgs.Add("time", 0.5f);
        iTween.ScaleTo(this.gameObject, growArgs);
        Boo.Lang.Hash cloneGrowArgs = new Boo.Lang.Hash();
        cloneGrowArgs.Add("x", 30);
        cloneGrowArgs.Add("y", 30);
        cloneGrowArgs.Add("z", 30);
        cloneGrowArgs.Add("time", 0.5f);
        iTween.ScaleTo(clone, cloneGrowArgs);
        yield return new UnityEngine.WaitForSeconds(0.5f);
        Boo.Lang.Hash sinkArgs = new Boo.Lang.Hash();
        sinkArgs.Add("x", position.x);
        sinkArgs.Add("y", -5);
        sinkArgs.Add("z", position.z);
        sinkArgs.Add("time", 0.5f);
        iTween.MoveTo(smoke, sinkArgs);
        // The smoke sinks to y -5 and is destroyed 6 seconds later.
        UnityEngine.Object.Destroy(smoke, 6);
        this.gotoTarget(this.target, this.simpleMove);
        enemyBadGirlClone.gotoTarget(this.target, this.simpleMove);
        // The clone joins the list only after the animation, so code reading that list does not
        // see it during the split.
        arrayOfEnemies.Push(clone);
    }
    
}
