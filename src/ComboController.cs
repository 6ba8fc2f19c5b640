/*
 * Runs a timed hit combo. A hit counts only if it lands within the time window and has a non-zero
 * position. Every hitStep counted hits raise hitIndex, which widens the sword trail through
 * trailController and starts a bouncing effect that can pay out coins. FixedUpdate resets the
 * combo once the window passes without a hit, and it shows or hides the trails on each physics
 * step. Other scripts reach the object registered in Awake through sharedInstance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ComboController : MonoBehaviour
{
	/// <summary>
	/// Seconds allowed between hits, compared against the elapsed time rounded up to whole seconds.
	/// </summary>
	public float maxTimeBetweenHits;
	public GameObject[] hitEffect;
	public TrailController trailController;
	public int hitStep;
	static private ComboController instance;
	private float startTime;
	private float now;
	/// <summary>
	/// 0 means no combo; values from 1 to hitEffect.Length pick the effect prefab and the trail
	/// range.
	/// </summary>
	public int hitIndex;
	private int hitCount;
	
	public ComboController ()
	{
		this.maxTimeBetweenHits = 10;
		this.hitStep = 1;
	}
	
	/// <summary>
	/// Returns null until an instance has run Awake; if several wake, the last one is kept.
	/// </summary>
	static public ComboController sharedInstance ()
	{
		return ComboController.instance;
	}
	
	public virtual void Awake ()
	{
		ComboController.instance = this;
	}
	
	public virtual void hit (Vector3 position)
	{
		// Example: 3.2 seconds since the last counted hit rounds up to 4, which is under the
		// default 10, so the hit counts.
		int now = Mathf.CeilToInt(Time.time - startTime);
		if (now < this.maxTimeBetweenHits && position != Vector3.zero) {
			this.startTime = Time.time;
			//increase the hit everytime
			this.hitCount++;
			//only increase the hit index once the player has hit hitStep times
			if (this.hitCount >= this.hitStep) {
				this.hitCount = 0;
				this.hitIndex++;
				// The clamp keeps hitEffect[hitIndex - 1] in createComboHit inside the array.
				if (this.hitIndex > this.hitEffect.Length)
					this.hitIndex = this.hitEffect.Length;
				
				//increase range of damage sword of the player
				this.trailController.increaseRange(this.hitIndex);
				//create combohit effect on the enemy
				this.StartCoroutine(createComboHit(position));
			}
		}
	}
	
	public virtual bool isMaxHit ()
	{
		// True exactly when hitIndex equals hitEffect.Length; in that case it also reapplies the
		// full trail range.
		bool maxHit = this.hitIndex - 1 == this.hitEffect.Length - 1;
		if (maxHit) trailController.increaseRange(hitIndex);
		return maxHit;
	}
	
	public virtual void FixedUpdate ()
	{
		int now = Mathf.CeilToInt(Time.time - startTime);
		// The comparison is strict: with the default 10, an elapsed 10.1 seconds rounds to 11 and
		// resets, while 9.5 rounds to 10 and does not.
		if (this.maxTimeBetweenHits < now) {
			//reset the all combo sequence
			this.hitIndex = 0;
			this.hitCount = 0;
			startTime = Time.time;
			if (this.trailController != null)
				//disable all the trails
				this.trailController.desableTrails();
		}
		
		//if the activeStatus == running it wont active the trails
		if (GameManager.sharedInstance().player.status == PlayerController.RUNNING) {
			//desable all the trails
			this.trailController.desableTrails();
		} else {
			if (this.hitIndex > 0)
				//active trails
				this.trailController.enableTrails(this.hitIndex);
			
		}			
	}
	
	public virtual IEnumerator createComboHit (Vector3 position)
	{
//		Choose the hitEffect prefab from the array
		var comboHit = (GameObject)Instantiate(this.hitEffect[this.hitIndex - 1], new Vector3(position.x, position.y + 2, position.z), this.transform.rotation);
		comboHit.transform.localScale = new Vector3(0, 0, 0);
		iTween.ScaleTo(comboHit, new Hashtable { {"x", 0.15f}, {"y", 0.15f}, {"z", 0.15f}, {"easeType", iTween.EaseType.easeInOutBounce}, {"time", 0.15f} });
		yield return new WaitForSeconds(0.25f);
		iTween.ScaleTo(comboHit, new Hashtable { {"x", 0.05f}, {"y", 0.05f}, {"z", 0.05f}, {"easeType", iTween.EaseType.easeInOutBounce}, {"time", 0.15f} });
		yield return new WaitForSeconds(0.25f);
		iTween.ScaleTo(comboHit, new Hashtable { {"x", 0.15f}, {"y", 0.15f}, {"z", 0.15f}, {"easeType", iTween.EaseType.easeInOutBounce}, {"time", 0.15f} });
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo(comboHit, new Hashtable { {"y", 8}, {"time", 7} });
		
		// Rewards grow as the combo nears the top: with four effects, hitIndex 4 gives 5 coins, 3
		// gives 3, 2 gives 1, and 1 gives nothing.
		if (this.hitIndex - 1 == this.hitEffect.Length - 1) {
			this.StartCoroutine(MoneyBagController.instance.createMoneyBag(position));
			GameManager.sharedInstance().updateCoinCount(5);
		} else if (this.hitIndex - 1 == this.hitEffect.Length - 2) {
			this.StartCoroutine(MoneyBagController.instance.createMoneyBag(position));
			GameManager.sharedInstance().updateCoinCount(3);
		} else if (this.hitIndex - 1 == this.hitEffect.Length - 3) {
			this.StartCoroutine(MoneyBagController.instance.createMoneyBag(position));
			GameManager.sharedInstance().updateCoinCount(1);
		}
		
		Destroy(comboHit, 5);
	}
}
