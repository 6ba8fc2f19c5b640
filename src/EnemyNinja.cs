/*
 * Ninja enemy that, on init, sets its animation names and finds its body, blood spawn point and
 * shadow under its own object, and plays the run animation while running.
 */
using UnityEngine;

[System.Serializable]
public class EnemyNinja : EnemyBase
{
	public Material material;
	
	public override void init (int index)
	{
		base.init(index);
		animationList = new string[4];
		animationList[0] = "Ninja@Run";
		animationList[1] = "Ninja@Hit";
		animationList[2] = "Ninja@Die";
		animationList[3] = "Ninja@Idle";
		// These lookup paths start with this object's name, so each ninja's name must be unique.
		pivot = GameObject.Find(this.gameObject.name + "/rezhe_all/jioneGRP/spine1");
		bloodSpawnPoint = GameObject.Find(this.gameObject.name + "/rezhe_all/jioneGRP/BloodSpawnPoint").transform;
		shadow = GameObject.Find(this.gameObject.name + "/rezhe_all/jioneGRP/Shadow");
	}

	public override void onFixedUpdate ()
	{
		base.onFixedUpdate();
		if (status == EnemyStatus.running)
		{
			this.gameObject.animation.CrossFade(animationList[0]);
		}
	}
}
