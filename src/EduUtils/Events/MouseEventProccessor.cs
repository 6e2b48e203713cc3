/*
 * Turns pointer position and left-button state into mouse events, polled each frame by one object
 * created on first use of Instance. Each frame gathers the enabled systems under the pointer
 * first, then compares them with enteredSystems when move capture is on, then handles the button.
 * The lists carried between frames are enteredSystems and pressedSystems, which is captured at
 * press.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EduUtils.Events
{
	/// <summary>
	/// Each frame finds the colliders under the pointer and dispatches to their IMouseEventSystems:
	/// DOWN on press, PRESSED while held, UP on release and CLICK on a release over what got the
	/// DOWN. ENTER, OVER and EXIT are dispatched only while captureMouseMouveEvents is on.
	/// </summary>
	public class MouseEventProccessor : MonoBehaviour
	{
		private static MouseEventProccessor instance;

		public bool captureMouseMouveEvents;

		private List<IMouseEventSystem> pressedSystems = new List<IMouseEventSystem>();
		private List<IMouseEventSystem> enteredSystems = new List<IMouseEventSystem>();

		public static MouseEventProccessor Instance
		{
			get
			{
				if (instance == null)
					instance = new GameObject("MouseEventProccessor").AddComponent<MouseEventProccessor>();
				return instance;
			}
		}

		/// <summary>
		/// The cast yields null for an implementer that is not a Unity Object, and Unity's !=
		/// treats a destroyed component as null, so both count as dead.
		/// </summary>
		private static bool isAlive(IMouseEventSystem system)
		{
			return (system as Object) != null;
		}

		void Update()
		{
			Camera cam = Camera.main;
			if (cam == null)
				return;

			Vector2 point = cam.ScreenToWorldPoint(Input.mousePosition);
			// Distinct stops an object with several colliders at the point from getting an event
			// twice. Disabled systems are dropped here, so they leave enteredSystems with EXIT.
			List<IMouseEventSystem> under = Physics2D.OverlapPointAll(point)
				.SelectMany(hit => hit.GetComponents<IMouseEventSystem>())
				.Where(system => system.canProces).Distinct().ToList();

			if (captureMouseMouveEvents)
			{
				foreach (IMouseEventSystem system in enteredSystems.Where(s => !under.Contains(s)).ToList())
				{
					enteredSystems.Remove(system);
					system.entered = false;
					if (isAlive(system))
						system.dispatchMouse(MouseEventType.EXIT);
				}

				foreach (IMouseEventSystem system in under)
				{
					if (enteredSystems.Contains(system))
					{
						system.dispatchMouse(MouseEventType.OVER);
						continue;
					}
					enteredSystems.Add(system);
					system.entered = true;
					system.dispatchMouse(MouseEventType.ENTER);
				}
			}

			if (Input.GetMouseButtonDown(0))
			{
				// CLICK at the release below goes only to systems under the pointer both now and
				// at release. For example, press on A, drag to B and release: B gets UP and
				// neither gets CLICK.
				pressedSystems = under;
				dispatch(under, MouseEventType.DOWN);
			}
			else if (Input.GetMouseButton(0))
			{
				dispatch(under, MouseEventType.PRESSED);
			}

			if (Input.GetMouseButtonUp(0))
			{
				dispatch(under, MouseEventType.UP);
				dispatch(under.Where(system => pressedSystems.Contains(system)).ToList(), MouseEventType.CLICK);
				pressedSystems = new List<IMouseEventSystem>();
			}
		}

		private void dispatch(List<IMouseEventSystem> systems, MouseEventType type)
		{
			foreach (IMouseEventSystem system in systems)
			{
				if (isAlive(system) && system.canProces)
					system.dispatchMouse(type);
			}
		}
	}
}
