/// <summary>
/// Gives per-pixel alpha from a byte mask over a rectangle. Inside the rectangle, the mask byte at
/// row * width + column is moved to the top byte; outside, the rectangle's flag is shifted the same
/// way. z is ignored.
/// </summary>
internal sealed class SampleSource : ByteBufferReader3
{
	private int left;

	private int top;

	private int width;

	private int height;

	private int defaultAlpha;

	public SampleSource(byte[] maskData, PlotItemBase intersectRect)
	{
		data = maskData;
		left = intersectRect.GetLeft();
		width = intersectRect.GetRight() - left;
		top = intersectRect.GetTop();
		height = intersectRect.GetBottom() - top;
		defaultAlpha = (intersectRect.GetFlag() << 24) & -16777216;
	}

	public override int GetAlpha(int x, int y, int z)
	{
		int column = x - left;
		int row = y - top;
		if (column < 0 || row < 0 || column >= width || row >= height)
		{
			return defaultAlpha;
		}
		return (data[row * width + column] << 24) & -16777216;
	}
}
