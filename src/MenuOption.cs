/*
 * Selecting slides the entry to x 1 with a yellow label, and iTween sends executeAction to the
 * entry when the move ends; deselecting returns it to x 0 with a white label.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class MenuOption : MonoBehaviour {

	public MeshRenderer label;
	public MenuController menuController;
	
	private int selectedOption = -1;

	public virtual void onSelected(bool selected) {
		if (selected) {
			iTween.MoveTo(gameObject, new Hash{{"x", 1}, {"time", 0.5f}, {"oncomplete", "executeAction"}, {"oncompletetarget", gameObject}});
			label.renderer.material.color = Color.yellow;
		}
		else {
			iTween.MoveTo(gameObject, new Hash{{"x", 0}, {"time", 0.5f}});
			label.renderer.material.color = Color.white;
		}
	}
}
