using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.GameUtil
{
	/// <summary>
	/// The whole numbers from min to max, max included, and those of them that are blocked.
	/// </summary>
	public class RandomRule
	{
		private int min;
		private int max;
		private List<int> blocks = new List<int>();
		private int lastBlock = -1;

		public RandomRule(int min, int max)
		{
			this.min = min;
			this.max = max;
		}

		public void addBlock(int number)
		{
			if (!blocks.Contains(number))
				blocks.Add(number);
			lastBlock = number;
		}

		public bool hasNumbersLeft()
		{
			return numbersLeft().Count > 0;
		}

		/// <summary>
		/// Clears every block; getLastBlock still answers the last number blocked.
		/// </summary>
		public void Reset()
		{
			blocks.Clear();
		}

		public int getLastBlock()
		{
			return lastBlock;
		}

		public List<int> numbersLeft()
		{
			List<int> left = new List<int>();
			for (int i = min; i <= max; i++)
			{
				if (!blocks.Contains(i))
					left.Add(i);
			}
			return left;
		}
	}

	/// <summary>
	/// Draws whole numbers without repeats until a reset: over the indices of a collection, or over
	/// [min, max] with max included. Each draw blocks its number.
	/// </summary>
	public class Randomizer
	{
		public RandomRule randomRule;

		/// <summary>
		/// When true an exhausted randomizer refills itself before drawing.
		/// </summary>
		private bool autoReset;

		public Randomizer(ICollection collection, bool autoReset = true) : this(0, collection.Count - 1, autoReset)
		{
		}

		public Randomizer(int min, int max, bool autoReset = true)
		{
			randomRule = new RandomRule(min, max);
			this.autoReset = autoReset;
		}

		/// <summary>
		/// reset true refills an exhausted randomizer first. Returns -1 when nothing is left to draw.
		/// </summary>
		public int getRandom(bool reset = false)
		{
			if (!randomRule.hasNumbersLeft() && (reset || autoReset))
				randomRule.Reset();

			List<int> left = randomRule.numbersLeft();
			if (left.Count == 0)
				return -1;

			int number = left[Random.Range(0, left.Count)];
			randomRule.addBlock(number);
			return number;
		}
	}
}
