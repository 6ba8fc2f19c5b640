/*
 * After a half-second delay the item scales to 1.55 on each axis over 0.5 s. Only then is its box
 * collider enabled, so collisions start at full size. Meanwhile it spins about world up at
 * rotationSpeed degrees per second (5 by default).
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class NewItemController : MonoBehaviour {

	public float rotationSpeed;
	public float finalScaleX;
	public float finalScaleY;
	public float finalScaleZ;

	public NewItemController () {
		rotationSpeed = 5;
		finalScaleX = 1.55f;
		finalScaleY = 1.55f;
		finalScaleZ = 1.55f;
	}

	public virtual IEnumerator Start () {
		yield return new WaitForSeconds(0.5f);
		iTween.ScaleTo(gameObject, new Hash{{"x", finalScaleX}, {"y", finalScaleY}, {"z", finalScaleZ}, {"time", 0.5f}});
		yield return new WaitForSeconds(0.5f);
		BoxCollider boxCollider = ((BoxCollider)GetComponent(typeof(BoxCollider)));
		boxCollider.enabled = true;
	}

	public virtual void FixedUpdate () {
		transform.Rotate((Vector3.up * Time.deltaTime) * rotationSpeed, Space.World);
	}
}
