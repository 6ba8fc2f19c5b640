/*
 * Keeps a minimap marker parented one unit below an enemy and removes it once the enemy is
 * missing, dead or on target.
 */
using System;
using UnityEngine;

[Serializable]
public class MinimapPointController : MonoBehaviour {

	public EnemyBase enemyHolder;
	
	public virtual void attchToHolder (EnemyBase enemy) {
		gameObject.SetActive(false);
		transform.parent = enemy.gameObject.transform;
		transform.localPosition = new Vector3(0, -1, 0);
		enemy.minimapPoint = this;
		enemyHolder = enemy;

		gameObject.SetActive(true);
	}

	public virtual void Update () {
		if ((enemyHolder == null) || (enemyHolder != null && (enemyHolder.status == EnemyBase.EnemyStatus.dead || enemyHolder.status == EnemyBase.EnemyStatus.onTarget))) {
			Destroy(gameObject);
			// Destroy takes effect at the end of the frame, so clearing the enemy's back reference
			// afterwards still runs.
			if (enemyHolder != null)
				enemyHolder.minimapPoint = null;
		}
	}
}
