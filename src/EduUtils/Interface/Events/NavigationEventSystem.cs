/*
 * Carries each navigation request, made of an event type, a target kind and a target string,
 * synchronously to every handler of one shared instance.
 */
using UnityEngine.Events;

namespace EduUtils.Interface.Events
{
	public class NavigationEventParams
	{
		public enum EventType
		{
			START = 0,
		}

		public enum NavigationTargetType
		{
			CAPITOL = 0,
			MOVIE = 1,
		}

		public EventType eventType;
		public NavigationTargetType targetType;
		public string target;

		public NavigationEventParams(EventType eventType, NavigationTargetType targetType, string target)
		{
			this.eventType = eventType;
			this.targetType = targetType;
			this.target = target;
		}
	}

	/// <summary>
	/// Carries navigation requests from the menu to whatever loads the next scene.
	/// </summary>
	public class NavigationEventSystem
	{
		private static NavigationEventSystem instance;

		public event UnityAction<NavigationEventParams> NavigationEvent;

		/// <summary>
		/// The instance is created on first call and kept in a static field, so the same instance
		/// and its subscribers outlive scene loads.
		/// </summary>
		public static NavigationEventSystem getInstance()
		{
			if (instance == null)
				instance = new NavigationEventSystem();
			return instance;
		}

		public void dispatchNavivigationStartEvent(NavigationEventParams eventParams)
		{
			// When nothing is subscribed, the request is dropped.
			if (NavigationEvent != null)
				NavigationEvent(eventParams);
		}
	}
}
