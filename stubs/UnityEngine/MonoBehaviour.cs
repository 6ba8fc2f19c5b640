// Stand-in for Unity's engine (UnityEngine): MonoBehaviour, coroutines, yield instructions. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested on top).
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int resumeFrame;
		internal double resumeTime;
		internal Coroutine waitFor;

		internal bool Ready {
			get { return Time.frameCount >= resumeFrame && Time.now >= resumeTime - 1e-5 && (waitFor == null || waitFor.done); }
		}

		internal void Step()
		{
			while (!done) {
				if (stack.Count == 0) { done = true; return; }
				var top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { done = true; Engine.Report(e, owner, "coroutine"); return; }
				if (!more) { stack.Pop(); continue; }
				var y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				resumeFrame = Time.frameCount + 1;
				resumeTime = y is WaitForSeconds w ? Time.Current + w.seconds : 0;
				waitFor = y as Coroutine;
				return;
			}
		}
	}
}
