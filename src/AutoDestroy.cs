/*
 * Counts its time down each frame and destroys its own game object once below zero.
 */
using System;
using UnityEngine;

[Serializable]
public class AutoDestroy : MonoBehaviour
{
	public virtual void Update()
	{
		time -= Time.deltaTime;
		if (time < 0) {
			Destroy(gameObject);
		}
	}

	public float time;
}
