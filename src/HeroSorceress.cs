/*
 * Drives a ranged hero that repeatedly strikes the enemy returned by getEnemy with a lightning
 * bolt. On each fixed update, an idle or hit hero is switched to attacking and starts the
 * attackEnemy coroutine. That coroutine sets the status back to idle when it ends, so attacks
 * repeat in cycles of about 1.9 seconds.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class HeroSorceress : HeroBase
{
	public ParticleRenderer lightningBoltParticleRenderer;
	public LightningBolt lightningBolt;
	private GameObject spellSpawnPoint;
	/// <summary>
	/// Child objects are found by a path under this object's name, so each hero needs a distinct
	/// name in the scene.
	/// </summary>
	public override void init (int index)
	{
		base.init (index);
		animationList = new string[] {
			"Sorceress@Run",
			"Sorceress@Idle",
			"Sorceress@Attack"
		};
		minAttackDistance = 0;
		maxAttackDistance = 10;
		miniMapPoint = GameObject.Find (this.gameObject.name + "/MinimapPoint");
		pivot = GameObject.Find (this.gameObject.name + "/polySurface17");
		shadow = GameObject.Find (this.gameObject.name + "/Shadow");
		spellSpawnPoint = GameObject.Find (this.gameObject.name + "/SpellSpawnPoint");
	}

	public override IEnumerator attackEnemy ()
	{
		enemyAttacked = getEnemy ();
		if (enemyAttacked) {
			gameObject.animation.CrossFade (animationList [2]);
			yield return new WaitForSeconds (0.5f);

			GameObject.Destroy (Instantiate(attackSoundPrefab, transform.position, transform.rotation),2f);
			
			lightningBolt.target = enemyAttacked.gameObject.transform;
			lightningBoltParticleRenderer.enabled = true;

			enemyAttacked.addHit(this.getPower());

			enemyAttacked = null;
			yield return new WaitForSeconds (0.4f);
			lightningBoltParticleRenderer.enabled = false;
			yield return new WaitForSeconds (1f);
		}

		status = HeroStatus.idle;
	}

	public override void onFixedUpdate ()
	{
		base.onFixedUpdate ();
		if (status == HeroStatus.running)
			gameObject.animation.CrossFade (animationList [0]);
		else if (status == HeroStatus.idle || status == HeroStatus.hitted) {
			// Setting attacking before the coroutine starts stops later fixed updates from
			// starting a second one while it runs.
			status = HeroStatus.attacking;
			gameObject.animation.CrossFade (animationList [1]);
			StartCoroutine (attackEnemy ());
		}

		if (enemyAttacked != null)
			this.transform.LookAt (enemyAttacked.gameObject.transform);
	}
}
