using UnityEngine;

/// <summary>
/// Yes/no dialog of a screen. The screen shows it by moving it to y 0 or -2 and hides it at
/// y 9999; a click on its OK or Cancel button goes to the screen's onAlertDialogOk or
/// onAlertDialogCancel.
/// </summary>
[System.Serializable]
public class AlertDialog : MonoBehaviour {
	public Transform btnOk;
	public Transform btnCancel;
	// The camera that sees the dialog; its buttons are hit by a ray from it.
	public Camera dialogCamera;
	// The screen that answers the dialog.
	public BaseScript baseScript;
	
	public virtual void btnOkClicked() {
		baseScript.onAlertDialogOk();
	}
	
	public virtual void btnCancelClicked() {
		baseScript.onAlertDialogCancel();
	}
	
	public virtual void checkButtonsClick(Vector2 position) {
		Ray ray = dialogCamera.ScreenPointToRay(position);
		RaycastHit hit;
		// While hidden at y 9999 the buttons are out of the camera's view, so nothing is hit.
		if (Physics.Raycast(ray.origin, ray.direction, out hit)) {
			if (hit.transform == btnOk)
				btnOkClicked();
			else if (hit.transform == btnCancel)
				btnCancelClicked();
		}
	}
	
	public virtual void Update() {
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			foreach (Touch touch in Input.touches) {
				// Only the Began phase counts, so a held finger answers once.
				if (touch.phase == TouchPhase.Began)
					checkButtonsClick(touch.position);
			}
		} else {
			// GetMouseButtonDown is true only on the press frame, so one click answers once.
			if (Input.GetMouseButton(0) && Input.GetMouseButtonDown(0))
				checkButtonsClick(Input.mousePosition);
		}
	}
}
