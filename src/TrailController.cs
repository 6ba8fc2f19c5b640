using UnityEngine;

[System.Serializable]
public class TrailController : MonoBehaviour {
	// Sword trails in combo order; enableTrails(n) shows the first n.
	public GameObject[] trails;
	// Sword range of the player with no combo, and the widening per combo step.
	public float minRange = 3;
	public float rangeStep = 0.5f;
	private int rangeLevel = 0;
	
	/// <summary>
	/// The range follows the combo index it is given, e.g. hit index 2 gives 3 + 2 * 0.5 = 4.
	/// </summary>
	public virtual void increaseRange(int hitIndex) {
		rangeLevel = hitIndex;
	}
	
	public virtual float getRange() {
		return minRange + rangeLevel * rangeStep;
	}
	
	public virtual void enableTrails(int count) {
		for(int i = 0; i < trails.Length; i++)
			trails[i].SetActive(i < count);
	}
	
	public virtual void desableTrails() {
		for(int i = 0; i < trails.Length; i++)
			trails[i].SetActive(false);
	}
}
