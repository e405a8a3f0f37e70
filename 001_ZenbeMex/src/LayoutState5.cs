/// <summary>
/// Holds a minimum, a maximum, a kind, a scale and an anchor for a pln built on a ParagraphStyle.
/// The constructor sets the scale to 0, the kind to its default and both bounds to NaN, and leaves
/// the anchor unset. bzhw returns a new FloatVector of the given count.
/// </summary>
internal sealed class LayoutState5 : pln
{
	private double minimumValue;
	private double maximumValue;
	private bd kind;
	private double scale;
	private AngleUnit anchor;

	public LayoutState5(ParagraphStyle style) : base(style)
	{
		Scale(0d);
		Kind(default(bd));
		MinimumValue(double.NaN);
		MaximumValue(double.NaN);
	}

	public double MinimumValue()
	{
		return minimumValue;
	}

	public void MinimumValue(double value)
	{
		minimumValue = value;
	}

	public double MaximumValue()
	{
		return maximumValue;
	}

	public void MaximumValue(double value)
	{
		maximumValue = value;
	}

	public bd Kind()
	{
		return kind;
	}

	public void Kind(bd value)
	{
		kind = value;
	}

	public double Scale()
	{
		return scale;
	}

	public void Scale(double value)
	{
		scale = value;
	}

	public AngleUnit Anchor()
	{
		return anchor;
	}

	public void Anchor(AngleUnit value)
	{
		anchor = value;
	}

	public override ProcessingStep bzhw(int count)
	{
		return new FloatVector(count);
	}
}
