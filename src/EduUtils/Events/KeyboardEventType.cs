/*
 * Names three keyboard event kinds, up, down and pressed, numbered 0 to 2.
 */
using UnityEngine;

namespace EduUtils.Events
{
	public enum KeyboardEventType
	{
		UP = 0,
		DOWN = 1,
		PRESSED = 2,
	}
	
}
