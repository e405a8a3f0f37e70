/// <summary>
/// Reduces values to Length divided by the squared block size buckets, putting index i in bucket i
/// mod that count and keeping each bucket's maximum, never below 0.
/// </summary>
internal sealed class ColumnMaxFilter : FilterBase
{
	internal ColumnMaxFilter(int width, int height)
		: base(width, height)
	{
	}

	protected override float[] ReduceColumns(float[] values)
	{
		int num = values.Length / (GetBlockSize() * GetBlockSize());
		float[] array = new float[num];
		int num2 = values.Length;
		for (int i = 0; i < num2; i++)
		{
			int num3 = i % num;
			if (values[i] > array[num3])
			{
				array[num3] = values[i];
			}
		}
		return array;
	}
}
