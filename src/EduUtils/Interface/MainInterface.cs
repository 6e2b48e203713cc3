using UnityEngine;
using EduUtils.Events;

namespace EduUtils.Interface
{
	public class MainInterface : MonoBehaviour
	{
		/// <summary>
		/// True only when the full game is owned; the purchase sets it, nothing here does.
		/// </summary>
		public static bool ownsGame;

		public GameObject buyBox;

		public void showBuyBox(GameObject target, MouseEventType type)
		{
			buyBox.SetActive(true);
			Debug.Log("Buy box shown for " + target.name);
		}
	}
}
