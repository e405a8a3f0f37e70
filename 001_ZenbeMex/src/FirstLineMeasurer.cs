/// <summary>
/// Supplies line widths for text placed beside a shape; the first call to Measure returns a width
/// adjusted for the shape and every later call returns the common width.
/// </summary>
internal sealed class FirstLineMeasurer : IMeasurable
{
	private readonly double firstLineWidth;

	private readonly double lineWidth;

	private bool isFirstLine = true;

	public FirstLineMeasurer(IShapeMetrics metrics, double availableWidth)
	{
		lineWidth = availableWidth - metrics.GetHeight() - metrics.GetRotation();
		// For example, available 500, height 20 and rotation 10 give 470 for later lines; a width
		// of 30 gives a first line of 440, while a width of -15 adds the height back, giving 490.
		if (metrics.GetWidth() >= 0.0)
		{
			firstLineWidth = lineWidth - metrics.GetWidth();
		}
		else
		{
			firstLineWidth = lineWidth + metrics.GetHeight();
		}
	}

	public double Measure()
	{
		if (isFirstLine)
		{
			isFirstLine = false;
			return GetFirstLineWidth();
		}
		return GetLineWidth();
	}

	public double GetFirstLineWidth()
	{
		return firstLineWidth;
	}

	public double GetLineWidth()
	{
		return lineWidth;
	}
}
