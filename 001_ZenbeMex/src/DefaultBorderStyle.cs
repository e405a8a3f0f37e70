/// <summary>
/// Border style without shading, fill, offset or width.
/// </summary>
internal sealed class DefaultBorderStyle : IBorderStyle
{
    /// <summary>
    /// Spacing is the only value kept: SetSpacing stores it and Spacing returns it, starting at 0.
    /// The other getters always return null, 0 or Point.
    /// </summary>
    private double mSpacing;

    public ShapeGroup Shading()
    {
        return null;
    }

    public double Spacing()
    {
        return mSpacing;
    }

    public void SetSpacing(double value)
    {
        mSpacing = value;
    }

    public double Offset()
    {
        return 0d;
    }

    public IRuleStyle Unit()
    {
        return IRuleStyle.Point;
    }

    public IMarginsSource Fill()
    {
        return null;
    }

    public double Width()
    {
        return 0d;
    }

    public void SetOffset(double value)
    {
    }
}
