/*
 * Fills animationList with run, hit and die clips at indices 0 to 2, which EnemyBase uses for hits
 * and death. It finds its pivot, shadow and blood spawn point as named children of its own object.
 * Each onFixedUpdate crossfades to the run clip while running.
 */
using UnityEngine;

[System.Serializable]
public class EnemyBigBossBigMustache : EnemyBase
{
    public override void init(int index)
    {
        base.init(index);

        animationList = new string[3];
        animationList[0] = "Mustache@Run";
        animationList[1] = "Mustache@Hit";
        animationList[2] = "Mustache@Die";
        
        this.pivot = GameObject.Find(gameObject.name + "/" + "Blade_Master_01_blade_master");
        this.shadow = GameObject.Find(gameObject.name + "/" + "Shadow");
        this.bloodSpawnPoint = GameObject.Find(gameObject.name + "/" + "BloodSpawnPoint").transform;
    }

    public override void onFixedUpdate()
    {
        base.onFixedUpdate();

        if (this.status == EnemyStatus.running)
            gameObject.animation.CrossFade(this.animationList[0]);
    }
}
