/*
 * Drives the screen shown after losing. Start sets time scale to 1, adds the kill count to two
 * text meshes and submits a leaderboard score. Update raycasts new touches or fresh clicks. Go
 * starts the next scene for the wave-based mode, and Back toggles an alert dialog. The dialog is
 * shown by moving it to y -2 and hidden by moving it to y 9999. Pressing OK hides it and opens
 * SelectGameType.
 */
using System;
using UnityEngine;

[Serializable]
public class LostScreenController : BaseScript
{
	public TextMesh[] texts;
	static private LostScreenController instance;
	public GameObject btnGo;
	public GameObject btnBack;
	public Camera mainCamera;
	public GUITexture textureBackground;
	public GUITexture textureBackgroundLoading;
	public AlertDialog alertDialog;
	private String gameType;
	static public LostScreenController sharedInstance ()
	{
		return LostScreenController.instance;
	}

	/// <summary>
	/// Hides the dialog first, then leaves for the game-type menu.
	/// </summary>
	public override void onAlertDialogOk ()
	{
		Vector3 dialogPosition = alertDialog.transform.position;
		dialogPosition.y = 9999;
		alertDialog.transform.position = dialogPosition;
		openMainMenu();
	}
	
	public override void onAlertDialogCancel ()
	{
		Vector3 dialogPosition = alertDialog.transform.position;
		dialogPosition.y = 9999;
		alertDialog.transform.position = dialogPosition;
	}

	// Use this for initialization
	public override void Start ()
	{
		instance = this;
		Time.timeScale = 1;
		gameType = PlayerPrefs.GetString("GameType");
		int enemyKilled = PlayerPrefs.GetInt("enemyKilled");
		// Keeps the mesh's existing label and appends the count; texts[1] copies that text.
		texts[0].text += " " + enemyKilled;
		texts[1].text = texts[0].text;
		int goldCollected = PlayerPrefs.GetInt("goldCollected");
		// Example: 7 kills and 25 gold give 7 * 10 + 25 = 95. A score of 0 is not submitted.
		int score = enemyKilled * 10 + goldCollected;
		if (score > 0)
			GoogleGamesBinding.DoSubmitScoreImmediate("YOUR_WAVE_LEADERBOARD_ID" , score);
	}	
	
	public override void openNextLevelScene ()
	{
		textureBackground.enabled = false;
		textureBackgroundLoading.enabled = true;
		mainCamera.enabled = false;
		// For any other game type, this only hides the background and disables the camera.
		if (gameType == "tagWaveBased") {
			// A stored lastScene above 0 resumes GameScene; 0 or a missing key sends the player to
			// Tutorial.
			if (PlayerPrefs.GetInt("lastScene") > 0)
				Application.LoadLevel("GameScene");
			else
				Application.LoadLevel("Tutorial");
		}
	}
	
	public override void openMainMenu ()
	{
		textureBackground.enabled = false;
		textureBackgroundLoading.enabled = true;
		mainCamera.enabled = false;
		Application.LoadLevel("SelectGameType");
	}
	
	public override void showOrHideAlertDialog ()
	{
		// A dialog already at y -2 is visible, so pressing Back again cancels it.
		if (alertDialog.transform.position.y == -2)
			alertDialog.btnCancelClicked();
		else {
			Vector3 dialogPosition = alertDialog.transform.position;
			dialogPosition.y = -2;
			alertDialog.transform.position = dialogPosition;
		}
	}

	public override void onGoClicked ()
	{
		Ray ray = new Ray();
		RaycastHit hit = new RaycastHit();
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			foreach (Touch touch in Input.touches) {
				// Only touches in the Began phase count, so a finger held on a button triggers
				// once.
				if (touch.phase == TouchPhase.Began) {
					ray = mainCamera.ScreenPointToRay(touch.position);
					if (Physics.Raycast(ray.origin, ray.direction, out hit)) {
						if (hit.transform.Equals(btnGo.transform))
							openNextLevelScene();
						else if (hit.transform.Equals(btnBack.transform))
							showOrHideAlertDialog();
					}
				}
			}
		} else {
			if (Input.GetMouseButton(0) && Input.GetMouseButtonDown(0)) {
				ray = mainCamera.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray.origin, ray.direction, out hit)) {
					if (hit.transform.Equals(btnGo.transform))
						openNextLevelScene();
					else if (hit.transform.Equals(btnBack.transform))
						showOrHideAlertDialog();
				}
			}
		}
	}
	
	public override void Update ()
	{
		onGoClicked();
	}
}
