using UnityEngine;

namespace EduUtils.Interface
{
	/// <summary>
	/// The life icons are the direct children; a lost life hides the last icon still shown.
	/// </summary>
	public class LifeHUD : MonoBehaviour
	{
		/// <summary>
		/// Hides one icon and returns the lifes left.
		/// </summary>
		public int decreaseLifes()
		{
			int left = 0;
			Transform lastShown = null;
			for (int i = 0; i < transform.childCount; i++)
			{
				if (transform.GetChild(i).gameObject.activeSelf)
				{
					left++;
					lastShown = transform.GetChild(i);
				}
			}

			if (lastShown != null)
			{
				lastShown.gameObject.SetActive(false);
				left--;
			}

			Debug.Log("Lifes left: " + left);
			return left;
		}
	}
}
