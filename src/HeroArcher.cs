/*
 * Archer version of HeroBase. init sets three animation names and an attack range of 3 to 20
 * units. onFixedUpdate turns an idle or hit archer into an attacking one by starting attackEnemy,
 * which strikes the nearest running enemy in range and then sets the status back to idle.
 */
using UnityEngine;
using System.Collections;

public class HeroArcher 
	: HeroBase {

	// Use this for initialization
	public override void init (int index) {
		base.init(index);

		animationList = new string[3];
		animationList[0] = "Archer@Run";
		animationList[1] = "Archer@Idle";
		animationList[2] = "Archer@Attack";
	
		minAttackDistance = 3;
		maxAttackDistance = 20;
	
		// Children are found through this object's name, which HeroManager makes unique (Archer1
		// to Archer5) before it calls init.
		miniMapPoint = GameObject.Find(gameObject.name + "/MinimapPoint");
		pivot = GameObject.Find(gameObject.name + "/Mesh");
		shadow = GameObject.Find(gameObject.name + "/Shadow");
	}
	
	public override IEnumerator attackEnemy () {
		enemyAttacked = getEnemy();
		
		if(enemyAttacked) {
			gameObject.animation.CrossFade(animationList[2]);
			// The hit lands after a one-second wind-up, and 0.5 s more pass before idle. While a
			// target exists, the archer attacks about every 1.5 s.
			yield return new WaitForSeconds(1);

			Destroy(Instantiate(attackSoundPrefab, 
			                                transform.position, 
			                                transform.rotation), 2);

			enemyAttacked.addHit(getPower());
			enemyAttacked = null;
			
			yield return new WaitForSeconds(0.5f);
		}
		
		status = HeroStatus.idle;
	}
	
	public override void onFixedUpdate () {
		base.onFixedUpdate();
			
		switch(status) {
			case HeroStatus.running:
				gameObject.animation.CrossFade(animationList[0]);
				break;
		
			case HeroStatus.idle:
				// Setting attacking before the coroutine starts stops the next tick from launching
				// a second attack. With no enemy, attackEnemy sets idle at once, so the search
				// repeats each tick.
				status = HeroStatus.attacking;
				gameObject.animation.CrossFade(animationList[1]);
				StartCoroutine(attackEnemy());
				break;
			case HeroStatus.hitted:
				status = HeroStatus.attacking;
				gameObject.animation.CrossFade(animationList[1]);
				StartCoroutine(attackEnemy());
				break;
		}
	
		// The archer faces the enemy only while that enemy is running; enemyAttacked is cleared as
		// soon as the hit lands.
		if(enemyAttacked != null) {
			if(enemyAttacked.status == EnemyBase.EnemyStatus.running)
				transform.LookAt(enemyAttacked.gameObject.transform);
		}
	}
}
