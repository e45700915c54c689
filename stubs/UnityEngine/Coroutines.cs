// Stand-in for Unity's coroutine scheduler and Invoke: yields are waited on frame by frame in game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress jumps from 0 to 1 in this stub, while Unity reports fractional progress while
		/// an operation loads.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		/// <summary>
		/// A handler added after Complete has run is never called here, while Unity calls a late
		/// subscriber at once.
		/// </summary>
		public event Action<AsyncOperation> completed;
		internal void Complete() { isDone = true; completed?.Invoke(this); }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal Coroutine parent, child;
		internal Func<bool> ready;
		internal Coroutines.Phase phase;
		internal bool done;
	}

	internal static class Coroutines
	{
		internal enum Phase { FixedUpdate, Update, EndOfFrame }

		sealed class Invocation { public MonoBehaviour target; public string method; public float due; }

		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine };
			running.Add(co);
			Advance(co);
			return co;
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			running.Remove(co);
			if (co.parent != null && !co.parent.done) { co.parent.child = null; Advance(co.parent); }
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Engine.Report(e); more = false; }
			if (co.done) return;
			if (!more) { Finish(co); return; }
			var current = co.routine.Current;
			co.phase = Phase.Update;
			int frame = Time.frameCount;
			switch (current)
			{
				case null:
					co.ready = () => Time.frameCount > frame;
					return;
				case WaitForSeconds wait:
					float until = Time.time + wait.seconds;
					co.ready = () => Time.time >= until - 1e-4f;
					return;
				case WaitForFixedUpdate _:
					co.phase = Phase.FixedUpdate;
					co.ready = () => Time.frameCount > frame;
					return;
				case WaitForEndOfFrame _:
					co.phase = Phase.EndOfFrame;
					co.ready = () => true;
					return;
				case Coroutine other:
					co.ready = () => other.done;
					return;
				case AsyncOperation op:
					co.ready = () => op.isDone;
					return;
				case IEnumerator nested:
					var child = new Coroutine { owner = co.owner, routine = nested, parent = co };
					co.child = child;
					co.ready = () => false;
					running.Add(child);
					Advance(child);
					return;
				default:
					co.ready = () => Time.frameCount > frame;
					return;
			}
		}

		internal static void Resume(Phase phase)
		{
			foreach (var co in running.ToArray())
			{
				if (co.done || co.child != null || co.phase != phase) continue;
				if (!co.owner) { Stop(co); continue; }
				bool go;
				try { go = co.ready(); }
				catch (Exception e) { Engine.Report(e); Stop(co); continue; }
				if (go) Advance(co);
			}
		}

		internal static void Stop(Coroutine co)
		{
			if (co == null || co.done) return;
			co.done = true;
			running.Remove(co);
			if (co.child != null) Stop(co.child);
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (var co in running.Where(c => c.owner == owner && c.routine == routine).ToArray()) Stop(co);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (var co in running.Where(c => ReferenceEquals(c.owner, owner)).ToArray()) Stop(co);
		}

		internal static void StopAll(GameObject go)
		{
			foreach (var co in running.Where(c => ReferenceEquals(c.owner.owner, go)).ToArray()) Stop(co);
		}

		internal static void Invoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(new Invocation { target = target, method = method, due = Time.time + delay });
		}

		internal static void CancelInvoke(MonoBehaviour target)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.target, target));
		}

		internal static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (i.due > Time.time + 1e-4f) continue;
				invokes.Remove(i);
				if (i.target && i.target.gameObject.activeInHierarchy) Engine.Send(i.target, i.method, null, false);
			}
		}

		internal static void Clear()
		{
			running.Clear();
			invokes.Clear();
		}
	}
}
