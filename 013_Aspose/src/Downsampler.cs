/// <summary>
/// Halves both dimensions by averaging each 2×2 block. The rounding term alternates 1 and 2 along
/// each row (1^3=2), and any odd trailing row or column is dropped.
/// </summary>
sealed class Downsampler : IShortMatrixTransform
{
	public Downsampler()
	{
	}

	public short[][] TransformMatrix(short[][] i)
	{
		int row = 0;
		short[][] array = new short[i.Length / 2][];
		for (int l = 0; l < i.Length / 2; l++)
		{
			array[l] = new short[i[0].Length / 2];
			int rounding = 1;
			int column = 0;
			for (int m = 0; m < i[0].Length / 2; m++)
			{
				array[l][m] = (short)((i[row][column] + i[row][column + 1] + i[row + 1][column] + i[row + 1][column + 1] + rounding) >> 2);
				rounding ^= 3;
				column += 2;
			}
			row += 2;
		}
		return array;
	}
}
