// Stand-in for the iTween tweening library (iTween: MoveTo, ScaleTo, RotateTo, Stop, Hash). Not the real library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One tween: a component added to the target that advances in Update with scaled time.
/// Keys (any letter case): x, y, z (each optional: missing axes keep the value at the tween's start),
/// position / scale / rotation (a Vector3 or Transform), islocal, time (default 1), delay,
/// easetype (EaseType or its name; default easeOutExpo), looptype ("none", "loop", "pingPong"),
/// oncomplete, oncompletetarget (default: the target), oncompleteparams.
/// A new tween of a kind replaces a running one of the same kind on the same object.
/// When done the end value is set exactly, oncomplete is sent with SendMessage and the component removed;
/// looping tweens never complete.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { easeInQuad, easeOutExpo, easeInOutBounce, linear }
    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, Scale, Rotate }

    static readonly List<iTween> live = new List<iTween>();

    [NonSerialized] Dictionary<string, object> args;
    [NonSerialized] Kind kind;
    [NonSerialized] bool local, started, stopped;
    [NonSerialized] float duration, delay, elapsed;
    [NonSerialized] EaseType ease;
    [NonSerialized] LoopType loop;
    [NonSerialized] Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }

    /// <summary>Stops and removes every tween on target.</summary>
    public static void Stop(GameObject target)
    {
        live.RemoveAll(t => t == null);
        foreach (iTween t in live.ToArray())
            if (t.gameObject == target) t.Finish();
    }

    static void Launch(GameObject target, Hashtable table, Kind kind)
    {
        var a = new Dictionary<string, object>();
        foreach (DictionaryEntry e in table) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
        iTween t = target.AddComponent<iTween>();
        t.args = a;
        t.kind = kind;
        t.local = a.ContainsKey("islocal") && Convert.ToBoolean(a["islocal"]);
        t.duration = a.ContainsKey("time") ? Num(a["time"]) : 1f;
        t.delay = a.ContainsKey("delay") ? Num(a["delay"]) : 0f;
        t.ease = a.ContainsKey("easetype") ? ParseEnum(a["easetype"], EaseType.easeOutExpo) : EaseType.easeOutExpo;
        t.loop = a.ContainsKey("looptype") ? ParseEnum(a["looptype"], LoopType.none) : LoopType.none;
        live.Add(t);
        if (t.delay <= 0f) t.Begin();
    }

    // Captures start and end values and replaces a running tween of the same kind.
    void Begin()
    {
        live.RemoveAll(t => t == null);
        foreach (iTween o in live.ToArray())
            if (o != this && o.started && o.kind == kind && o.gameObject == gameObject) o.Finish();
        started = true;
        from = Current();
        to = from;
        string key = kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : "rotation";
        if (args.TryGetValue(key, out object v)) to = v is Transform tr ? Of(tr) : (Vector3)v;
        if (args.TryGetValue("x", out v)) to.x = Num(v);
        if (args.TryGetValue("y", out v)) to.y = Num(v);
        if (args.TryGetValue("z", out v)) to.z = Num(v);
    }

    Vector3 Current() => Of(transform);

    Vector3 Of(Transform t)
    {
        switch (kind)
        {
            case Kind.Move: return local ? t.localPosition : t.position;
            case Kind.Scale: return t.localScale;
            default: return local ? t.localEulerAngles : t.eulerAngles;
        }
    }

    void Apply(Vector3 v)
    {
        switch (kind)
        {
            case Kind.Move: if (local) transform.localPosition = v; else transform.position = v; break;
            case Kind.Scale: transform.localScale = v; break;
            default: if (local) transform.localEulerAngles = v; else transform.eulerAngles = v; break;
        }
    }

    void Update()
    {
        if (stopped) return;
        if (args == null) { Finish(); return; }   // a copy made by Instantiate carries no tween
        float dt = Time.deltaTime;
        if (!started)
        {
            delay -= dt;
            if (delay > 0f) return;
            dt = -delay;
            Begin();
        }
        elapsed += dt;
        if (elapsed < duration)
        {
            Apply(Vector3.LerpUnclamped(from, to, Eased(ease, elapsed / duration)));
            return;
        }
        Apply(to);
        if (loop == LoopType.none) { Complete(); return; }
        elapsed = duration > 0f ? elapsed % duration : 0f;
        if (loop == LoopType.pingPong) { Vector3 s = from; from = to; to = s; }
        else Apply(from);
    }

    void Complete()
    {
        Finish();
        if (!args.TryGetValue("oncomplete", out object name) || name == null) return;
        GameObject receiver = args.TryGetValue("oncompletetarget", out object r) && r is GameObject g ? g : gameObject;
        if (args.TryGetValue("oncompleteparams", out object p)) receiver.SendMessage(name.ToString(), p);
        else receiver.SendMessage(name.ToString());
    }

    void Finish()
    {
        stopped = true;
        live.Remove(this);
        enabled = false;
        Destroy(this);
    }

    static float Num(object o) => Convert.ToSingle(o, CultureInfo.InvariantCulture);

    static T ParseEnum<T>(object o, T fallback) where T : struct
    {
        if (o is T t) return t;
        return Enum.TryParse(o.ToString(), true, out T r) ? r : fallback;
    }

    static float Eased(EaseType e, float t)
    {
        switch (e)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeInOutBounce: return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) * 0.5f : BounceOut(2f * t - 1f) * 0.5f + 0.5f;
            default: return 1f - (float)Math.Pow(2, -10 * t);   // easeOutExpo
        }
    }

    static float BounceOut(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
    }
}
