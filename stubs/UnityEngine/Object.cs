// Stand-in for Unity's engine (UnityEngine): Object with Unity's null semantics, Instantiate, Destroy. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable SYSLIB0050 // Unity's own serialization rules are followed here, not .NET's formatters
namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		// A destroyed object compares equal to null and is false as a bool, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Unity prints the full type name, such as UnityEngine.GameObject; this gives only the
		/// short name.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// Unlike Unity, which copies any Object and throws ArgumentException for a null original,
		/// this stub handles only a Material, a Component or a GameObject: a null original ends in
		/// a NullReferenceException inside Make, and any other type ends in an InvalidCastException
		/// at the GameObject cast.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj, 0); }
		public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }
	}

	// Instantiate: copies a GameObject hierarchy, its components and the fields Unity would serialize,
	// pointing references into the copied hierarchy at the copies.
	static class Cloner
	{
		enum Kind { Skip, Ref, Value, Array, List, Class }
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			// A copied Material keeps its source's name here, whereas Unity appends (Clone) to the
			// name.
			if (original is Material m) return new Material(m);
			var component = original as Component;
			var source = component != null ? component.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			var created = new List<MonoBehaviour>();
			var root = Make(source, null, map, pairs, created);
			root.name = source.name + "(Clone)";
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			root.transform.position = position ?? source.transform.position;
			root.transform.rotation = rotation ?? source.transform.rotation;
			foreach (var b in created) Engine.Wake(b);
			return component != null ? (Object)map[component] : root;
		}

		static GameObject Make(GameObject src, Transform parent, Dictionary<object, object> map,
			List<KeyValuePair<Component, Component>> pairs, List<MonoBehaviour> created)
		{
			var go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.active = src.active;
			if (parent != null) go.transform.Attach(parent);
			map[src] = go;
			foreach (var c in src.components) {
				if (c.destroyed) continue;
				var copy = c is Transform ? go.transform : go.AddComponentNoWake(c.GetType());
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
				if (copy is MonoBehaviour mb) created.Add(mb);
			}
			foreach (var child in src.transform.children) Make(child.gameObject, go.transform, map, pairs, created);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in Fields(src.GetType())) {
				object v = Copy(f.FieldType, f.GetValue(src), map, out bool ok);
				if (ok) f.SetValue(dst, v);
			}
		}

		// Engine types keep all their state except [NonSerialized] bookkeeping; script types follow
		// Unity's rule: public or [SerializeField], not [NonSerialized], not static, not readonly.
		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var cached)) return cached;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType) {
				bool engine = t.Namespace == "UnityEngine";
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					list.Add(f);
				}
			}
			return fieldCache[type] = list.ToArray();
		}

		static Kind KindOf(Type t)
		{
			if (typeof(Object).IsAssignableFrom(t)) return Kind.Ref;
			if (t.IsValueType || t == typeof(string)) return Kind.Value;
			if (t.IsArray) return t.GetArrayRank() == 1 && KindOf(t.GetElementType()) != Kind.Skip ? Kind.Array : Kind.Skip;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return KindOf(t.GetGenericArguments()[0]) != Kind.Skip ? Kind.List : Kind.Skip;
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(Type.EmptyTypes) != null) return Kind.Class;
			return Kind.Skip;
		}

		static object Copy(Type t, object v, Dictionary<object, object> map, out bool ok)
		{
			ok = true;
			switch (KindOf(t)) {
				case Kind.Ref: return v != null && map.TryGetValue(v, out var r) ? r : v;
				case Kind.Value: return v;
				case Kind.Array:
					if (v == null) return null;
					var a = (System.Array)v;
					var e = t.GetElementType();
					var na = System.Array.CreateInstance(e, a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(Copy(e, a.GetValue(i), map, out _), i);
					return na;
				case Kind.List:
					if (v == null) return null;
					var le = t.GetGenericArguments()[0];
					var nl = (IList)Activator.CreateInstance(t);
					foreach (var x in (IList)v) nl.Add(Copy(le, x, map, out _));
					return nl;
				case Kind.Class:
					if (v == null) return null;
					var n = Activator.CreateInstance(v.GetType());
					CopyFields(v, n, map);
					return n;
			}
			ok = false;
			return null;
		}
	}
}
