using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EduUtils.Sound
{
	/// <summary>
	/// The clips of one layer, such as "SFX" or "VOICE".
	/// </summary>
	public class SoundLayer
	{
		public string name;
		public List<SoundClip> sounds = new List<SoundClip>();

		public SoundClip getSoundByName(string soundName)
		{
			return sounds.FirstOrDefault(sound => sound.Name == soundName);
		}
	}

	/// <summary>
	/// Holds the clips by layer and plays them; each playing is an AudibleSound under this object.
	/// </summary>
	public class SoundManager : MonoBehaviour
	{
		private static SoundManager instance;

		private List<SoundLayer> layers = new List<SoundLayer>();

		public static SoundManager getInstance()
		{
			if (instance == null)
				instance = new GameObject("SoundManager").AddComponent<SoundManager>();
			return instance;
		}

		/// <summary>
		/// Stops every sound and forgets every clip.
		/// </summary>
		public static void reset()
		{
			SoundManager manager = getInstance();
			manager.StopAll();
			manager.CleanUp();
			manager.layers.Clear();
		}

		public SoundLayer getLayerByName(string layerName)
		{
			return layers.FirstOrDefault(layer => layer.name == layerName);
		}

		public SoundClip addSound(AudioClip clip, string layerName)
		{
			SoundLayer layer = getLayerByName(layerName);
			if (layer == null)
			{
				layer = new SoundLayer { name = layerName };
				layers.Add(layer);
			}

			SoundClip sound = new SoundClip(clip, this);
			layer.sounds.Add(sound);
			return sound;
		}

		public List<SoundClip> addSounds(AudioClip[] clips, string layerName)
		{
			return clips.Select(clip => addSound(clip, layerName)).ToList();
		}

		public AudibleSound Play(SoundClip sound)
		{
			GameObject holder = new GameObject("Sound " + sound.Name);
			holder.transform.SetParent(transform);
			AudibleSound audible = holder.AddComponent<AudibleSound>();
			audible.Play(sound);
			Debug.Log("Playing sound: " + sound.Name);
			return audible;
		}

		public bool IsPlaying(SoundClip sound)
		{
			return GetComponentsInChildren<AudibleSound>().Any(audible => audible.Sound == sound && audible.isPlaying);
		}

		public void StopAll()
		{
			foreach (AudibleSound audible in GetComponentsInChildren<AudibleSound>())
				audible.Stop();
		}

		/// <summary>
		/// Releases the sounds that have ended.
		/// </summary>
		public void CleanUp()
		{
			foreach (AudibleSound audible in GetComponentsInChildren<AudibleSound>())
			{
				if (!audible.isPlaying)
					Destroy(audible.gameObject);
			}
		}
	}
}
