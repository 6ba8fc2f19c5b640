/*
 * Runs the main menu scene. A coroutine slides the title and options in, and Update polls mouse or
 * touch input each frame. A hit on a tagged option opens a link, shows the overwrite dialog, or
 * starts onOptionClicked. That coroutine plays the one-time exit animation, waits two seconds and
 * loads the chosen scene. The PlayerPrefs key lastScene decides which continue option is shown and
 * whether New Game asks for confirmation first.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Boo.Lang;

[Serializable]
public class MenuController : BaseScript {

	public GUITexture textureBackground;
	public GUITexture textureBackgroundLoading;
	public GameObject soundClickPrefab;
	public GameObject soundPrefab;
	public GameObject title;
	public MenuOption continueGame;
	public MenuOption continueGameDisabled;
	public MenuOption newGame;
	public MenuOption credits;
	public MenuOption moreGames;
	public AlertDialog alertDialog;

	/// <summary>
	/// Set by the first closeMenu run, so the exit animation and click sound happen once even if
	/// several options are picked.
	/// </summary>
	private bool soundPlayed;
	
	public override void onAlertDialogOk() {
		var pos = alertDialog.transform.position;
		// The dialog is hidden by moving it far up out of view, not by deactivating it; touchAt
		// shows it again by setting y back to 0.
		pos.y = 9999;
		alertDialog.transform.position = pos;

		// Confirming means the player accepted losing saved progress, so the new-game path (option
		// 0) runs.
		StartCoroutine(onOptionClicked(0));
	}

	public override void onAlertDialogCancel() {
		var pos = alertDialog.transform.position;
		pos.y = 9999;
		alertDialog.transform.position = pos;
	}

	
	public new IEnumerator Start () {
		// WaitForSeconds uses scaled time, so a timeScale of 0 left by another scene would stall
		// the intro forever.
		Time.timeScale = 1;

		yield return new WaitForSeconds(1f);

		iTween.MoveTo(title, new Hash{{"x", -10}, {"y", 3}, {"z", -3}, {"time", 0.3f}});
		Destroy(Instantiate(soundPrefab, transform.position, transform.rotation), 3);

		yield return new WaitForSeconds(0.4f);
		
		iTween.MoveTo(newGame.gameObject, new Hash{{"x", -10}, {"y",-4}, {"z", 0}, {"time", 0.3f}});

		yield return new WaitForSeconds(0.2f);

		// A nonzero lastScene means saved progress exists, so the active continue option slides
		// in; otherwise its disabled twin takes the same spot.
		if (PlayerPrefs.GetInt("lastScene") != 0)
			iTween.MoveTo(continueGame.gameObject, new Hash{{"x", -10}, {"y", -2}, {"z", -5}, {"time", 0.3f}});
			else
			iTween.MoveTo(continueGameDisabled.gameObject, new Hash{{"x", -10}, {"y", -2}, {"z", -5}, {"time", 0.3f}});

		iTween.MoveTo(moreGames.gameObject, new Hash{{"x", -10}, {"y", -2.3f}, {"z", 5}, {"time", 0.3f}});
		Destroy(Instantiate(soundPrefab, transform.position, transform.rotation), 3);

	}

	public override IEnumerator closeMenu() {
		if (!soundPlayed) {
			soundPlayed = true;
			iTween.MoveTo(title, new Hash{{"x", 20}, {"time", 0.3f}});
			Destroy(Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);


			yield return new WaitForSeconds(0.1f);
			
			// Each exit tween sets one axis only, so the option leaves along that axis and keeps
			// its other coordinates; the 0.1 s waits stagger the moves.
			iTween.MoveTo(newGame.gameObject, new Hash{{"y", -8}, {"time", 0.3f}});

			yield return new WaitForSeconds(0.1f);

			iTween.MoveTo(continueGame.gameObject, new Hash{{"z", -22}, {"time", 0.3f}});
			iTween.MoveTo(continueGameDisabled.gameObject, new Hash{{"z", -22}, {"time", 0.3f}});

			yield return new WaitForSeconds(0.1f);

			iTween.MoveTo(moreGames.gameObject, new Hash{{"z", 32}, {"time", 0.3f}});

			yield return new WaitForSeconds(0.1f);
			textureBackground.enabled = false;
			textureBackgroundLoading.enabled = true;
		}
	}

	public override IEnumerator onOptionClicked (int selectedOption) {
		StartCoroutine(closeMenu());

		// The last exit tween starts at 0.3 s and ends near 0.6 s, so the two-second wait lets the
		// animation finish before the scene changes.
		yield return new WaitForSeconds(2f);

		if (selectedOption == 0) { // new game
			GameManager.newGame();
			Application.LoadLevel("SelectGameType");

		} else if (selectedOption == 1) { // continue/select episode
			Application.LoadLevel("SelectGameType");

		} else if (selectedOption == 2) { // credits
			Application.LoadLevel("Credits");

		} else if (selectedOption == 3) { // more games
		}
	}

	public override bool touchAt(Vector2 position) {
		Ray ray = new Ray();
		RaycastHit hit = new RaycastHit();
		ray = Camera.main.ScreenPointToRay(position);

		if (Physics.Raycast(ray.origin, ray.direction, out hit)) {
			if (hit.transform.tag == "tagNewGame") {
				// With saved progress, New Game only shows the alert dialog; onAlertDialogOk or
				// onAlertDialogCancel decides what happens next.
				if (PlayerPrefs.GetInt("lastScene") != 0) {
					var pos = alertDialog.transform.position;
					pos.y = 0;
					alertDialog.transform.position = pos;
				} else
					StartCoroutine(onOptionClicked(0));

				// Returning true tells checkOptionsClick the touch was used, so it stops testing
				// further touches this frame.
				return true;
			} else if (hit.transform.tag == "tagContinue") {
				StartCoroutine(onOptionClicked(1));

				return true;
			} else if (hit.transform.tag == "tagCredits") {
				StartCoroutine(onOptionClicked(2));

				return true;
			} else if (hit.transform.tag == "tagMoreGames"){
				Application.OpenURL(PublishManager.getMoreGamesLink());

				return true;
			}
		}

		return false;
	}
	
	public override void checkOptionsClick() {

		// On touch platforms every touch that began this frame is tested, and the loop stops at the
		// first one that hits an option.
		if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer)) {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began && touchAt(touch.position)) {
					return;
				}
			}
		} else {
			// GetMouseButtonDown is true only in the frame the press starts, so holding the button
			// does not repeat the action.
			if (Input.GetMouseButton(0) && Input.GetMouseButtonDown(0)) {
				touchAt(Input.mousePosition);
			}
		}
	
	}
	
	public override void Update() {	
		checkOptionsClick();
	}

}
