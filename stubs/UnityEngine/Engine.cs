// Stand-in for the Unity player loop: the world of objects, their messages and the fixed-step frame the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances time by exactly this step, unlike Unity, whose frame time varies.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		static readonly List<GameObject> world = new List<GameObject>();
		static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		static readonly List<Action> nextFrame = new List<Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Exceptions thrown by game code during messages and coroutines (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static IEnumerable<GameObject> AllGameObjects() { return world.ToArray(); }

		internal static void Register(GameObject go) { world.Add(go); }

		/// <summary>Runs the action at the start of the next frame.</summary>
		public static void NextFrame(Action action) { nextFrame.Add(action); }

		// ---- lifecycle -------------------------------------------------------------

		internal static void Attach(GameObject go, Component component)
		{
			component.owner = go;
			if (component is Transform t) { go.transform = t; }
			go.components.Add(component);
			if (go.activeInHierarchy) WakeComponent(component);
		}

		internal static void ReplaceTransform(GameObject go, Transform replacement)
		{
			var old = go.transform;
			replacement.owner = go;
			replacement.localPosition = old.localPosition;
			replacement.localScale = old.localScale;
			replacement.localRotation = old.localRotation;
			replacement.children = old.children;
			foreach (var child in replacement.children) child.parentTransform = replacement;
			replacement.parentTransform = old.parentTransform;
			if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = replacement;
			go.components[go.components.IndexOf(old)] = replacement;
			go.transform = replacement;
			old.destroyed = true;
		}

		internal static void WakeComponent(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake", null, false);
			}
			if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Send(c, "OnEnable", null, false);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfFlag == value) return;
			bool was = go.activeInHierarchy;
			go.activeSelfFlag = value;
			if (was != go.activeInHierarchy) ActivationChanged(go, !was);
		}

		static void ActivationChanged(GameObject go, bool nowActive)
		{
			foreach (var c in go.components.ToArray())
			{
				if (nowActive) WakeComponent(c);
				else if (c.awoken && c is Behaviour b && b.enabled) Send(c, "OnDisable", null, false);
			}
			if (!nowActive) Coroutines.StopAll(go);
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelfFlag) ActivationChanged(child.gameObject, nowActive);
		}

		// ---- messages --------------------------------------------------------------

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			if (methods.TryGetValue(key, out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition);
			methods[key] = found;
			return found;
		}

		/// <summary>Calls the nearest method of that name, private ones included; an IEnumerator result runs as a coroutine.</summary>
		internal static bool Send(Component c, string name, object arg, bool hasArg)
		{
			var m = FindMethod(c.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object result;
			try
			{
				result = m.Invoke(c, ps.Length == 0 ? null : new[] { hasArg ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return true;
			}
			// Any message that returns an IEnumerator starts a coroutine here, including Awake or
			// Update. Unity runs only Start and certain event messages as coroutines.
			if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
			return true;
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		internal static void SendMessage(GameObject go, string name, object arg, bool hasArg)
		{
			foreach (var c in go.components.ToArray())
				if (!(c is Behaviour b) || b.enabled) Send(c, name, arg, hasArg);
		}

		/// <summary>Sends OnApplicationPause(paused) to every active object, as the device does when the app goes out or comes back.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (var go in world.ToArray())
				if (go.activeInHierarchy) SendMessage(go, "OnApplicationPause", paused, true);
		}

		// ---- destruction -----------------------------------------------------------

		internal static void Destroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null)) return;
			destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				// As in Unity, an object being destroyed is no longer found (FindObjectOfType in OnDestroy).
				world.Remove(go);
				foreach (var c in go.components.ToArray()) DestroyComponent(c, active);
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				go.destroyed = true;
			}
			else if (obj is Component c)
			{
				// Destroying a Transform is silently ignored here, while Unity logs an error and
				// refuses it.
				if (c is Transform) return;
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c.awoken && active && c is Behaviour b && b.enabled) Send(c, "OnDisable", null, false);
			if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Coroutines.CancelInvoke(mb); }
			if (c.awoken) Send(c, "OnDestroy", null, false);
			c.destroyed = true;
		}

		// ---- scenes ----------------------------------------------------------------

		/// <summary>Destroys every root object that was not kept with DontDestroyOnLoad.</summary>
		internal static void UnloadScene()
		{
			foreach (var go in world.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
		}

		// ---- the frame loop --------------------------------------------------------

		/// <summary>Runs one frame: time, queued actions, physics, Start, Update, coroutines, LateUpdate, end of frame.</summary>
		public static void Step()
		{
			Time.Advance(FrameTime);
			var actions = nextFrame.ToArray();
			nextFrame.Clear();
			foreach (var action in actions) action();

			Physics2D.Step(world.ToArray());
			Coroutines.Resume(Coroutines.Phase.FixedUpdate);

			RunStarts();
			foreach (var c in ActiveBehaviours()) if (c.started) Send(c, "Update", null, false);
			Coroutines.Resume(Coroutines.Phase.Update);
			Coroutines.RunInvokes();
			foreach (var c in ActiveBehaviours()) if (c.started) Send(c, "LateUpdate", null, false);
			Coroutines.Resume(Coroutines.Phase.EndOfFrame);

			foreach (var entry in destroyQueue.ToArray())
			{
				if (entry.Key > Time.time + 1e-4f) continue;
				destroyQueue.Remove(entry);
				DestroyNow(entry.Value);
			}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var pending = ActiveBehaviours().Where(c => !c.started).ToArray();
				if (pending.Length == 0) return;
				foreach (var c in pending)
				{
					if (c.started || c.destroyed || !c.isActiveAndEnabled) continue;
					c.started = true;
					Send(c, "Start", null, false);
				}
			}
		}

		static List<Behaviour> ActiveBehaviours()
		{
			var list = new List<Behaviour>();
			foreach (var go in world.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.components)
						if (c is Behaviour b && b.enabled && c.awoken && !c.destroyed) list.Add(b);
			return list;
		}

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++) Step();
		}

		public static void RunFor(float seconds)
		{
			Step(Mathf.CeilToInt(seconds / FrameTime - 1e-3f));
		}

		/// <summary>Runs frames until the condition holds; false if it still does not after maxSeconds.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f)
		{
			float end = Time.time + maxSeconds;
			while (!condition())
			{
				if (Time.time >= end) return false;
				Step();
			}
			return true;
		}

		/// <summary>A new launch: every object goes (OnDestroy runs), time starts again, saved prefs are read from their file again.</summary>
		public static void Reset()
		{
			foreach (var go in world.ToArray())
				if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			world.Clear();
			destroyQueue.Clear();
			nextFrame.Clear();
			Coroutines.Clear();
			Exceptions.Clear();
			Physics2D.Clear();
			Time.Restart();
			PlayerPrefs.Forget();
			Social.Reset();
		}
	}
}
