/*
 * Lets a subclass tell subscribers, by calling DispatchDone, that its particle system has
 * finished.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Visual
{
	public class ParticleSystemEvent : MonoBehaviour
	{
		public event UnityAction<ParticleSystemEvent> ParticleSystemDone;

		protected void DispatchDone()
		{
			if (ParticleSystemDone != null)
				ParticleSystemDone(this);
		}
	}
}
