using UnityEngine;

namespace EduUtils.GameUtil
{
	/// <summary>
	/// Lose is 0 and Win is 1, so die(0) and die(1) read the same as die(ExitVal.Lose) and die(ExitVal.Win).
	/// </summary>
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

		public void die(int exitValue)
		{
			die((ExitVal)exitValue);
		}

		public void die(ExitVal exitValue)
		{
			if (gameIsDead)
				return;

			gameIsDead = true;
			Debug.Log("Game over: " + exitValue);
		}
	}
}
