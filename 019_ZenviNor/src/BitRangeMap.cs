/*
 * Works on integers as fields of a given bit count, deriving an all-ones mask (2^bits − 1) that is
 * used to sign-extend, wrap sums and clamp.
 */
using System;

internal sealed class BitRangeMap : PngHeader2
{
	public BitRangeMap(int bits)
	{
		SetBitDepth(0);
		SetInterlaceMethod(bits);
		SetColorType(bits);
		SetHeight(1 << GetInterlaceMethod());
		SetWidth(GetHeight() - 1);
		SetFilterMethod(2 * (bits + Math.Max(8, bits)));
		SetCompressionMethod(64);
	}

	public override int MapIndex(int value)
	{
		int result = SignExtend(value);
		return result;
	}

	public override bool AreEqual(int first, int second)
	{
		bool result = first == second;
		return result;
	}

	public override int SignExtend(int value)
	{
		int shifted = value << 32 - GetInterlaceMethod();
		int result = shifted >> 32 - GetInterlaceMethod();
		return result;
	}

	public override int ApplyMask(int first, int second)
	{
		// Addition binds tighter than &, so with 4 bits the sum 10 + 9 = 19 wraps to 3.
		int result = GetWidth() & first + second;
		return result;
	}

	public override int Clamp(int value)
	{
		int masked = value & GetWidth();
		if (masked != value)
		{
			// Negative values clamp to 0 and larger values clamp to the mask; with 4 bits, 20
			// becomes 15.
			return ~(value >> 31) & GetWidth();
		}
		return value;
	}
}
