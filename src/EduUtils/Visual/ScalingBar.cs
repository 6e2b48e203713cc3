using UnityEngine;

namespace EduUtils.Visual
{
	/// <summary>
	/// A bar scaled along x: precentage 100 is full length, 0 is none.
	/// </summary>
	public class ScalingBar : MonoBehaviour
	{
		[SerializeField]
		private float currentPrecentage = 100;

		public float precentage
		{
			get { return currentPrecentage; }
			set
			{
				currentPrecentage = value;
				Vector3 scale = transform.localScale;
				scale.x = value / 100f;
				transform.localScale = scale;
			}
		}
	}
}
