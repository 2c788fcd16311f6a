// Stand-in for the engine's audio (AudioSource, AudioClip, AudioListener): not the engine, just what src/ calls,
// enough for the game to run headless. Nothing sounds; what was played is recorded in AudioSource.played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Blank art: 0 means unknown, and a source playing it keeps playing until stopped.
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		// The clip names of every Play and PlayOneShot, in order, so a run can be read.
		public static readonly List<string> played = new List<string>();

		bool playing;
		double startedAt;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float time
		{
			get => playing ? (float)(Time.realD - startedAt) : 0f;
			set => startedAt = Time.realD - value;
		}
		public bool isPlaying => playing && (clip == null || clip.length <= 0f || Time.realD - startedAt < clip.length);

		public void Play()
		{
			if (clip == null) return;
			played.Add(clip.name);
			if (!playing) startedAt = Time.realD;
			playing = true;
		}
		public void PlayOneShot(AudioClip oneShot) => PlayOneShot(oneShot, 1f);
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { if (oneShot != null) played.Add(oneShot.name); }
		public void Stop() { playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
