// Stand-in for Unity's engine (UnityEngine): colliders as axis-aligned boxes, raycasts, triggers. Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	/// <summary>
	/// Only collider is filled in here; Unity's RaycastHit also carries point, normal and distance,
	/// which this struct lacks.
	/// </summary>
	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	// Every collider is tested as an axis-aligned box in world space.
	public class Collider : Component
	{
		internal bool enabledField = true;
		public bool isTrigger;

		public bool enabled { get { return enabledField; } set { enabledField = value; } }

		internal virtual Vector3 Center { get { return transform.position; } }
		internal virtual Vector3 HalfSize { get { return Vector3.zero; } }
		internal bool Live { get { return enabledField && !destroyed && !go.isPrefab && go.activeInHierarchy; } }

		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 Center { get { return transform.TransformPoint(center); } }
		internal override Vector3 HalfSize { get { return Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f; } }
	}

	// A box of radius by height; SimpleMove moves on the ground plane and reports triggers entered.
	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		[NonSerialized] List<Collider> touching = new List<Collider>();

		internal override Vector3 Center { get { return transform.TransformPoint(center); } }
		internal override Vector3 HalfSize {
			get {
				var s = Abs(transform.lossyScale);
				float r = radius * Math.Max(s.x, s.z);
				return new Vector3(r, Math.Max(height * s.y * 0.5f, r), r);
			}
		}

		bool Own(Transform t) { return ReferenceEquals(t, null) ? false : ReferenceEquals(t.go, go) || Own(t.parentT); }

		/// <summary>
		/// Unlike Unity's SimpleMove, this one applies no gravity and lets other colliders never
		/// block the move. It sends only OnTriggerEnter and never OnTriggerExit. It returns true
		/// whenever the controller is enabled, instead of telling whether it is grounded.
		/// </summary>
		public bool SimpleMove(Vector3 speed)
		{
			if (!enabledField) return false;
			transform.position = transform.position + new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
			var now = new List<Collider>();
			foreach (var c in Engine.Components<Collider>())
				if (c.isTrigger && c.Live && !Own(c.transform) && Physics.Overlap(this, c)) now.Add(c);
			var before = touching;
			touching = now;
			foreach (var c in now) {
				if (before.Exists(x => ReferenceEquals(x, c))) continue;
				Engine.ToActive(go, "OnTriggerEnter", c);
				Engine.ToActive(c.go, "OnTriggerEnter", this);
			}
			return true;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity); }

		// Nearest hit among enabled colliders on active scene objects (triggers included, as in Unity);
		// a collider around the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = default(RaycastHit);
			var d = direction.normalized;
			if (d.sqrMagnitude == 0) return false;
			float best = distance;
			foreach (var c in Engine.Components<Collider>()) {
				if (!c.Live) continue;
				float t;
				if (!RayBox(origin, d, c.Center, c.HalfSize, out t)) continue;
				if (t <= best) {
					best = t;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		static bool RayBox(Vector3 o, Vector3 d, Vector3 c, Vector3 h, out float t)
		{
			double near = double.NegativeInfinity, far = double.PositiveInfinity;
			t = 0;
			for (int i = 0; i < 3; i++) {
				double oi = Axis(o, i), di = Axis(d, i), lo = Axis(c, i) - Axis(h, i), hi = Axis(c, i) + Axis(h, i);
				if (Math.Abs(di) < 1e-12) {
					if (oi < lo || oi > hi) return false;
					continue;
				}
				double t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			if (near < 0) return false;
			t = (float)near;
			return true;
		}

		// Box against box.
		internal static bool Overlap(Collider a, Collider b)
		{
			Vector3 ca = a.Center, ha = a.HalfSize, cb = b.Center;
			var hb = b.HalfSize;
			for (int i = 0; i < 3; i++)
				if (Math.Abs(Axis(ca, i) - Axis(cb, i)) > Axis(ha, i) + Axis(hb, i)) return false;
			return true;
		}
	}
}
