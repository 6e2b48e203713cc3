using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
	/// <summary>
	/// Raises ColliderEntered for each collider that starts to touch this object's collider.
	/// </summary>
	public class ColliderEventSystem : MonoBehaviour
	{
		public event UnityAction<ColliderEventSystem, Collider2D> ColliderEntered;

		void OnTriggerEnter2D(Collider2D other)
		{
			if (ColliderEntered != null)
				ColliderEntered(this, other);
		}
	}
}
