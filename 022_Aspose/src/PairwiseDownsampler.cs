/// <summary>
/// Halves each row by averaging neighbouring pairs with alternating round-down and round-up: 3 and
/// 4 give 3, the next 3 and 4 give 4; an odd last value is dropped.
/// </summary>
internal sealed class PairwiseDownsampler : IJaggedShortProcessor
{
	public PairwiseDownsampler()
	{
	}

	public short[][] ProcessJagged(short[][] input)
	{
		int i = 0;
		var result = new short[input.Length][];
		for (; i < input.Length; i++)
		{
			result[i] = new short[input[i].Length / 2];
			int rounding = 0;
			int i5 = 0;
			int i6 = 0;
			while (i5 < result[i].Length)
			{
				result[i][i5] = (short)((input[i][i6] + input[i][i6 + 1] + rounding) >> 1);
				rounding ^= 1;
				i5++;
				i6 += 2;
			}
		}
		return result;
	}
}
