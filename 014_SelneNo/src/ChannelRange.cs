/// <summary>
/// Records a subpath of histograms by its two indices, ordered ascending, with a start value from
/// merging the histograms at those ends and an end value from the transformation's base cost.
/// </summary>
internal sealed class ChannelRange
{
	private int startIndex;
	private int endIndex;
	private double startValue;
	private double endValue;

	public ChannelRange(EntropyHistogram[] transferedPath,
		int startIndexOfSubpath, int endIndexOfSubpath, EntropyHistogram transformation)
	{
		// Reversed indices are swapped, so 7 and 2 are stored as 2 and 7.
		if (startIndexOfSubpath > endIndexOfSubpath)
		{
			int temp = endIndexOfSubpath;
			endIndexOfSubpath = startIndexOfSubpath;
			startIndexOfSubpath = temp;
		}

		SetStartIndex(startIndexOfSubpath);
		SetEndIndex(endIndexOfSubpath);
		// Both indices must be valid positions in transferedPath, or the lookup throws.
		SetStartValue(transformation.TryMergeHistograms(transferedPath[startIndexOfSubpath], transferedPath[endIndexOfSubpath], 0d));
		SetEndValue(transformation.BaseCost());
	}

	public int GetStartIndex()
	{
		return this.startIndex;
	}

	public void SetStartIndex(int value)
	{
		this.startIndex = value;
	}

	public int GetEndIndex()
	{
		return this.endIndex;
	}

	public void SetEndIndex(int value)
	{
		this.endIndex = value;
	}

	public double GetStartValue()
	{
		return this.startValue;
	}

	public void SetStartValue(double value)
	{
		this.startValue = value;
	}

	public double GetEndValue()
	{
		return this.endValue;
	}

	public void SetEndValue(double value)
	{
		this.endValue = value;
	}
}
