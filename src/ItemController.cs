/*
 * Shows or hides an item and its level and count labels, and sets the optional disableItem object
 * to the opposite state.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemController : MonoBehaviour
{
	public TextMesh txtItemLevel;
	public TextMesh txtItemCount;
	public GameObject disableItem;
	public string itemType;


	/// <summary>
	/// txtItemLevel must be assigned; a null txtItemCount or disableItem is skipped.
	/// </summary>
	public virtual void unlock (bool unlock)
	{
		if (unlock) {
			gameObject.SetActive (true);
			if (disableItem != null)
				disableItem.SetActive (false);
			txtItemLevel.gameObject.SetActive (true);
			if (txtItemCount != null)
				txtItemCount.gameObject.SetActive (true);
		} else {
			gameObject.SetActive (false);
			if (disableItem != null)
				disableItem.SetActive (true);
			txtItemLevel.gameObject.SetActive (false);
			if (txtItemCount != null)
				txtItemCount.gameObject.SetActive (false);
		}
	}
}
