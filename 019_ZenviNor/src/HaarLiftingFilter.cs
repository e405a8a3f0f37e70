/// <summary>
/// Works row by row: length / width rows of width samples each, starting at offset, with any
/// trailing partial row ignored. In each row the first half of the slots is overwritten with the
/// average of each adjacent pair, computed as (a + b + rounding) &gt;&gt; 1, since + binds tighter
/// than &gt;&gt;. The rounding term alternates 0, 1, 0 and so on, so two pairs of 3 and 4 give 3
/// and then 4. The second half of each row is left unchanged.
/// </summary>
internal sealed class HaarLiftingFilter : IBufferWriter2
{
	public void WriteSamples(short[] data, int offset, int length, int width)
	{
		int position, target, source, row, rounding;
		int rows = length / width;
		int half = width >> 1;
		position = offset;
		for (row = 0; row < rows; row++)
		{
			rounding = 0;
			target = 0;
			source = 0;

			while (target < half)
			{
				data[position + target] = (short)(data[position + source] + data[position + source + 1] + rounding >> 1);
				rounding ^= 1;
				target++;
				source += 2;
			}
			position += width;
		}
	}
}
