using UnityEngine;

namespace EduUtils.Visual
{
	/// <summary>
	/// Raises ParticleSystemDone once its particle system has ended, then destroys its GameObject.
	/// </summary>
	public class ParticleSystemCleaner : ParticleSystemEvent
	{
		private bool done;

		void Update()
		{
			ParticleSystem particles = GetComponent<ParticleSystem>();
			if (done || (particles != null && particles.IsAlive()))
				return;

			done = true;
			DispatchDone();
			Destroy(gameObject);
		}
	}
}
