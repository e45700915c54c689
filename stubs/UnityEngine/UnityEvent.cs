// Stand-in for UnityEngine.Events: UnityEvent with runtime listeners and editor-made (persistent) listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		// A persistent listener as the inspector stores it: a target object and a method name.
		internal sealed class PersistentCall
		{
			public Object target;
			public MethodInfo method;
			public object[] arguments;
		}

		internal List<PersistentCall> persistent = new List<PersistentCall>();
		protected List<Delegate> runtime = new List<Delegate>();

		public int GetPersistentEventCount() { return persistent.Count; }

		public void RemoveAllListeners() { runtime.Clear(); }

		protected void InvokeAll(object[] args)
		{
			// The call list is taken before invoking: listeners added meanwhile wait for the next Invoke.
			var calls = persistent.ToArray();
			var listeners = runtime.ToArray();
			foreach (var call in calls)
				if (call.target) call.method.Invoke(call.target, call.arguments ?? (call.method.GetParameters().Length == 0 ? null : args));
			foreach (var listener in listeners) listener.DynamicInvoke(args);
		}

		internal void AddPersistent(Delegate call, object[] arguments = null)
		{
			persistent.Add(new PersistentCall { target = call.Target as Object, method = call.Method, arguments = arguments });
		}

		// A clone keeps the persistent listeners, pointed at the cloned objects; runtime listeners are not serialized.
		internal UnityEventBase CloneRemapped(Dictionary<Object, Object> map)
		{
			var copy = (UnityEventBase)MemberwiseClone();
			copy.runtime = new List<Delegate>();
			copy.persistent = new List<PersistentCall>();
			foreach (var call in persistent)
			{
				var target = call.target != null && map.TryGetValue(call.target, out var mapped) ? mapped : call.target;
				copy.persistent.Add(new PersistentCall { target = target, method = call.method, arguments = call.arguments });
			}
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { runtime.Add(call); }

		public void RemoveListener(UnityAction call) { runtime.Remove(call); }

		public void Invoke() { InvokeAll(new object[0]); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { runtime.Add(call); }

		public void RemoveListener(UnityAction<T0> call) { runtime.Remove(call); }

		public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
	}
}

namespace UnityEditor.Events
{
	using UnityEngine.Events;

	/// <summary>What the inspector does when a listener is wired to an event in the editor.</summary>
	public static class UnityEventTools
	{
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { unityEvent.AddPersistent(call); }

		public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) { unityEvent.AddPersistent(call); }

		/// <summary>A listener with an int argument set in the inspector (a stage button's number).</summary>
		public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) { unityEvent.AddPersistent(call, new object[] { argument }); }
	}
}
