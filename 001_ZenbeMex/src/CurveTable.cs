/*
 * Fills steps + 1 integer slots by sampling a two-part curve at x = i / steps. Up to
 * linearFraction of the steps the curve is a straight line; after that it is scale · x^exponent −
 * offset. Both parts are scaled by range, rounded half up and shifted down by the midpoint (range
 * + 1) / 2.
 */
using System;
using System.Text;

internal sealed class CurveTable : DataBlock2
{
	protected internal CurveTable(int steps, int range, double linearFraction, double linearSlope, double scale, double exponent, double offset)
		: base(steps + 1, range)
	{
		double stepSize = 1.0 / (double)steps;
		int linearEnd = (int)Math.Floor(linearFraction * (double)steps);
		linearSlope *= (double)range;
		int center = (range + 1) / 2;
		int i = 0;
		while (i <= linearEnd)
		{
			// For example, with steps 10, range 255, linearFraction 0.2 and linearSlope 1,
			// linearEnd is 2 and center is 128. Slot 1 is floor(25.5 + 0.5) − 128 = −102.
			Values[i] = (int)(Math.Floor(linearSlope * ((double)i * stepSize) + 0.5) - (double)center);
			i++;
		}
		scale *= range;
		offset *= range;
		// i continues from linearEnd + 1, so each slot is filled by exactly one of the two loops.
		while (i <= steps)
		{
			Values[i] = (int)(Math.Floor(scale * Math.Pow((double)i * stepSize, exponent) - offset + 0.5) - (double)center);
			i++;
		}
	}

	public static CurveTable Create(int steps, int range, double linearFraction, double linearSlope, double scale, double exponent, double offset)
	{
		return new CurveTable(steps, range, linearFraction, linearSlope, scale, exponent, offset);
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(StringTable.Get(1247432987));
		return stringBuilder.Append(']').ToString();
	}
}
