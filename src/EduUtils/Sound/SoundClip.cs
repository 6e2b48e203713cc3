using UnityEngine;

namespace EduUtils.Sound
{
	/// <summary>
	/// A clip registered in a layer of the SoundManager.
	/// </summary>
	public class SoundClip
	{
		private SoundManager manager;

		public SoundClip(AudioClip clip, SoundManager manager)
		{
			Clip = clip;
			this.manager = manager;
		}

		public AudioClip Clip { get; private set; }

		public float Length
		{
			get { return Clip.length; }
		}

		public string Name
		{
			get { return Clip.name; }
		}

		public AudibleSound Play()
		{
			return manager.Play(this);
		}
	}
}
