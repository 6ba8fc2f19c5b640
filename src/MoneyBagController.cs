/*
 * Spawns a money bag that rises to y 5 while spinning, drops to y -2 and plays a sound, then
 * shrinks and is destroyed about 2.8 s after creation. Start stores the component in the static
 * instance whose prefabs createMoneyBag uses, so Start must run before any bag is created.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class MoneyBagController : MonoBehaviour {

	public GameObject moneyBagPrefab;
	public GameObject moneyBagSoundPrefab;
	
	[NonSerialized]
	public static MoneyBagController instance;

	public virtual void Start () {
		instance = this;
	}

	public virtual IEnumerator createMoneyBag (Vector3 position) {
		var moneyBag = (GameObject)Instantiate(instance.moneyBagPrefab, position, Quaternion.identity);
		iTween.MoveTo(moneyBag, new Hash{{"y", 5}, {"time", 1.5f}});
		iTween.RotateTo(moneyBag, new Hash{{"z", 900}, {"time", 3}});
		yield return new WaitForSeconds(1.5f);
		iTween.MoveTo(moneyBag, new Hash{{"y", -2}, {"easetype", iTween.EaseType.easeInQuad}, {"time", 0.3f}});
		yield return new WaitForSeconds(0.3f);
		Destroy(Instantiate(instance.moneyBagSoundPrefab, position, Quaternion.identity), 3);
		yield return new WaitForSeconds(0.7f);

		iTween.ScaleTo(moneyBag, new Hash{{"x", 0}, {"y", 0}, {"z", 0}, {"time", 0.25f}});
		yield return new WaitForSeconds(0.3f);
		Destroy(moneyBag);
	}
}
