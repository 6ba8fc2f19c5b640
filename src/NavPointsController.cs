/*
 * Draws editor gizmos: blue lines join consecutive nav points, skipping any pair with a missing
 * entry, and a white sphere of explosionRadius (5 by default) surrounds the object while it is
 * selected.
 */
using System;
using UnityEngine;

[Serializable]
public class NavPointsController : MonoBehaviour {

	public Transform[] navPoints;
	public float explosionRadius;

	public NavPointsController () {
		explosionRadius = 5.0f;
	}
	
	public virtual void OnDrawGizmos () {
		if (!object.ReferenceEquals(navPoints, null) && navPoints.Length > 1) {
			for (int i = 0; i < navPoints.Length - 1; i++) {
				var navPoint = navPoints[i];
				var nextNavPoint = navPoints[i + 1];
				if ((navPoint != null) && (nextNavPoint != null)) {
					Gizmos.color = Color.blue;
						Gizmos.DrawLine(navPoint.position, nextNavPoint.position);
				}
			}
		}
	}

	public virtual void OnDrawGizmosSelected () {
		Gizmos.color = Color.white;
		Gizmos.DrawSphere(transform.position, explosionRadius);
	}
}
