/*
 * Maps a value to 0–255 along a linear ramp centred at pointCount − 0.5 and valueSpan − 1 wide,
 * clamping outside it. With pointCount 128 and valueSpan 11, the centre is 127.5 and the step is
 * 10. So 127.5 maps to 127.5, 132.5 to 255 and 122.5 to 0.
 */
using System;

internal sealed class LinearScaleMapper : ValueFunction
{
	private readonly int lowerIndex;

	private readonly int upperIndex;

	private readonly double pointCount;

	private readonly double centerOffset;

	private readonly double valueSpan;

	private readonly double stepSize;

	public LinearScaleMapper(double pointCount, double valueSpan)
	{
		this.pointCount = pointCount;
		this.valueSpan = valueSpan;
		// Spans at or below 0.001 and point counts at or below zero are rejected.
		if (GetValueSpan() <= 0.001 || GetPointCount() <= 0d)
		{
			throw new ArgumentException(StringTable.GetString(1522909307));
		}
		double center = GetPointCount() - 0.5;
		centerOffset = center;
		double step = GetValueSpan() - 1d;
		stepSize = step;
		double halfStep = step / 2d;
		// Ends of the ramp truncated to integers, 122 and 132 for a centre of 127.5 and a step of
		// 10.
		lowerIndex = (int)(center - halfStep);
		upperIndex = (int)(center + halfStep);
	}

	public override double this[double value]
	{
		get
		{
			double center = GetCenterOffset();
			// A span of exactly 1 gives a zero step, so a hard threshold replaces the division.
			if (GetValueSpan() == 1d)
			{
				return value < center ? GetMinOutput() : GetMaxOutput();
			}
			int minOutput = GetMinOutput();
			int maxOutput = GetMaxOutput();
			return ValueFunction.Clamp(((value - center) / GetStepSize() + 0.5) * maxOutput + minOutput, minOutput, maxOutput);
		}
	}

	protected int GetLowerIndex()
	{
		return lowerIndex;
	}

	protected int GetUpperIndex()
	{
		return upperIndex;
	}

	protected double GetPointCount()
	{
		return pointCount;
	}

	protected double GetCenterOffset()
	{
		return centerOffset;
	}

	protected double GetValueSpan()
	{
		return valueSpan;
	}

	protected double GetStepSize()
	{
		return stepSize;
	}

	protected int GetMinOutput()
	{
		return 0;
	}

	protected int GetMaxOutput()
	{
		return 255;
	}
}
