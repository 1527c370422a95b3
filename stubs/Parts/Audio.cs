// Part of the plain Unity stand-in: audio (AudioSource, AudioClip, AudioListener) and the mixer (UnityEngine.Audio). Nothing is heard.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public enum AudioRolloffMode { }

	public sealed class AudioClip : Object
	{
		// a placeholder clip (Resources.Load) is a second of silence
		public float length => 1;
		AudioClip() { }
	}

	public sealed class AudioListener : Behaviour { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public AudioMixerGroup outputAudioMixerGroup;
		public bool mute, bypassEffects, bypassListenerEffects, bypassReverbZones, playOnAwake = true, loop;
		public int priority = 128;
		public float pitch = 1, panStereo, spatialBlend, reverbZoneMix = 1, dopplerLevel = 1, minDistance = 1, spread, maxDistance = 500;
		public AudioRolloffMode rolloffMode;
		[SerializeField] float vol = 1;
		float startedAt;
		bool playing;

		public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
		// Playing from Play until the clip's length has passed (unscaled game time), or for ever when looping.
		public bool isPlaying => playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length);

		public void Play()
		{
			if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			playing = true;
			startedAt = Time.unscaledTime;
		}
		public void Stop() => playing = false;
		public void PlayOneShot(AudioClip clip) { }
	}
}

namespace UnityEngine.Audio
{
	public sealed class AudioMixerGroup : Object { }

	public sealed class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();
		// Not Unity API: the snapshot last transitioned to, for tests to read.
		public AudioMixerSnapshot snapshotInForce { get; internal set; }

		// The stand-in mixer (made by the host) holds a snapshot for every name asked for.
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			if (!snapshots.TryGetValue(name, out AudioMixerSnapshot s)) snapshots[name] = s = new AudioMixerSnapshot { name = name, audioMixer = this };
			return s;
		}
		public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
	}

	public sealed class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer { get; internal set; }
		public void TransitionTo(float timeToReach) => audioMixer.snapshotInForce = this;
	}
}
