/// <summary>
/// Affine transformation matrix
/// </summary>
internal sealed class AffineMatrix : ValueBase
{
    /// <summary>
    /// Fields are assigned only in the constructor, and no member of this class changes them
    /// afterwards.
    /// </summary>
    private double m11;
    private double m21;
    private double offsetX;
    private double m12;
    private double m22;
    private double offsetY;

    /// <summary>
    /// Parameters run m11, m12, m21, m22, then offsetX and offsetY. That order differs from the
    /// field declarations above, so positional callers must follow this signature.
    /// </summary>
    public AffineMatrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
    {
        this.m11 = m11;
        this.m12 = m12;
        this.m21 = m21;
        this.m22 = m22;
        this.offsetX = offsetX;
        this.offsetY = offsetY;
    }

    public double M11
    {
        get { return m11; }
    }

    public double M12
    {
        get { return m12; }
    }

    public double M21
    {
        get { return m21; }
    }

    public double M22
    {
        get { return m22; }
    }

    public double OffsetX
    {
        get { return offsetX; }
    }

    public double OffsetY
    {
        get { return offsetY; }
    }
}
