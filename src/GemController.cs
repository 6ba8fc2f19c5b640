/*
 * Animates a gem. Start grows its pivot to scale 50 after 0.5 s and, 0.5 s later, enables the
 * collider of the object named Gem. FixedUpdate spins the pivot one way and the camera pivot the
 * other way at half speed. startDestroyTimer, if started, closes the gem down over 9.5 s.
 */
using UnityEngine;
using System.Collections;

public class GemController : MonoBehaviour {
	public float rotationSpeed = 5;
	public GameObject pivot;
	public GameObject pivotCamera;
	public bool autoDestroy = true;
	
	public virtual IEnumerator  Start (){
		yield return new WaitForSeconds(0.5f);
		iTween.ScaleTo(pivot, iTween.Hash("x", 50, "y", 50, "z", 50, "time", 0.5f));

		yield return new WaitForSeconds(0.5f);
		BoxCollider boxCollider = GameObject.Find("Gem").GetComponent<BoxCollider>();
		boxCollider.enabled = true;
	}
	
	public virtual IEnumerator  startDestroyTimer (){
		// The collider goes off at 7 s, the pivot shrinks at 9 s, and the Gem tag goes to
		// GameManager at 9.5 s, right before this object is destroyed.
		yield return new WaitForSeconds(7);	
		BoxCollider boxCollider = GameObject.Find("Gem").GetComponent<BoxCollider>();
		boxCollider.enabled = false;
		yield return new WaitForSeconds(2);
	
		iTween.ScaleTo(pivot, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 0.5f));

		yield return new WaitForSeconds(0.5f);

		if(GameManager.sharedInstance() != null)
			GameManager.sharedInstance().onDestroyGem(GameObject.Find("Gem").tag);
		
		Destroy(gameObject);
	}
	
	public virtual void  FixedUpdate () {
		pivot.transform.Rotate((-Vector3.up * Time.deltaTime) * rotationSpeed, 
		                       Space.World);
		
		pivotCamera.transform.Rotate((Vector3.up * Time.deltaTime) * rotationSpeed * 0.5f, 
		                       Space.World);
	}
}
