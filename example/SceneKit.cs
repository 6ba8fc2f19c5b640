/*
 * Builds scene pieces in code: every helper starts from Obj, which makes a named GameObject,
 * parents it when asked and sets its local position, then adds components such as colliders, text,
 * cameras or a wired AlertDialog. Prefab and Asset pass a finished object to Engine.Prefab, which
 * flags its whole hierarchy as an asset the frame loop skips.
 */
using UnityEngine;

// Tiny helpers the scene builders share: empty objects, clickable boxes, texts, cameras, prefabs.
public static class Kit
{
	public static GameObject Obj(string name, GameObject parent = null, Vector3 pos = default)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false); // keeps local place, turn and scale
		// The position is set after parenting, so pos is relative to the parent, or it is the
		// world position when there is no parent.
		go.transform.localPosition = pos;
		return go;
	}

	public static T Comp<T>(string name, GameObject parent = null, Vector3 pos = default) where T : Component
	{
		return Obj(name, parent, pos).AddComponent<T>();
	}

	public static GameObject Box(string name, GameObject parent, Vector3 pos, string tag = null, float size = 1)
	{
		var go = Obj(name, parent, pos);
		go.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
		if (tag != null) go.tag = tag;
		return go;
	}

	public static TextMesh Text(string name, GameObject parent, Vector3 pos, string text)
	{
		var go = Obj(name, parent, pos);
		go.AddComponent<MeshRenderer>();
		var t = go.AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	public static Camera Cam(string name, Vector3 pos, Vector3 euler, string tag = "MainCamera", bool enabled = true)
	{
		var cam = Comp<Camera>(name, null, pos);
		cam.transform.eulerAngles = euler;
		// Camera.main returns the first enabled, active camera tagged MainCamera, so another tag
		// or enabled false keeps this camera out of it.
		cam.gameObject.tag = tag;
		cam.enabled = enabled;
		return cam;
	}

	public static GUITexture Gui(string name, bool enabled)
	{
		var t = Comp<GUITexture>(name);
		t.enabled = enabled;
		return t;
	}

	public static GameObject Prefab(string name, params System.Type[] components)
	{
		var go = Obj(name);
		foreach (var c in components) go.AddComponent(c);
		return Engine.Prefab(go);
	}

	public static GameObject Asset(GameObject root)
	{
		return Engine.Prefab(root);
	}

	// A screen's yes/no AlertDialog at pos (hidden at y 9999), its OK and Cancel buttons at local offsets.
	public static AlertDialog Dialog(BaseScript owner, Camera cam, Vector3 pos, Vector3 ok, Vector3 cancel)
	{
		var go = Obj("AlertDialog", null, pos);
		Text("Message", go, Vector3.zero, "Are you sure?");
		var dialog = go.AddComponent<AlertDialog>();
		dialog.baseScript = owner;
		dialog.dialogCamera = cam;
		// The buttons are box colliders, and checkButtonsClick compares the hit transform against
		// these two transforms.
		dialog.btnOk = Box("OK", go, ok).transform;
		dialog.btnCancel = Box("Cancel", go, cancel).transform;
		return dialog;
	}
}
