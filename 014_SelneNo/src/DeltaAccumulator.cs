/// <summary>
/// Adds to a four-slot totals array the per-channel difference between two rows of four values.
/// </summary>
internal sealed class DeltaAccumulator : RowDecoderBase
{
	private readonly int[] values;

	public DeltaAccumulator(int[] values)
	{
		this.values = values;
	}

	public void AccumulateDeltas(int from, int to, int[] totals)
	{
		for (int channel = 0; channel < 4; channel++)
		{
			// Row r occupies indices 4r to 4r+3. For example, from=1 and to=2 give
			// values[8]-values[4] for channel 0.
			int delta = this.values[channel + (to << 2)] - this.values[channel + (from << 2)];
			if (delta != 0)
			{
				totals[channel] += delta;
			}
		}
	}
}
