/*
 * Extends the base info block with four unsigned 32-bit values read from byte offsets 108, 112,
 * 116 and 120, each exposed through a getter and setter pair; CopyValues transfers all four from
 * one instance to another.
 */
using System;

internal sealed class ExtendedHeader : ImageInfoBlock
{
	private long firstValue;

	private long secondValue;

	private long thirdValue;

	private long fourthValue;

	internal ExtendedHeader()
	{
	}

	internal ExtendedHeader(byte[] data)
		: base(data)
	{
		// Blocks shorter than 124 bytes, where the last value ends, leave all four values at zero.
		if (data.Length >= 124)
		{
			// BitConverter reads in the platform's byte order, and each uint is widened to long,
			// so the values are never negative.
			firstValue = BitConverter.ToUInt32(data, 108);
			secondValue = BitConverter.ToUInt32(data, 112);
			thirdValue = BitConverter.ToUInt32(data, 116);
			fourthValue = BitConverter.ToUInt32(data, 120);
		}
	}

	public long FirstValue()
	{
		return firstValue;
	}

	public void FirstValue(long value)
	{
		firstValue = value;
	}

	public long SecondValue()
	{
		return secondValue;
	}

	public void SecondValue(long value)
	{
		secondValue = value;
	}

	public long ThirdValue()
	{
		return thirdValue;
	}

	public void ThirdValue(long value)
	{
		thirdValue = value;
	}

	public long FourthValue()
	{
		return fourthValue;
	}

	public void FourthValue(long value)
	{
		fourthValue = value;
	}

	internal static void CopyValues(ExtendedHeader source, ExtendedHeader target)
	{
		target.FirstValue(source.FirstValue());
		target.SecondValue(source.SecondValue());
		target.ThirdValue(source.ThirdValue());
		target.FourthValue(source.FourthValue());
	}
}
