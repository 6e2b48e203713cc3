using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Common
{
	public static class ArrayUtils
	{
		/// <summary>
		/// Shuffles the array in place.
		/// </summary>
		public static void randomize<T>(ref T[] array)
		{
			for (int i = array.Length - 1; i > 0; i--)
			{
				int j = Random.Range(0, i + 1);
				T temp = array[i];
				array[i] = array[j];
				array[j] = temp;
			}
		}

		/// <summary>
		/// Shuffles the list in place.
		/// </summary>
		public static void randomizeList<T>(ref List<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = Random.Range(0, i + 1);
				T temp = list[i];
				list[i] = list[j];
				list[j] = temp;
			}
		}
	}
}
