// Stand-in for Unity's audio: silent clips with a length; an AudioSource plays in game time.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public static class AudioSettings
	{
		public static double dspTime { get { return Time.time; } }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public bool mute;
		public AudioMixerGroup outputAudioMixerGroup;

		bool playing, paused;
		float startTime, pausedElapsed;

		/// <summary>Each PlayOneShot: the clip and the loudest volume it was heard at while it played (host-readable).</summary>
		public readonly List<KeyValuePair<AudioClip, float>> OneShots = new List<KeyValuePair<AudioClip, float>>();
		readonly List<float> oneShotScales = new List<float>(), oneShotEnds = new List<float>();
		[SerializeField] float currentVolume = 1f;

		/// <summary>Applies at once to the one-shots still playing, as Unity's does; mute is taken at the PlayOneShot.</summary>
		public float volume
		{
			get { return currentVolume; }
			set
			{
				currentVolume = value;
				for (int i = 0; i < OneShots.Count; i++)
					if (Time.time < oneShotEnds[i])
						OneShots[i] = new KeyValuePair<AudioClip, float>(OneShots[i].Key, Mathf.Max(OneShots[i].Value, value * oneShotScales[i]));
			}
		}

		float Elapsed { get { return paused ? pausedElapsed : Mathf.Max(0f, Time.time - startTime) * Mathf.Abs(pitch); } }

		/// <summary>True from Play (or a scheduled start) until a non-looping clip's length has passed.</summary>
		public bool isPlaying
		{
			get { return playing && !paused && (loop || clip == null || Elapsed < clip.length); }
		}

		public void Play() { PlayDelayed(0f); }

		public void PlayDelayed(float delay)
		{
			playing = true;
			paused = false;
			startTime = Time.time + delay;
		}

		public void PlayScheduled(double time) { PlayDelayed((float)(time - AudioSettings.dspTime)); }

		public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			float scale = mute ? 0f : volumeScale;
			oneShotScales.Add(scale);
			oneShotEnds.Add(Time.time + oneShot.length);
			OneShots.Add(new KeyValuePair<AudioClip, float>(oneShot, currentVolume * scale));
		}

		public void Pause()
		{
			if (!playing || paused) return;
			pausedElapsed = Elapsed;
			paused = true;
		}

		public void UnPause()
		{
			if (!paused) return;
			paused = false;
			startTime = Time.time - pausedElapsed / Mathf.Max(Mathf.Abs(pitch), 1e-4f);
		}

		public void Stop() { playing = paused = false; }
	}
}

namespace UnityEngine.Audio
{
	public sealed class AudioMixerGroup : Object { }

	public sealed class AudioMixerSnapshot : Object { }

	/// <summary>Keeps the snapshot weights it was last given, readable by the host.</summary>
	public sealed class AudioMixer : Object
	{
		public AudioMixerSnapshot[] Snapshots { get; private set; }
		public float[] Weights { get; private set; }

		public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
		{
			Snapshots = snapshots;
			Weights = weights;
		}
	}
}
