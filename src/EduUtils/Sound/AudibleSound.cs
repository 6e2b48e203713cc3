using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Sound
{
	/// <summary>
	/// One playing of a SoundClip. SoundComplete is raised once when it ends by itself, not on Stop.
	/// </summary>
	public class AudibleSound : MonoBehaviour
	{
		public event UnityAction<AudibleSound> SoundComplete;

		private AudioSource source;
		private bool finished;

		public SoundClip Sound { get; private set; }

		public bool isPlaying
		{
			get { return source != null && source.isPlaying; }
		}

		public void Play(SoundClip sound)
		{
			Sound = sound;
			source = gameObject.AddComponent<AudioSource>();
			source.clip = sound.Clip;
			source.Play();
		}

		public void Stop()
		{
			finished = true;
			source.Stop();
		}

		void Update()
		{
			if (finished || isPlaying)
				return;

			finished = true;
			if (SoundComplete != null)
				SoundComplete(this);
		}
	}
}
