/*
 * Shows the results of a time-based round. Start reads the round's totals from PlayerPrefs and
 * appends them to the TextMesh labels. It then compares them with the stored best and saves them
 * if they beat it, and submits a positive score to a leaderboard. Update calls onGoClicked every
 * frame, which raycasts new presses against the Go, Back and leaderboard buttons. Back toggles the
 * alert dialog by moving it between y = -2, meaning shown, and 9999, meaning hidden. Accepting the
 * dialog opens the main menu. Both scene changes show the loading background and disable the
 * camera before loading.
 */
using UnityEngine;

[System.Serializable]
public class TimeBasedEndController : BaseScript {
	
	//menu and texts
	public TextMesh[] texts;
	public GameObject btnGo;
	public GameObject btnBack;
	public Transform btnLeaderboard;        
	public Camera mainCamera;
	public GUITexture textureBackground, textureBackgroundLoading;
	
	//alert dialog
	public AlertDialog alertDialog;	
	
	//share instance
	static TimeBasedEndController instance;
	
	//variables
	private string gameType;
	
	public static TimeBasedEndController sharedInstance() {
		return instance;
	}
	
	public override void onAlertDialogOk(){
		// send the alert dialog away
		Vector3 alertDialogNewPosition = alertDialog.transform.position;
		// Moves the dialog far off screen rather than disabling it. showOrHideAlertDialog treats
		// any y other than -2 as hidden.
		float newHeight = 9999;
		alertDialogNewPosition.y = newHeight;
		alertDialog.transform.position = alertDialogNewPosition;
		
		// return to menu
		openMainMenu();
	}
	
	public override void onAlertDialogCancel(){
		// send the alert dialog away
		Vector3 alertDialogNewPosition = alertDialog.transform.position;
		float newHeight = 9999;
		alertDialogNewPosition.y = newHeight;
		alertDialog.transform.position = alertDialogNewPosition;
	}
	
	public override void Start(){	
		//share instance
		instance = this;
		// Resets the time scale to 1 so this scene runs at normal speed whatever value was left
		// set before.
		Time.timeScale = 1;

		int resultTime = PlayerPrefs.GetInt("timeBasedTotalTime");
		int resultLostCount = PlayerPrefs.GetInt("timeBasedLostCount");
		int resultDeadCount = PlayerPrefs.GetInt("timeBasedDeadCount");
		// Each label keeps its text and gets " " plus the value, so "Time" with 45 becomes "Time
		// 45". The result is then copied into the next element. texts must hold at least 8
		// entries, indices 0 to 7.
		texts[0].text = texts[0].text + " " + resultTime;
		texts[1].text = texts[0].text;
		texts[2].text = texts[2].text + " " + resultLostCount;
		texts[3].text = texts[2].text;		
		texts[4].text = texts[4].text + " " + resultDeadCount;
		texts[5].text = texts[4].text;

		//Comparing result
		int bestTime = PlayerPrefs.GetInt("timeBasedBestTime");        		
		int bestDead = PlayerPrefs.GetInt("timeBasedBestDead");

		bool newBest = false;

		// Time decides first, and enemies killed only break a tie. With a stored best of 60 and 5
		// and a result of 60 and 7, the result is a new best. Missing keys read as 0, so the first
		// round with any time above 0 becomes the best.
		if(resultTime > bestTime) {
			newBest = true;
		}
		else if(resultTime == bestTime) {
			if(resultDeadCount > bestDead) {
				newBest = true;
			}
		}

		if(newBest == true) {
			texts[6].text = "New Best" + "\n    Time: " + resultTime + "\n    Enemy killed: " + resultDeadCount;
			PlayerPrefs.SetInt("timeBasedBestTime", resultTime);
			PlayerPrefs.SetInt("timeBasedBestDead", resultDeadCount);
		}
		else {
			texts[6].text = "Best" + "\n    Time: " + bestTime + "\n    Enemy killed: " + bestDead;
		}

		texts[7].text = texts[6].text;

		// Time and kills are weighted equally. For 45 and 7 the score is (7 + 45) * 10 = 520. A
		// zero score is not submitted.
		int score = resultDeadCount * 10 + resultTime * 10;

		if(score > 0)
			GoogleGamesBinding.DoSubmitScoreImmediate("YOUR_LEADERBOARD_ID", score);

	}
	
	public override void openNextLevelScene(){
		textureBackground.enabled = false;
		textureBackgroundLoading.enabled = true;
		mainCamera.enabled = false;
		
		PlayerPrefs.SetInt("tagNewItemSwordCustom", 1);
		PlayerPrefs.SetInt("tagNewItemBombCustom", 1);
		PlayerPrefs.SetInt("tagNewItemArcherCustom", 1);
		PlayerPrefs.SetInt("tagNewItemSorceressCustom", 1);
		
		Application.LoadLevel("TimeBasedScene");
	}
	
	
	
	public override void openMainMenu(){
		textureBackground.enabled = false;
		textureBackgroundLoading.enabled = true;
		mainCamera.enabled = false;
		
		Application.LoadLevel("SelectGameType");
	}
	
	public override void showOrHideAlertDialog(){
		// if the alert dialog is shown then we hide it
		if (alertDialog.transform.position.y == -2) {
			alertDialog.btnCancelClicked();
		} else { 
			// shown it otherwise
			float newHeight = -2;
			Vector3 alertDialogNewPosition = alertDialog.transform.position;  
			alertDialogNewPosition.y = newHeight;
			alertDialog.transform.position = alertDialogNewPosition;
		}
	}
	
	public override void onGoClicked(){
	
		Ray ray = new Ray();
		RaycastHit raycastHit = new RaycastHit();
		
		//iphone coding
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					ray = mainCamera.ScreenPointToRay(touch.position);
					if (Physics.Raycast(ray.origin, ray.direction, out raycastHit)){		
						// Compares transform references. btnLeaderboard is already a Transform, so
						// it is compared directly.
						if(raycastHit.transform.Equals(btnGo.transform)) {
							openNextLevelScene();
						}
						else if(raycastHit.transform.Equals(btnBack.transform)) {
							showOrHideAlertDialog();
						}
						else if(raycastHit.transform.Equals(btnLeaderboard)){
							GoogleGamesBinding.DoShowAllLeaderboards();
						}
					}
				}
			}
		}
		else{
			// GetMouseButtonDown is true only in the frame of the press, so one click triggers one
			// action even though this runs every frame.
			if (Input.GetMouseButton(0) && Input.GetMouseButtonDown (0)){
				ray = mainCamera.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray.origin, ray.direction, out raycastHit)){				
					if(raycastHit.transform.Equals(btnGo.transform)) {
						openNextLevelScene();
					}
					else if(raycastHit.transform.Equals(btnBack.transform)) {
						showOrHideAlertDialog();
					}
					else if(raycastHit.transform.Equals(btnLeaderboard)){
							GoogleGamesBinding.DoShowAllLeaderboards();
						}
				}
			}
		}
	}
	
	public override void Update () {	
		onGoClicked();
	}
}
