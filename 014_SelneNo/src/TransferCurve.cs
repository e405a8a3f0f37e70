/*
 * Reads a parametric curve record and evaluates it: the function type sets how many fixed-point
 * parameters follow and which piecewise power formula Evaluate applies to an input first passed
 * through ColorMath2.ClampUnit.
 */
using System;

internal sealed class TransferCurve : CurveSolver
{
	private short functionType;

	public override void ProcessRecord(BigEndianReader3 reader)
	{
		source = (BoxType3)(int)reader.ReadUInt32();
		// Runs after the type tag is stored, since ResetState throws InvalidBoxException for
		// anything but BoxType3.Para.
		ResetState();
		offset = reader.ReadUInt32();
		functionType = (short)reader.ReadUInt16();
		// The two bytes after the function type are read and discarded.
		reader.ReadUInt16();
		short type = functionType;
		// Type 0 takes 1 parameter, 1 takes 3, 2 takes 4, 3 takes 5 and 4 takes 7; any other type
		// reads none, and Evaluate returns the clamped input for it.
		ushort count = (ushort)((type == 0) ? 1u : ((type == 1) ? 3u : ((type == 2) ? 4u : ((type != 3) ? ((type == 4) ? 7u : 0u) : 5u))));
		if (count != 0)
		{
			accm = reader.ReadFixedPoint(count);
		}
	}

	public override bool IsComplete()
	{
		return functionType switch
		{
			0 => ColorMath2.IsApproximatelyOne(accm[0]), 
			1 => false, 
			2 => false, 
			3 => false, 
			4 => false, 
			_ => true, 
		};
	}

	public override float Evaluate(float value)
	{
		value = ColorMath2.ClampUnit(value);
		float[] parameters = accm;
		switch (functionType)
		{
		case 0:
			return (float)Math.Pow(value, parameters[0]);
		case 1:
			// Below -p2/p1 the result is 0: with p0=1, p1=2 and p2=-0.5 the threshold is 0.25, so
			// 0.2 gives 0 and 0.5 gives 0.5.
			if (!(value < (0f - parameters[2]) / parameters[1]))
			{
				return (float)Math.Pow(parameters[1] * value + parameters[2], parameters[0]);
			}
			return 0f;
		case 2:
			if (!(value < (0f - parameters[2]) / parameters[1]))
			{
				return (float)Math.Pow((double)parameters[1] * (double)value + (double)parameters[2], parameters[0]) + parameters[3];
			}
			return parameters[3];
		case 3:
			if (!(value < parameters[4]))
			{
				return (float)Math.Pow((double)parameters[1] * (double)value + (double)parameters[2], parameters[0]);
			}
			return parameters[3] * value;
		case 4:
			if (!(value < parameters[4]))
			{
				return (float)Math.Pow((double)parameters[1] * (double)value + (double)parameters[2], parameters[0]) + parameters[5];
			}
			return parameters[3] * value + parameters[6];
		default:
			return value;
		}
	}

	protected override void ResetState()
	{
		if (source != BoxType3.Para)
		{
			throw new InvalidBoxException();
		}
	}
}
