/// <summary>
/// Performs 96-bit unsigned arithmetic on a qnv whose dqjg, dqjh and dqjf fields are the low,
/// middle and high 32-bit words. ConvertToUint divides the value in place by 1,000,000,000, high
/// word first, carrying each remainder into the next word, and returns the final remainder.
/// MultiplyByTen computes (4x + x) * 2 with shifts and AddValue. AddUintToValue and AddValue ripple
/// carries upward through AddWithCarry, and a carry out of the high word is dropped.
/// </summary>
internal static class WideIntegerMath
{
	private static uint DivideWithRemainder(uint high, ref uint low)
	{
		ulong combined = ((ulong)high << 32) | low;
		low = (uint)(combined / 1000000000L);
		return (uint)(combined % 1000000000L);
	}

	internal static uint ConvertToUint(ref qnv value)
	{
		return DivideWithRemainder(DivideWithRemainder(DivideWithRemainder(0u, ref value.dqjf), ref value.dqjh), ref value.dqjg);
	}

	internal static void AddUintToValue(ref qnv value, uint addend)
	{
		if (AddWithCarry(ref value.dqjg, addend) && AddWithCarry(ref value.dqjh, 1u))
		{
			AddWithCarry(ref value.dqjf, 1u);
		}
	}

	private static bool AddWithCarry(ref uint target, uint addend)
	{
		uint original = target;
		uint sum = original + addend;
		target = sum;
		return sum < original || sum < addend;
	}

	internal static void MultiplyByTen(ref qnv value)
	{
		qnv original = value;
		ShiftLeft(ref value);
		ShiftLeft(ref value);
		AddValue(ref value, original);
		ShiftLeft(ref value);
	}

	private static void ShiftLeft(ref qnv value)
	{
		uint lowCarry = (uint)(((value.dqjg & 0x80000000u) != 0) ? 1 : 0);
		uint middleCarry = (uint)(((value.dqjh & 0x80000000u) != 0) ? 1 : 0);
		value.dqjg <<= 1;
		value.dqjh = (value.dqjh << 1) | lowCarry;
		value.dqjf = (value.dqjf << 1) | middleCarry;
	}

	private static void AddValue(ref qnv value, qnv addend)
	{
		if (AddWithCarry(ref value.dqjg, addend.dqjg) && AddWithCarry(ref value.dqjh, 1u))
		{
			AddWithCarry(ref value.dqjf, 1u);
		}
		if (AddWithCarry(ref value.dqjh, addend.dqjh))
		{
			AddWithCarry(ref value.dqjf, 1u);
		}
		AddWithCarry(ref value.dqjf, addend.dqjf);
	}
}
