/*
 * Tints the object's material while the mouse is over it and restores the saved color when the
 * mouse leaves. While the left button stays held after a press, it drags the object across the
 * screen at its original camera depth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DragTransform : MonoBehaviour
{
	public Color mouseOverColor = Color.blue;
	private Color originalColor;
	
		
	public virtual void Start ()
	{
		// The color is read from the shared material, before material creates a per-object copy
		// for tinting.
		originalColor = renderer.sharedMaterial.color;
	}
	
	public virtual void OnMouseEnter ()
	{
		renderer.material.color = mouseOverColor;
		
	}

	public virtual void OnMouseExit ()
	{
		renderer.material.color = originalColor;
	}
	
	public virtual IEnumerator OnMouseDown ()
	{
		var screenSpace = Camera.main.WorldToScreenPoint(transform.position);
		// The offset keeps the point that was grabbed under the cursor, so the object's center
		// does not jump to the mouse.
		var offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
		while (Input.GetMouseButton(0)) {
			var curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
			var curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
			transform.position = curPosition;
			// Waits one frame before each position update.
			yield return null;
		}
	}
}
