/// <summary>
/// Holds four independent margins (left, top, right and bottom) as doubles with plain getters and
/// setters. All start at 0 and no checks are applied, so negative or oversized values are stored
/// exactly as given.
/// </summary>
internal sealed class ShapeMargins
{
	public ShapeMargins()
	{
	}

	public double GetLeftMargin()
	{
		return leftMargin;
	}

	public void SetLeftMargin(double value)
	{
		leftMargin = value;
	}

	public double GetTopMargin()
	{
		return topMargin;
	}

	public void SetTopMargin(double value)
	{
		topMargin = value;
	}

	public double GetRightMargin()
	{
		return rightMargin;
	}

	public void SetRightMargin(double value)
	{
		rightMargin = value;
	}

	public double GetBottomMargin()
	{
		return bottomMargin;
	}

	public void SetBottomMargin(double value)
	{
		bottomMargin = value;
	}

	private double leftMargin;

	private double topMargin;

	private double rightMargin;

	private double bottomMargin;
}
