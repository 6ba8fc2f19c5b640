/*
 * Base component for touch or mouse menus. Update raycasts from menuCamera when a press begins,
 * remembering the hit object and the start point. On release over a remembered hit, calculateDelta
 * sorts the movement into a click or swipes. The swipe and click methods each spawn a sound prefab
 * that is destroyed after 2 seconds. The remaining virtual methods are empty hooks for subclasses,
 * and onUpdate runs at the end of every Update.
 */
using UnityEngine;

[System.Serializable]
public class SwipeController : MonoBehaviour {
	public GameObject soundSwipePrefab;
	public GameObject soundClickPrefab;
	
	//menu selection
	private Vector2 touchStart;
	public int minimumVariation;
	public Camera menuCamera;
	private Ray ray;
	private RaycastHit raycastHit;
	private GameObject objectHit;
	
	//menu effect
	public virtual void Start() {
	}
	
	public virtual void swipeToLeft(GameObject objectHit) {
		Destroy (Instantiate(soundSwipePrefab, Vector3.zero, Quaternion.identity), 2);
	}
	
	public virtual void swipeToRight(GameObject objectHit) {
		Destroy (Instantiate(soundSwipePrefab, Vector3.zero, Quaternion.identity), 2);		
	}
	
	public virtual void swipeToUp(GameObject objectHit) {
		Destroy (Instantiate(soundSwipePrefab, Vector3.zero, Quaternion.identity), 2);		
	}
	
	public virtual void swipeToDown(GameObject objectHit) {
		Destroy (Instantiate(soundSwipePrefab, Vector3.zero, Quaternion.identity), 2);		
	}
	
	public virtual void click(GameObject objectHit) {
		Destroy (Instantiate(soundClickPrefab, Vector3.zero, Quaternion.identity), 2);		
	}
	
	public virtual void onUpdate() {
	}
	
	//hooks for the menus built on this controller
	public virtual void Awake() {
	}
	
	public virtual void onEndScroll() {
	}
	
	public virtual void loadNextScene() {
	}
	
	public virtual System.Collections.IEnumerator closeMenu() {
		yield break;
	}
	
	public virtual void onBackClicked() {
	}
	
	public virtual void onGoClicked() {
	}
	
	public virtual void checkGoClick(Vector2 touchPoint) {
	}
	
	public virtual void clickMonitor() {
	}

	private void calculateDelta(Vector2 touchPoint, GameObject objectHit) {		
		// Deltas are start minus end, so a leftward drag gives a positive xDelta. With
		// minimumVariation 50, a start of (300,200) and an end of (200,210), xDelta is 100 and
		// selects swipeToLeft, while yDelta is -10 and selects no vertical swipe.
		float xDelta = (touchStart.x - touchPoint.x);
		float yDelta = (touchStart.y - touchPoint.y);
		
		// A click needs both axes below the threshold. All comparisons are strict, so a move of
		// exactly minimumVariation on an axis is neither a click nor a swipe on it. A diagonal
		// drag can fire one horizontal and one vertical swipe.
		if(Mathf.Abs(xDelta) < minimumVariation && Mathf.Abs(yDelta) < minimumVariation)//simple click
			click(objectHit);

		//xDelta horizontal
		if(xDelta > minimumVariation)  
			swipeToLeft(objectHit);
		else if(xDelta < -minimumVariation)
			swipeToRight(objectHit);

		//yDelta - vertical
		if(yDelta < -minimumVariation) 
			swipeToUp(objectHit);
		else if(yDelta > minimumVariation)  
			swipeToDown(objectHit);

	}

	public virtual void Update () {
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			// All touches share objectHit and touchStart, so a later touch in the same frame
			// overwrites what an earlier one stored.
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Began) {
					// Clears the previous hit so that a press that misses every collider leaves
					// objectHit null, and its release is then ignored. touchStart changes only on
					// a hit.
					objectHit = null;
					ray = menuCamera.ScreenPointToRay(touch.position);
					if (Physics.Raycast(ray.origin, ray.direction, out raycastHit)){
						objectHit = raycastHit.transform.gameObject;
						touchStart = touch.position;
					}						
				}
				else if (touch.phase == TouchPhase.Ended) {
					if(objectHit != null)
						calculateDelta(touch.position, objectHit);
				}
			}
		}
		else {
			if (Input.GetButtonDown("Fire1")) {
				objectHit = null;
				ray = menuCamera.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray.origin, ray.direction, out raycastHit)){
					objectHit = raycastHit.transform.gameObject;
					touchStart = Input.mousePosition;
				}				
			}
			else if (Input.GetButtonUp ("Fire1")) {
				if(objectHit != null)
					calculateDelta(Input.mousePosition, objectHit);
			}
		}	
		onUpdate();
	}
}
