using UnityEngine;
using UnityEngine.Events;
using EduUtils.Visual;

namespace EduUtils.Events
{
	/// <summary>
	/// Raises MouseEvent with the T on its object for every mouse event on its collider.
	/// </summary>
	public class GenericMouseEvent<T> : MonoBehaviour, IMouseEventSystem where T : class
	{
		public event UnityAction<T, MouseEventType> MouseEvent;

		public bool entered { get; set; }

		public bool canProces
		{
			get { return isActiveAndEnabled; }
		}

		protected virtual T Target
		{
			get { return GetComponent<T>(); }
		}

		void Awake()
		{
			// The processor is made on first use, so a scene with mouse events always has one.
			MouseEventProccessor processor = MouseEventProccessor.Instance;
		}

		public void dispatchMouse(MouseEventType type)
		{
			if (MouseEvent != null)
				MouseEvent(Target, type);
		}
	}

	public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
	{
	}
}
