/// <summary>
/// Plain holder for four margins. Values are stored exactly as set, with no range or unit checks.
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

	public void SetLeftMargin(double d)
	{
		leftMargin = d;
	}

	public double GetTopMargin()
	{
		return topMargin;
	}

	public void SetTopMargin(double d)
	{
		topMargin = d;
	}

	public double GetRightMargin()
	{
		return rightMargin;
	}

	public void SetRightMargin(double d)
	{
		rightMargin = d;
	}

	public double GetBottomMargin()
	{
		return bottomMargin;
	}

	public void SetBottomMargin(double d)
	{
		bottomMargin = d;
	}

	private double leftMargin;

	private double topMargin;

	private double rightMargin;

	private double bottomMargin;
}
