using UnityEngine;

namespace EduUtils.GameUtil
{
	/// <summary>
	/// Marks a field that the game sets and the inspector only shows.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class ReadOnlyAttribute : System.Attribute
	{
	}
}
