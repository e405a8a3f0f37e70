/// <summary>
/// Adds the component-wise difference between two four-int records of a flat array into deltas,
/// where record k starts at offset k&lt;&lt;2.
/// </summary>
internal sealed class IndexDeltaAccumulator : ColorDeltaAccumulator
{
	private readonly int[] values;

	public IndexDeltaAccumulator(int[] values)
	{
		this.values = values;
	}

	public void AccumulateDeltas(int fromIndex, int toIndex, ref int[] deltas)
	{
		for (int i = 0; i < 4; i++)
		{
			int delta = values[i + (toIndex << 2)] - values[i + (fromIndex << 2)];
			if (delta != 0)
			{
				deltas[i] += delta;
			}
		}
	}
}
