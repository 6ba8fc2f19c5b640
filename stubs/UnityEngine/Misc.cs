// Stand-in for Unity's engine (UnityEngine): renderers, materials, texts, lights, animation, particles, audio, gizmos, enums. Not the real engine; nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WP8Player }
	public enum Space { World, Self }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Texture : Object { }
	public class Font : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	// material and sharedMaterial are the same object here (no per-renderer copy is made).
	public class Renderer : Component
	{
		internal bool enabledField = true;
		Material[] mats = new Material[0];

		public bool enabled { get { return enabledField; } set { enabledField = value; } }
		public Material material {
			get { return mats.Length > 0 ? mats[0] : null; }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
		}
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUITexture : Behaviour { }

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	// Plays nothing; keeps the name of the current clip.
	public class Animation : Behaviour
	{
		public string current; // the clip last played or cross-faded
		public bool Play(string animation) { current = animation; return true; }
		public void CrossFade(string animation) { current = animation; }
	}

	public struct Particle
	{
		public Vector3 position;
		public float energy;
		public Color color;
	}

	// No simulation: particles stay as set.
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		Particle[] parts = new Particle[0];

		public Particle[] particles { get { return (Particle[])parts.Clone(); } set { parts = (Particle[])value.Clone(); } }
		public int particleCount { get { return parts.Length; } }
	}

	public class AudioSource : Behaviour
	{
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Pause() { playing = false; }
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static Color fogColor;
		public static Color ambientLight;
	}

	// Records what is drawn (Unity only draws gizmos in its editor; nothing calls OnDrawGizmos here).
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static readonly List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)>();
		public static readonly List<(Vector3 center, float radius, Color color)> spheres = new List<(Vector3, float, Color)>();

		public static void DrawLine(Vector3 from, Vector3 to) { lines.Add((from, to, color)); }
		public static void DrawSphere(Vector3 center, float radius) { spheres.Add((center, radius, color)); }

		internal static void Clear() { lines.Clear(); spheres.Clear(); color = Color.white; }
	}
}
