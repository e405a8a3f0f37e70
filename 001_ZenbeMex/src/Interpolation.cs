/*
 * Integer linear rescaling between two ranges, and a lookup from a gmy kind plus a key to a
 * Brush3.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Aspose;

internal sealed class Interpolation
{
	public static int Interpolate(int value, int sourceMin, int sourceMax, int targetMin, int targetMax)
	{
		if (sourceMin >= sourceMax || targetMin >= targetMax)
		{
			throw new ArgumentOutOfRangeException();
		}
		Mathematics.cxln(value, sourceMin, sourceMax);
		int num = targetMax - targetMin;
		// The product is formed in long so wide ranges cannot overflow int, and the division
		// truncates. For example, value 3 mapped from 0..7 to 0..10 gives 30 / 7 = 4.
		long num2 = (long)(value - sourceMin) * num;
		return (int)(num2 / (sourceMax - sourceMin) + targetMin);
	}

	public static Brush3 MapKey(gmy kind, int key)
	{
		switch (kind)
		{
		case gmy.Range:
			// The key is cut to 16 bits first, so 65584 matches case 48.
			switch ((ushort)key)
			{
			case 48:
				return Brush3.WeakDirectionalBoundaryNeutral;
			case 49:
				return Brush3.CommonWhiteSpace;
			case 50:
				return Brush3.EuropeanTerminator;
			case 53:
				return Brush3.PrivateUse21;
			case 51:
				return Brush3.SegmentSeparator;
			case 52:
				return Brush3.PrivateUse11;
			case 54:
				return Brush3.PrivateUse31;
			case 55:
				return Brush3.PrivateUse41;
			case 56:
				return Brush3.PrivateUse51;
			}
			break;
		case gmy.Upper:
			switch ((ushort)key)
			{
			case 186:
				return Brush3.BoundaryNeutralControl;
			case 187:
				return Brush3.CommonWhiteDigit;
			}
			break;
		}
		// Unmatched kinds or keys are logged with both values and fall back to the case-48 result.
		Logger.emqi(StringTable.cgza(1246033569), new object[2] { kind, key });
		return Brush3.WeakDirectionalBoundaryNeutral;
	}
}
