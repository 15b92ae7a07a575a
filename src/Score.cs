/*
 * Plain tally of front flips, back flips and collected stars, with a text form, a field-by-field
 * copy and a zeroed factory.
 */
using UnityEngine;



public class Score
{
	public int frontFlipsCount;
	public int backFlipsCount;
	public int collectedStarsCount;

	public override string ToString()
	{
		return "front flips: " + frontFlipsCount + ", back flips: " + backFlipsCount + ", collected stars: " + collectedStarsCount;
	}

	/// <summary>
	/// Returns a separate object, so later changes to this tally don't alter the copy.
	/// </summary>
	public Score GetACopy()
	{
		return new Score
		{
			frontFlipsCount = frontFlipsCount,
			backFlipsCount = backFlipsCount,
			collectedStarsCount = collectedStarsCount
		};
	}

	public static Score CreateInstance()
	{
		Score score = new Score();

		score.collectedStarsCount = 0;
		score.frontFlipsCount = 0;
		score.backFlipsCount = 0;

		return score;
	}
}
