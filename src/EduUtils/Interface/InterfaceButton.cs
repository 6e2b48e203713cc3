using UnityEngine;

namespace EduUtils.Interface
{
	/// <summary>
	/// A menu button; handCursor is shown while the pointer is over it.
	/// </summary>
	public class InterfaceButton : MonoBehaviour
	{
		public Texture2D handCursor;
	}
}
