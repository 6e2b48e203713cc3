using UnityEngine;

namespace EduUtils.Events
{
	public static class GameObjectExtensions
	{
		/// <summary>
		/// The T already on the object, or a new one.
		/// </summary>
		public static T GetOrAddComponent<T>(this GameObject target) where T : Component
		{
			T component = target.GetComponent<T>();
			if ((Component)component != null)
				return component;
			return target.AddComponent<T>();
		}
	}
}
