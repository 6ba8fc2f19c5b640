// Stand-in for Unity's engine (UnityEngine): the frame loop, message dispatch and the host API. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// Drives the stand-in: scenes are registered builders, frames are run by the host.
	public static class Engine
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string, int), (MethodInfo, int)> methods = new Dictionary<(Type, string, int), (MethodInfo, int)>();
		static readonly HashSet<string> reported = new HashSet<string>();
		static bool building, inFrame, loading;
		static string pendingLevel;
		static GameObject hovered;

		public static List<string> OpenedUrls = new List<string>();
		// Exceptions thrown by scripts (Unity logs them and goes on; so does this loop).
		public static List<Exception> Errors = new List<Exception>();

		public static string LoadedLevel { get { return Application.loadedLevelName; } }

		public static IEnumerable<GameObject> LiveObjects {
			get { return objects.Where(o => !o.destroyed && !o.isPrefab).ToList(); }
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void Reset()
		{
			foreach (var go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingAwake.Clear(); pendingStart.Clear(); destroys.Clear();
			PlayerPrefs.DeleteAll();
			Random.InitState(0); // a fresh world plays the same way every time
			Time.Reset();
			Input.Reset();
			Screen.width = 1024; Screen.height = 768;
			OpenedUrls.Clear(); Errors.Clear(); reported.Clear(); Gizmos.Clear();
			RenderSettings.skybox = null; RenderSettings.fogColor = default(Color); RenderSettings.ambientLight = default(Color);
			GUI.skin = new GUISkin();
			Application.loadedLevelName = "";
			pendingLevel = null; hovered = null; building = inFrame = loading = false;
		}

		// Marks root's hierarchy as an asset: outside the scene, never updated, found or unloaded.
		public static GameObject Prefab(GameObject root)
		{
			root.isPrefab = true;
			foreach (Transform child in root.transform) Prefab(child.gameObject);
			return root;
		}

		public static void SetMouse(Vector3 screenPosition, bool held) { Input.position = screenPosition; Input.hostHeld = held; }

		// Screen point of go (its collider's centre if it has one) through the nearest camera
		// that sees it within the screen.
		public static Vector3 ScreenPointOf(GameObject go)
		{
			var target = go.transform.position;
			var col = go.GetComponent<Collider>();
			if (col != null) target = col.Center;
			Vector3 best = default(Vector3);
			float bestZ = float.MaxValue;
			foreach (var cam in Components<Camera>()) {
				if (!cam.go.activeInHierarchy) continue;
				var s = cam.WorldToScreenPoint(target);
				if (s.z >= 0 && s.z < bestZ && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height) {
					best = new Vector3(s.x, s.y, 0);
					bestZ = s.z;
				}
			}
			if (bestZ == float.MaxValue) throw new InvalidOperationException("no camera sees " + go.name);
			return best;
		}

		public static void RunSeconds(float s)
		{
			int n = (int)Math.Ceiling(s / 0.02 - 1e-4);
			for (int i = 0; i < n; i++) Frame(0.02f);
		}

		public static void Frame(float dt = 0.02f)
		{
			inFrame = true;
			try {
				Time.BeginFrame(dt);
				Input.BeginFrame();
				RunStarts();
				while (Time.timeScale > 0 && Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-5) {
					Time.fixedNow += Time.fixedDeltaTime;
					Time.inFixed = true;
					try { Broadcast("FixedUpdate"); } finally { Time.inFixed = false; }
				}
				MouseEvents();
				RunStarts();
				Broadcast("Update");
				foreach (var c in coroutines.ToArray()) if (!c.done && c.Ready) c.Step();
				Broadcast("LateUpdate");
				Broadcast("OnGUI");
				var due = destroys.Where(d => Time.now >= d.Value - 1e-5).ToList();
				destroys.RemoveAll(d => Time.now >= d.Value - 1e-5);
				foreach (var d in due) DestroyNow(d.Key);
				Compact();
			} finally { inFrame = false; }
			if (pendingLevel != null) { var name = pendingLevel; pendingLevel = null; LoadNow(name); }
		}

		internal static void LoadLevel(string name)
		{
			if (inFrame || loading) pendingLevel = name;
			else LoadNow(name);
		}

		static void LoadNow(string name)
		{
			while (name != null) {
				if (!scenes.TryGetValue(name, out var build)) throw new InvalidOperationException("no scene " + name);
				foreach (var go in objects.ToArray()) if (!go.isPrefab) DestroyNow(go);
				destroys.RemoveAll(d => d.Key.destroyed);
				Compact();
				hovered = null;
				Application.loadedLevelName = name;
				loading = building = true;
				try {
					build();
					building = false;
					var list = pendingAwake.ToArray();
					pendingAwake.Clear();
					foreach (var b in list) TryAwake(b);
				} finally { loading = building = false; pendingAwake.Clear(); }
				name = pendingLevel;
				pendingLevel = null;
			}
		}

		internal static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			pendingStart.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		// A new or newly activated behaviour: Awake/OnEnable now, or after the scene build.
		internal static void Wake(MonoBehaviour b, bool isNew = true)
		{
			if (isNew) pendingStart.Add(b);
			if (building) pendingAwake.Add(b);
			else TryAwake(b);
		}

		static void TryAwake(MonoBehaviour b)
		{
			if (b.awoken || b.destroyed || b.go.isPrefab || !b.go.activeInHierarchy) return;
			b.awoken = true;
			Message(b, "Awake");
			if (b.enabledField && !b.destroyed && b.go.activeInHierarchy) Message(b, "OnEnable");
		}

		static void RunStarts()
		{
			if (pendingStart.Count == 0) return;
			var list = pendingStart;
			pendingStart = new List<MonoBehaviour>();
			foreach (var b in list) {
				if (b.destroyed || b.go.isPrefab) continue;
				if (!b.awoken || !b.enabledField || !b.go.activeInHierarchy) { pendingStart.Add(b); continue; }
				b.started = true;
				Message(b, "Start");
				Message(b, "Main");
			}
		}

		static void Broadcast(string name)
		{
			foreach (var b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.enabledField && b.go.activeInHierarchy && !b.go.isPrefab)
					Message(b, name);
		}

		// OnMouseEnter / OnMouseExit / OnMouseDown from a ray of the mouse through Camera.main.
		static void MouseEvents()
		{
			var cam = Camera.main;
			GameObject over = null;
			if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit)) over = hit.collider.go;
			if (!ReferenceEquals(over, hovered)) {
				if (hovered != null) ToActive(hovered, "OnMouseExit", null);
				if (over != null) ToActive(over, "OnMouseEnter", null);
				hovered = over;
			}
			if (over != null && Input.GetMouseButtonDown(0)) ToActive(over, "OnMouseDown", null);
		}

		// Sends to the enabled, awoken behaviours of an active object.
		internal static void ToActive(GameObject go, string name, object arg)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour b && b.awoken && b.enabledField && !b.destroyed) Message(b, name, arg, arg != null);
		}

		// Calls the method found by name on the most derived class first (any visibility); an
		// IEnumerator result runs as a coroutine of b.
		internal static void Message(MonoBehaviour b, string name, object arg = null, bool withArg = false)
		{
			var (m, count) = Method(b.GetType(), name, withArg ? 1 : 0);
			if (m == null && withArg) (m, count) = Method(b.GetType(), name, 0);
			if (m == null) return;
			object result;
			try { result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, count == 0 ? null : new[] { arg }, null); }
			catch (Exception e) { Report(e, b, name); return; }
			if (result is IEnumerator routine) StartCoroutine(b, routine);
		}

		static (MethodInfo, int) Method(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (methods.TryGetValue(key, out var found)) return found;
			MethodInfo m = null;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == args);
			return methods[key] = (m, args);
		}

		internal static void Report(Exception e, MonoBehaviour b, string where)
		{
			if (Errors.Count < 1000) Errors.Add(e);
			var site = (ReferenceEquals(b, null) ? "" : b.GetType().Name) + "." + where;
			if (reported.Add(site + e.GetType().Name + e.Message))
				Console.Error.WriteLine("[engine] exception in " + site + ": " + e);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			if (routine == null) return null;
			if (b.destroyed || b.go.isPrefab || !b.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + b.go.name + "' is inactive");
				return null;
			}
			var c = new Coroutine { owner = b };
			c.stack.Push(routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour b)
		{
			foreach (var c in coroutines) if (ReferenceEquals(c.owner, b)) c.done = true;
		}

		// Destroy: at the end of the frame (after a delay, in scaled time); at once outside a frame.
		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (!inFrame && t <= 0) { DestroyNow(obj); Compact(); }
			else destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go) {
				foreach (var child in go.transform.children.ToArray()) DestroyNow(child.go);
				go.transform.Attach(null);
				foreach (var c in go.components) Kill(c);
				go.destroyed = true;
			} else if (obj is Component c) {
				if (c is Transform) return;
				c.go.components.RemoveAll(x => ReferenceEquals(x, c));
				Kill(c);
			} else obj.destroyed = true;
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour b) StopCoroutines(b);
		}

		internal static IEnumerable<T> Components<T>() where T : Component
		{
			foreach (var go in objects)
				if (!go.destroyed && !go.isPrefab)
					foreach (var c in go.components) if (c is T t && !c.destroyed) yield return t;
		}
	}

	public static class Time
	{
		internal static double now, fixedNow;
		internal static bool inFixed;
		static float frameDelta;

		internal static double Current { get { return inFixed ? fixedNow : now; } }
		public static float time { get { return (float)Current; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			frameDelta = dt * timeScale;
			now += frameDelta;
		}

		internal static void Reset()
		{
			now = fixedNow = 0;
			frameDelta = 0;
			frameCount = 0;
			inFixed = false;
			timeScale = 1;
			fixedDeltaTime = 0.02f;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Always WindowsPlayer in this stub, unlike Unity, which reports the platform it runs on,
		/// so AlertDialog always takes its mouse path.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		// At the end of the frame (at once when called outside a frame) the scene is replaced.
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		/// <summary>
		/// The URL is only recorded in OpenedUrls, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live in memory only and Reset clears them, unlike Unity, which keeps PlayerPrefs
		/// between runs.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Screen
	{
		/// <summary>
		/// Settable and 1024 by 768 at start in this stub, unlike Unity, where the size is
		/// read-only and follows the real window.
		/// </summary>
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard error, unlike Unity, which sends the message to its own console and
		/// log.
		/// </summary>
		public static void LogError(object message) { Console.Error.WriteLine("[error] " + message); }
	}
}
