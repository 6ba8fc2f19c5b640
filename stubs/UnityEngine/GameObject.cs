// Stand-in for Unity's engine (UnityEngine): GameObject, Component, Behaviour, Transform. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true, isPrefab;
		[NonSerialized] readonly Transform ownTransform;
		[NonSerialized] string tagName = "Untagged";
		/// <summary>
		/// Any int is stored here, unlike Unity, whose layer setter accepts only 0 to 31 and
		/// reports an error for other values.
		/// </summary>
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.go = this;
			components.Add(ownTransform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// The setter stores any string, so a tag that is not defined in the project is accepted in
		/// this stub, unlike Unity, which rejects an undefined tag with an error.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (ownTransform.parentT == null || ownTransform.parentT.go.activeInHierarchy); }
		}

		// Activation wakes (Awake/OnEnable) the behaviours that become active; deactivation sends
		// OnDisable and stops their coroutines, as in Unity.
		public void SetActive(bool value)
		{
			if (active == value) return;
			var before = value ? null : ActiveBehaviours();
			active = value;
			if (value) {
				foreach (var b in ActiveBehaviours())
					if (!b.awoken) Engine.Wake(b, false);
					else if (b.enabledField) Engine.Message(b, "OnEnable");
			} else {
				foreach (var b in before) {
					if (b.enabledField && b.awoken) Engine.Message(b, "OnDisable");
					Engine.StopCoroutines(b);
				}
			}
		}

		List<MonoBehaviour> ActiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			if (activeInHierarchy) Collect(this, list);
			return list;
		}

		static void Collect(GameObject go, List<MonoBehaviour> list)
		{
			if (!go.active) return;
			foreach (var c in go.components) if (c is MonoBehaviour b && !b.destroyed) list.Add(b);
			foreach (var t in go.ownTransform.children) Collect(t.go, list);
		}

		internal Component AddComponentNoWake(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour b) Engine.behaviours.Add(b);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			var c = AddComponentNoWake(componentType);
			if (c is MonoBehaviour b) Engine.Wake(b);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		// Searches this object, then its children depth first; active objects only, as in Unity.
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			var c = GetComponent(type);
			if (c != null) return c;
			foreach (var t in ownTransform.children) {
				c = t.go.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed) Engine.Message(b, methodName, value, true);
		}

		// By name, or by "a/b/c" path (a leading "/" means a root); active scene objects only.
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			var parts = (rooted ? name.Substring(1) : name).Split('/');
			foreach (var go in Engine.objects) {
				if (go.destroyed || go.isPrefab || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				var t = go.ownTransform.parentT;
				int i = parts.Length - 2;
				for (; i >= 0 && t != null && t.go.name == parts[i]; i--) t = t.parentT;
				if (i < 0 && (!rooted || t == null)) return go;
			}
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

		public Renderer renderer { get { return go.renderer; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
		public AudioSource audio { get { return go.audio; } }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled {
			get { return enabledField; }
			set {
				if (enabledField == value) return;
				enabledField = value;
				if (this is MonoBehaviour b && b.awoken && go.activeInHierarchy) Engine.Message(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		public Vector3 position {
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = localRot * Vector3.Scale(localScl, p) + localPos;
			return parentT == null ? v : parentT.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(localRot) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		// Setting the parent keeps the world position, rotation and (roughly) scale, as in Unity.
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			var pos = position; var rot = rotation; var scale = lossyScale;
			Attach(newParent);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			var ps = newParent == null ? Vector3.one : newParent.lossyScale;
			localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}

		internal void Attach(Transform newParent)
		{
			if (parentT != null) parentT.children.RemoveAll(t => ReferenceEquals(t, this));
			parentT = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		/// <summary>
		/// Enumerates a copy of the child list taken when the loop starts, so reparenting children
		/// inside a foreach still visits every child present at the start. Unity's enumerator reads
		/// children by index from the live list, so there reparenting during the loop can skip
		/// children.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// Child by name or "a/b" path below this transform; inactive children count, as in Unity.
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/')) {
				t = t.children.Find(c => c.go.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			var dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, Vector3.up);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			var q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
	}
}
