/*
 * Drives the end screen of the endless mode. Start shows the wave and kill counts and compares
 * them with the stored best, which it replaces when beaten. It then submits a leaderboard score.
 * Each frame, new touches or fresh clicks are raycast: Go restarts NeverEndScene, Back toggles the
 * alert dialog by moving it between y -2 and y 9999, and the leaderboard button opens every
 * leaderboard. texts needs at least six entries, used as pairs showing the same text.
 */
using System;
using UnityEngine;

[Serializable]
public class NeverEndEndController : BaseScript
{
	public TextMesh[] texts;
	static private NeverEndEndController instance;
	public GameObject btnGo;
	public GameObject btnBack;
	public Transform btnLeaderboard;
	public Camera mainCamera;
	public GUITexture textureBackground;
	public GUITexture textureBackgroundLoading;
	public AlertDialog alertDialog;
	private String gameType;
	static public NeverEndEndController sharedInstance ()
	{
		return NeverEndEndController.instance;
	}
	
	public override void onAlertDialogOk ()
	{
		// Moves the dialog out of view at y 9999, then goes to the game-type menu.
		Vector3 dialogPosition = alertDialog.transform.position;
		dialogPosition.y = 9999;
		alertDialog.transform.position = dialogPosition;
		openMainMenu();
	}
	
	public override void onAlertDialogCancel ()
	{
		// Hides the dialog without leaving the screen.
		Vector3 dialogPosition = alertDialog.transform.position;
		dialogPosition.y = 9999;
		alertDialog.transform.position = dialogPosition;
	}
	
	// Use this for initialization
	public override void Start ()
	{
		instance = this;
		Time.timeScale = 1;
		int totalWave = PlayerPrefs.GetInt("neverEndTotalWave");
		int deadCount = PlayerPrefs.GetInt("neverEndDeadCount");
		// Each count is appended to its label; the next mesh copies the result.
		texts[0].text += " " + totalWave;
		texts[1].text = texts[0].text;
		texts[2].text += " " + deadCount;
		texts[3].text = texts[2].text;
		int bestWave = PlayerPrefs.GetInt("neverEndDeadBestWave");
		int bestKill = PlayerPrefs.GetInt("neverEndDeadBestKill");
		// Waves decide first and kills break ties. Example: 5 waves and 30 kills beat a best of 5
		// and 20. An exact tie keeps the stored best.
		if (totalWave > bestWave || (totalWave == bestWave && deadCount > bestKill)) {
			texts[4].text = "New Best:\n    Waves: " + totalWave + "\n    Enemy killed: " + deadCount;
			PlayerPrefs.SetInt("neverEndDeadBestWave", totalWave);
			PlayerPrefs.SetInt("neverEndDeadBestKill", deadCount);
		} else {
			texts[4].text = "Best\n    Waves: " + bestWave + "\n    Enemy killed: " + bestKill;
		}
		texts[5].text = texts[4].text;
		
		
		// Example: 30 kills over 5 waves give 300 + 50 = 350. A score of 0 is not submitted.
		int score = deadCount * 10 + totalWave * 10;
		if (score > 0)
			GoogleGamesBinding.DoSubmitScoreImmediate("YOUR_NEVER_END_LEADERBOARD_ID" ,  score);
	}
	
	public override void openNextLevelScene ()
	{
		textureBackground.enabled = false;
		textureBackgroundLoading.enabled = true;
		mainCamera.enabled = false;
		// These four flags are set to 1 before the endless scene loads again.
		PlayerPrefs.SetInt("tagNewItemSwordCustom", 1);
		PlayerPrefs.SetInt("tagNewItemBombCustom", 1);
		PlayerPrefs.SetInt("tagNewItemArcherCustom", 1);
		PlayerPrefs.SetInt("tagNewItemSorceressCustom", 1);
		Application.LoadLevel("NeverEndScene");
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
		// At y -2 the dialog is visible, so Back closes it through its cancel handler.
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
				// Only touches that have just begun are handled, so holding a finger does not
				// repeat the action.
				if (touch.phase == TouchPhase.Began) {
					ray = mainCamera.ScreenPointToRay(touch.position);
					if (Physics.Raycast(ray.origin, ray.direction, out hit)) {
						// btnGo and btnBack are compared through their transforms, while
						// btnLeaderboard is already a Transform.
						if (hit.transform.Equals(btnGo.transform))
							openNextLevelScene();
						else if (hit.transform.Equals(btnBack.transform))
							showOrHideAlertDialog();
						else if (hit.transform.Equals(btnLeaderboard))
							GoogleGamesBinding.DoShowAllLeaderboards();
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
					else if (hit.transform.Equals(btnLeaderboard))
						GoogleGamesBinding.DoShowAllLeaderboards();
				}
			}
		}
	}
	
	public override void Update ()
	{
		onGoClicked();
	}
}
