/*
 * Runs a screen for picking a game type from three options arranged as a carousel. A swipe on an
 * option rotates the three entries both on screen, through iTween moves, and in
 * gameTypeOptionList, so each index keeps the slot it had before; index 1 is the entry treated as
 * selected. swipeBlocked is set when a swipe starts and cleared when the last tween calls
 * onEndScroll; while it is set, swipes, clicks, Go and Back do nothing. Go or Back starts
 * closeMenu, which animates the menu away and then calls loadNextScene to pick the scene from
 * backToMainMenu or the tag at index 1.
 */
using UnityEngine;
using System.Collections;

public class SelectGameTypeController : SwipeController {
	
	/// <summary>
	/// Three entries are indexed; slot order matters because loadNextScene and onGoClicked read
	/// index 1.
	/// </summary>
	public GameTypeOption[] gameTypeOptionList;
	public GameObject btnGo;
	public GameObject btnBack;
	public GUITexture textureBackground;
	public GUITexture textureBackgroundLoading;
	
	public Camera mainCamera;
	
	public Transform buttonLeaderboard01;
	public Transform buttonLeaderboard02;
	public Transform buttonLeaderboard03;
	
	private bool swipeBlocked = false;
	private bool backToMainMenu = false;
	
	/// <summary>
	/// Set in Awake and returned by sharedInstance, which gives null before any Awake has run.
	/// </summary>
	static SelectGameTypeController instance;
	
	public override void Awake(){
		instance = this;
	}
	
	public override void Start () {
		Time.timeScale = 1;
	}
	
	public static SelectGameTypeController sharedInstance() {
		return instance;
	}
	
	/// <summary>
	/// Named as the onComplete of the third tween, which lasts 0.55s against 0.5s for the others,
	/// so the block lifts only after all three have moved.
	/// </summary>
	public override void onEndScroll(){
		this.swipeBlocked = false;
	}
	
	public override void swipeToLeft(GameObject objectHit){
		base.swipeToLeft(objectHit);
		
		if(!this.swipeBlocked)
		if(objectHit.tag == "tagTimeBased" || objectHit.tag == "tagWaveBased" || objectHit.tag == "tagNeverEnd"){
			this.swipeBlocked = true;
			// Positions are captured before the tweens start, since the tweens change them. With
			// A, B, C at slots P0, P1, P2, A goes to P2, B to P0 and C to P1.
			Vector3 vec1 = gameTypeOptionList[0].transform.position;
			iTween.MoveTo( gameTypeOptionList[0].gameObject, iTween.Hash( 
				"x", gameTypeOptionList[2].transform.position.x, 
				"y", gameTypeOptionList[2].transform.position.y,
				"z", gameTypeOptionList[2].transform.position.z,
				"time", 0.5f));
			
			Vector3 vec2 = gameTypeOptionList[1].transform.position;
			iTween.MoveTo( gameTypeOptionList[1].gameObject, iTween.Hash( 
				"x", vec1.x, 
				"y", vec1.y, 
				"z", vec1.z, 
				"time", 0.5f)); 
				
			iTween.MoveTo( gameTypeOptionList[2].gameObject, iTween.Hash(
				"x", vec2.x, 
				"y", vec2.y, 
				"z", vec2.z,
				"onCompleteTarget", gameObject, 
				"onComplete", "onEndScroll", 
				"time", 0.55f)); 
			
			// Rotating the array the same way turns [A,B,C] into [B,C,A], so C, now in the middle
			// slot, sits at index 1.
			var optionObject = gameTypeOptionList[0];		
			gameTypeOptionList[0] = gameTypeOptionList[1];
			gameTypeOptionList[1] = gameTypeOptionList[2];	
			gameTypeOptionList[2] = optionObject;
		}
	}
	
	public override void swipeToRight(GameObject objectHit){
		base.swipeToRight(objectHit);
		
		if(!this.swipeBlocked)
		if(objectHit.tag == "tagTimeBased" || objectHit.tag == "tagWaveBased" || objectHit.tag == "tagNeverEnd"){
			this.swipeBlocked = true;
			
			// Mirror of swipeToLeft: A goes to P1, B to P2 and C to P0, and the array becomes
			// [C,A,B], leaving A selected.
			Vector3 vec1 = gameTypeOptionList[2].transform.position;
			iTween.MoveTo( gameTypeOptionList[2].gameObject, iTween.Hash( 
				"x", gameTypeOptionList[0].transform.position.x, 
				"y", gameTypeOptionList[0].transform.position.y,
				"z", gameTypeOptionList[0].transform.position.z,
				"time", 0.5f));
			
			Vector3 vec2 = gameTypeOptionList[1].transform.position;
			iTween.MoveTo( gameTypeOptionList[1].gameObject, iTween.Hash( 
				"x", vec1.x, 
				"y", vec1.y, 
				"z", vec1.z, 
				"time", 0.5f)); 
				
			iTween.MoveTo( gameTypeOptionList[0].gameObject, iTween.Hash(
				"x", vec2.x, 
				"y", vec2.y, 
				"z", vec2.z, 
				"onCompleteTarget", gameObject,
				"onComplete", "onEndScroll", 
				"time", 0.55f)); 
		
			var optionObject = gameTypeOptionList[2];		
			gameTypeOptionList[2] = gameTypeOptionList[1];
			gameTypeOptionList[1] = gameTypeOptionList[0];
			gameTypeOptionList[0] = optionObject;
		}
	}
	
