/// <summary>
/// Holds a ChartArea and the single ByteReader built over it, which GetReader returns.
/// </summary>
sealed class ReaderHolder
{
	[TrackedAttribute]
	private ChartArea chartArea;

	private ByteReader reader;

	internal ReaderHolder(ChartArea inputDataParam)
	{
		chartArea = inputDataParam;
		reader = new ByteReader(inputDataParam);
	}

	internal ByteReader GetReader()
	{
		return reader;
	}
}
