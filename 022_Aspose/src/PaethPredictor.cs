/*
 * PNG Paeth predictor: returns whichever neighbour is closest to left+above-upperLeft.
 */
using System;

internal sealed class PaethPredictor
{
	public static byte PaethPredict(byte left, byte above, byte upperLeft)
	{
		int estimate = left + above - upperLeft;
		int distanceLeft = Math.Abs(estimate - left);
		int distanceAbove = Math.Abs(estimate - above);
		int distanceUpperLeft = Math.Abs(estimate - upperLeft);
		// Ties go to left first, then above over upperLeft.
		if (distanceLeft <= distanceAbove && distanceLeft <= distanceUpperLeft)
		{
			return left;
		}
		if (distanceAbove > distanceUpperLeft)
		{
			return upperLeft;
		}
		return above;
	}
}
