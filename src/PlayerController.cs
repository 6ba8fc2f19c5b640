using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hero: steered by the HUD joypad, strikes the nearest enemy in sword range while standing,
/// picks up tapped gems and new items and reports the tutorial checkpoints it walks into.
/// </summary>
[Serializable]
public class PlayerController : MonoBehaviour
{
	[NonSerialized]
	public static int IDLE = 0;
	[NonSerialized]
	public static int RUNNING = 1;
	[NonSerialized]
	public static int ATTACKING = 2;

	public int status;
	public GameObject joypad;
	public float speed;
	public float attackInterval;
	public CharacterController characterController;
	public Animation wushiAnimation;
	public string[] animationList;

	private int swordPower;
	private bool steering;
	private bool attacking;
	private Vector3 joypadOrigin;
	private Vector3 direction;
	private List<string> checkpointsReached = new List<string>();

	public PlayerController ()
	{
		speed = 8;
		attackInterval = 0.5f;
		swordPower = 1;
		// Clip names by index: 0 run, 1 idle, 2 attack.
		animationList = new string[] {"Wushi@Run", "Wushi@Idle", "Wushi@Attack"};
	}

	/// <summary>
	/// Sword power follows the level as archer power does; level 0 or below leaves it unchanged.
	/// </summary>
	public virtual void updateSwordPower (int level)
	{
		if (level > 0)
			swordPower = level;
	}

	public virtual void onTouchJoypad (RaycastHit hit, Vector3 position)
	{
		string tag = hit.transform.tag;
		if (hit.transform.Equals(joypad.transform)) {
			steering = true;
			joypadOrigin = position;
		} else if (GameManager.sharedInstance().gameState != GameManager.GameState.playing) {
			// Taps on the world count only during play, so a gem being shown is not taken twice.
			return;
		} else if (tag == GameManager.TAG_EMERALD || tag == GameManager.TAG_RUBY || tag == GameManager.TAG_SEA_WATER
		           || tag == GameManager.TAG_AMBER || tag == GameManager.TAG_AMETHYST || tag == GameManager.TAG_JASPER) {
			// Saved as collected: the victory screen counts it, a lost wave level rolls it back.
			PlayerPrefs.SetInt(tag, 1);
			StartCoroutine(GameManager.sharedInstance().onGetGem(hit.transform.gameObject));
		} else if (tag == ItemsController.TAG_NEW_ITEM_BOMB) {
			GameManager.getItemsController().onGetBomb(hit.transform.gameObject);
		} else if (tag == ItemsController.TAG_NEW_ITEM_ARCHER) {
			GameManager.getItemsController().onGetArcher(hit.transform.gameObject);
		} else if (tag == ItemsController.TAG_NEW_ITEM_SORCERESS) {
			GameManager.getItemsController().onGetSorceress(hit.transform.gameObject);
		}
	}

	/// <summary>
	/// The drag from the press point sets the run direction: screen x to world x, screen y to
	/// world z. A drag back onto the press point keeps the last direction.
	/// </summary>
	public virtual void onMoveJoypad (RaycastHit hit, Vector3 position)
	{
		if (!steering)
			return;
		Vector3 drag = new Vector3(position.x - joypadOrigin.x, 0, position.y - joypadOrigin.y);
		if (drag.magnitude > 0) {
			direction = drag.normalized;
			status = RUNNING;
		}
	}

	/// <summary>
	/// Called on every frame without a press, so it only acts when a steer is going on.
	/// </summary>
	public virtual void onReleaseJoypad (RaycastHit hit, Vector3 position)
	{
		if (!steering)
			return;
		steering = false;
		status = IDLE;
	}

	public virtual void onFixedUpdate ()
	{
		if (status == RUNNING) {
			characterController.SimpleMove(direction * speed);
			transform.LookAt(transform.position + direction);
			wushiAnimation.CrossFade(animationList[0]);
		} else if (!attacking) {
			// The flag keeps one strike cycle at a time, so the pace stays steady.
			attacking = true;
			StartCoroutine(attackEnemy());
		}
	}

	/// <summary>
	/// One strike cycle: hit the nearest enemy in range and wait attackInterval, or idle for a
	/// frame when none is near.
	/// </summary>
	public virtual IEnumerator attackEnemy ()
	{
		EnemyBase enemy = getEnemy();
		if (enemy != null) {
			status = ATTACKING;
			Vector3 target = enemy.transform.position;
			target.y = transform.position.y;
			transform.LookAt(target);
			wushiAnimation.Play(animationList[2]);
			enemy.addHit(swordPower);
			ComboController.sharedInstance().hit(enemy.transform.position);
			yield return new WaitForSeconds(attackInterval);
		} else {
			wushiAnimation.CrossFade(animationList[1]);
			yield return null;
		}
		if (status == ATTACKING)
			status = IDLE;
		attacking = false;
	}

	/// <summary>
	/// The nearest running or waiting enemy within the sword range on the ground plane, or null.
	/// </summary>
	public virtual EnemyBase getEnemy ()
	{
		float distance = ComboController.sharedInstance().trailController.getRange();
		EnemyBase result = null;
		UnityScript.Lang.Array enemies = GameManager.sharedInstance().enemyManager.getArrayOfEnemies();
		for (int i = 0; i < enemies.length; i++) {
			EnemyBase enemy = (enemies[i] as GameObject).GetComponent(typeof(EnemyBase)) as EnemyBase;
			if (enemy.status == EnemyBase.EnemyStatus.running || enemy.status == EnemyBase.EnemyStatus.waitting) {
				Vector3 position = enemy.transform.position;
				position.y = transform.position.y;
				float aux = Vector3.Distance(position, transform.position);
				if (aux <= distance) {
					result = enemy;
					distance = aux;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Each CheckPointNN marker steps the tutorial once, the first time the player enters it.
	/// </summary>
	public virtual void OnTriggerEnter (Collider other)
	{
		string marker = other.gameObject.name;
		if (marker.StartsWith("CheckPoint") && !checkpointsReached.Contains(marker)) {
			checkpointsReached.Add(marker);
			TutorialController.sharedInstance().onCheckpoint();
		}
	}
}
