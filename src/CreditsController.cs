/*
 * Runs the credits screen. Each frame it raycasts from the main camera at every touch on mobile,
 * or at a fresh left click elsewhere. A hit on btnBack plays a click sound and loads MainMenu.
 */
using System;
using UnityEngine;

[Serializable]
public class CreditsController : MonoBehaviour
{
	public Transform btnBack;
	public GameObject soundClickPrefab;
	public virtual void onBtnBackClicked ()
	{
		// The click sound object is destroyed after 2 seconds, so it can keep playing briefly
		// while the scene changes.
		UnityEngine.Object.Destroy(Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
		Application.LoadLevel("MainMenu");
	}
	
	public virtual void checkOptionsClick ()
	{
		Ray ray = new Ray();
		RaycastHit hit = new RaycastHit();
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			foreach (Touch touch in Input.touches) {
				ray = Camera.mainCamera.ScreenPointToRay(touch.position);
				if (Physics.Raycast(ray.origin, ray.direction, out hit)) {
					if (hit.transform == btnBack) {
						onBtnBackClicked();
						// Stops after the first touch that hits the button, so the scene load is
						// requested only once.
						break;
					}				
				}
			}
		} else {
			// GetMouseButtonDown is true only on the frame the button is pressed, so a held button
			// fires once.
			if (Input.GetMouseButton(0) && Input.GetMouseButtonDown(0)) {
				ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray.origin, ray.direction, out hit)) {
					if (hit.transform == btnBack)
						onBtnBackClicked();
				}
			}
		}
	}

	// Update is called once per frame
	public virtual void Update ()
	{
		checkOptionsClick();
	}
	
	public virtual void Main ()
	{
	}
}
