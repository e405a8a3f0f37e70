/// <summary>
/// Advances a position that has 16 fractional bits. At each step it passes cell num - 1, the index,
/// and weights 255 - b and b from the fraction's top byte to the source. ComputeOffset repeats this
/// across indices; ComputeSpan does one scaled step.
/// </summary>
internal sealed class RangeCoderAdapter : RenderSourceBase
{
	public override int ComputeOffset(int index, int end, int position, int step)
	{
		short[] array = new short[3];
		byte[] array2 = new byte[2];
		short[] array3 = array;
		byte[] array4 = array2;
		array3[0] = 1;
		array3[2] = 0;
		// Adds half a unit so that num and b round to nearest, and the return undoes it; for
		// example, 0x17800 becomes 0x1F800, giving num 1 and b 0xF8.
		position += 32768;
		int num2;
		// The loop runs at least once, even when index already reaches end.
		do
		{
			int num = position >> 16;
			byte b = (byte)(position >> 8);
			array4[0] = (byte)(255 - b);
			array4[1] = b;
			array3[1] = 1;
			this.GetSource().__n50a6c858d793bea7203d606a(num - 1, index, array4, array3);
			position += step;
			num2 = index + 1;
			index = num2;
		}
		while (num2 < end);
		return position - 32768;
	}

	public override int ComputeSpan(int index, int position, int step, int weight)
	{
		short[] array = new short[3];
		byte[] array2 = new byte[2];
		short[] array3 = array;
		byte[] array4 = array2;
		array3[0] = 1;
		array3[2] = 0;
		position += 32768;
		int num = position >> 16;
		byte b = (byte)(position >> 8);
		array4[0] = (byte)MathUtil2.bzog(255 - b, weight);
		array4[1] = (byte)MathUtil2.bzog(b, weight);
		array3[1] = 1;
		this.GetSource().__n50a6c858d793bea7203d606a(num - 1, index, array4, array3);
		position += step;
		return position - 32768;
	}
}
