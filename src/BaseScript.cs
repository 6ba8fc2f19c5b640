using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the game manager and the menu and end screens: hooks each screen overrides, and the
/// OK / Cancel answers its AlertDialog calls.
/// </summary>
[System.Serializable]
public class BaseScript : MonoBehaviour {
	
	public virtual void Awake() {
	}
	
	public virtual void Start() {
	}
	
	public virtual void Update() {
	}
	
	public virtual void FixedUpdate() {
	}
	
	public virtual bool isPaused() {
		return false;
	}
	
	public virtual void onAlertDialogOk() {
	}
	
	public virtual void onAlertDialogCancel() {
	}
	
	public virtual void openNextLevelScene() {
	}
	
	public virtual void openMainMenu() {
	}
	
	public virtual void showOrHideAlertDialog() {
	}
	
	public virtual void onGoClicked() {
	}
	
	public virtual void checkRetriavedItems() {
	}
	
	public virtual IEnumerator closeMenu() {
		yield break;
	}
	
	public virtual IEnumerator onOptionClicked(int selectedOption) {
		yield break;
	}
	
	public virtual bool touchAt(Vector2 position) {
		return false;
	}
	
	public virtual void checkOptionsClick() {
	}
}