	public override void click(GameObject objectHit) {
		if(!this.swipeBlocked){
			base.click(objectHit);
			// The three leaderboard buttons open the same all-leaderboards view; any other hit
			// object counts as Go.
			if(objectHit.transform == buttonLeaderboard01){
				GoogleGamesBinding.DoShowAllLeaderboards();
			}else if(objectHit.transform == buttonLeaderboard02){
				GoogleGamesBinding.DoShowAllLeaderboards();
			}else if(objectHit.transform == buttonLeaderboard03){
				GoogleGamesBinding.DoShowAllLeaderboards();
			}else{
				onGoClicked();
			}
		}
	}
	
	
	public override void loadNextScene(){
		if(this.backToMainMenu){
			Application.LoadLevel("MainMenu");
		}else{
			if(gameTypeOptionList[1].tag == "tagWaveBased"){
				// The wave-based mode shows the tutorial while the stored lastScene is 0, which is
				// also GetInt's value when the key is unset.
				if(PlayerPrefs.GetInt("lastScene") == 0){
					Application.LoadLevel("Tutorial");
				}else{
					Application.LoadLevel("GameScene");	
				}
			}else if(gameTypeOptionList[1].tag == "tagTimeBased"){
				// The time-based and never-end modes set the same four item flags to 1 before
				// loading.
				PlayerPrefs.SetInt("tagNewItemSwordCustom", 1);
				PlayerPrefs.SetInt("tagNewItemBombCustom", 1);
				PlayerPrefs.SetInt("tagNewItemArcherCustom", 1);
				PlayerPrefs.SetInt("tagNewItemSorceressCustom", 1);
				Application.LoadLevel("TimeBasedScene");
			}else if(gameTypeOptionList[1].tag == "tagNeverEnd"){
				PlayerPrefs.SetInt("tagNewItemSwordCustom", 1);
				PlayerPrefs.SetInt("tagNewItemBombCustom", 1);
				PlayerPrefs.SetInt("tagNewItemArcherCustom", 1);
				PlayerPrefs.SetInt("tagNewItemSorceressCustom", 1);
				Application.LoadLevel("NeverEndScene");
			}
		}
	}
	
	public override IEnumerator closeMenu(){
		iTween.MoveTo( gameTypeOptionList[0].gameObject, iTween.Hash( "x", -30, "time", 1));
		iTween.MoveTo( gameTypeOptionList[2].gameObject, iTween.Hash( "x", 30, "time", 1)); 
		iTween.MoveTo( btnGo, iTween.Hash( "x", 30, "time", 1));
		iTween.MoveTo( btnBack, iTween.Hash( "x", 30, "time", 1));
		// The short delay lets the side items start leaving before the centred option moves back
		// along z.
		yield return new WaitForSeconds(0.1f);
		iTween.MoveTo( gameTypeOptionList[1].gameObject, iTween.Hash( "z", -10, "time", 1)); 
		
		textureBackground.enabled = false;
		textureBackgroundLoading.enabled = true;
			
		// Waiting one second lets the one-second tweens finish before the scene changes.
		yield return new WaitForSeconds(1);
		
		loadNextScene();
	}
	
	
	public override void onBackClicked(){
		if(!this.swipeBlocked){
			Destroy(Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
			// Must be set before closeMenu so that loadNextScene routes to MainMenu.
			backToMainMenu = true;
			StartCoroutine(closeMenu());
		}
	}
	
	public override void onGoClicked(){
		if(!this.swipeBlocked){
			Destroy(Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);
			StartCoroutine(closeMenu());
			
			// Although set after StartCoroutine, this still happens before loadNextScene, which
			// waits at least 1.1s.
			PlayerPrefs.SetString("GameType", gameTypeOptionList[1].tag);
		}
	}
	
	public override void checkGoClick(Vector2 touchPoint) {
		Ray ray;
		RaycastHit hit;
		ray = mainCamera.ScreenPointToRay(touchPoint);
		if (Physics.Raycast (ray.origin, ray.direction, out hit)){
			// A hit on the Go button does nothing here; in this path, only Back acts.
			if(hit.transform.tag == "tagBtnGo")
				return;
			else if(hit.transform.tag == "tagBtnBack")
				onBackClicked();
		}	
	}
	
	public override void clickMonitor() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Ended)
					checkGoClick(touch.position);
				// The break means only the first touch is examined each frame; if it has not
				// ended, nothing happens.
				break;
			}
		}else{
			if (Input.GetButtonUp("Fire1")) {
				checkGoClick(Input.mousePosition);
			}
		}
	}
	
	public override void onUpdate(){
		clickMonitor();
	}
}
