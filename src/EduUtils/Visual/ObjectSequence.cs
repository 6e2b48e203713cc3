using System;
using UnityEngine;

namespace EduUtils.Visual
{
	/// <summary>
	/// Shows one of its direct children at a time. The children are read from the hierarchy on each
	/// call, so a prefab answers before any Awake.
	/// </summary>
	public class ObjectSequence : MonoBehaviour
	{
		[SerializeField]
		private int currentChildIndex = 0;

		private bool childShown;

		public GameObject[] children
		{
			get
			{
				GameObject[] result = new GameObject[transform.childCount];
				for (int i = 0; i < result.Length; i++)
					result[i] = transform.GetChild(i).gameObject;
				return result;
			}
		}

		public int CurrentChildIndex
		{
			get { return currentChildIndex; }
		}

		/// <summary>
		/// Null when the current index is outside the children.
		/// </summary>
		public GameObject CurrentChild
		{
			get
			{
				GameObject[] all = children;
				return currentChildIndex >= 0 && currentChildIndex < all.Length ? all[currentChildIndex] : null;
			}
		}

		/// <summary>
		/// The ObjectSequence of each child, in child order.
		/// </summary>
		public Component[] SavedComponents
		{
			get { return Array.ConvertAll(children, child => child.GetComponent<ObjectSequence>()); }
		}

		public T GetSavedComponentAt<T>(int index)
		{
			return children[index].GetComponent<T>();
		}

		public T GetCurrentSavedComponent<T>()
		{
			return CurrentChild.GetComponent<T>();
		}

		/// <summary>
		/// Shows child index and hides the others.
		/// </summary>
		public void setCurrentChildIndex(int index)
		{
			currentChildIndex = index;
			childShown = true;
			GameObject[] all = children;
			for (int i = 0; i < all.Length; i++)
				all[i].SetActive(i == index);
		}

		public void setRandomCurrentChildIndex()
		{
			setCurrentChildIndex(UnityEngine.Random.Range(0, transform.childCount));
		}

		/// <summary>
		/// Shows the start child once, unless an index was set before.
		/// </summary>
		public void Update()
		{
			if (!childShown)
				setCurrentChildIndex(currentChildIndex);
		}
	}
}
