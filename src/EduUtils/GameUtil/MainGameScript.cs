using UnityEngine;

namespace EduUtils.GameUtil
{
	public enum ExitVal
	{
		Lose = 0,
		Win = 1,
	}

	/// <summary>
	/// Base of every game. die ends the game once and reports the result; later calls are ignored.
	/// </summary>
	public class MainGameScript : MonoBehaviour
	{
		public bool gameIsDead { get; private set; }

		public void die(ExitVal exitValue)
		{
			if (gameIsDead)
				return;

			gameIsDead = true;
			Debug.Log("Game over: " + exitValue);
		}
	}
}
