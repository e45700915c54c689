// Stand-in for UnityEngine.Animator: Play runs a clip of its controller by name; the clip's AnimationEvents are sent to the object as time passes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	/// <summary>Clip data as the host gives it: a length and its events. No clip, no event.</summary>
	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();
		public float length;
		public bool isLooping;

		public AnimationEvent[] events { get { return clipEvents.ToArray(); } }

		public void AddEvent(AnimationEvent evt) { clipEvents.Add(evt); }
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public sealed class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;

		AnimationClip current;
		float clipTime;
		int nextEvent;

		/// <summary>The clip playing now (host-readable).</summary>
		public string CurrentClipName { get { return current != null ? current.name : null; } }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

		/// <summary>Without a normalized time a clip already playing goes on; with one it starts from there.</summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			var clip = runtimeAnimatorController == null ? null
				: runtimeAnimatorController.animationClips.FirstOrDefault(c => c != null && c.name == stateName);
			if (clip == null)
			{
				Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName);
				return;
			}
			if (clip == current && float.IsNegativeInfinity(normalizedTime)) return;
			current = clip;
			clipTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * clip.length;
			nextEvent = clip.events.OrderBy(e => e.time).Count(e => e.time < clipTime);
		}

		void Update()
		{
			if (current == null) return;
			clipTime += Time.deltaTime * speed;
			var events = current.events.OrderBy(e => e.time).ToArray();
			var clip = current;
			while (clip == current && nextEvent < events.Length && events[nextEvent].time <= clipTime + 1e-4f)
				Engine.SendMessage(gameObject, events[nextEvent++].functionName, null, false);
			if (clip == current && clip.isLooping && clipTime >= clip.length && clip.length > 0)
			{
				clipTime %= clip.length;
				nextEvent = 0;
			}
		}
	}
}
