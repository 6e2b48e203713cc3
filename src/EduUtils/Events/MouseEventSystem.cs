using UnityEngine;
using EduUtils.Interface;

namespace EduUtils.Events
{
	/// <summary>
	/// CLICK is 0, so an unset field of this type reads as a click.
	/// </summary>
	public enum MouseEventType
	{
		CLICK = 0,
		DOUBLE_CLICK = 1,
		OVER = 2,
		ENTER = 3,
		DOWN = 4,
		PRESSED = 5,
		UP = 6,
		EXIT = 7,	
	}
	
	public interface IMouseEventSystem 
	{
		bool entered{ get; set;}

		bool canProces{ get; }

		void dispatchMouse( MouseEventType type );
		
		
	}
}

namespace EduUtils.Events
{
	/// <summary>
	/// Raises MouseEvent with its own GameObject for every mouse event on its collider.
	/// </summary>
	public class MouseEventSystem : GenericMouseEvent<GameObject>
	{
		protected override GameObject Target
		{
			get { return gameObject; }
		}
	}
}
