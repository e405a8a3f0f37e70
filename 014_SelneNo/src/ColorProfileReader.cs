using System.Runtime.CompilerServices;

/// <summary>
/// Reads white point, gamma and precision parameters.
/// </summary>
[TagAttribute]
internal sealed class ColorProfileReader : TriColorParameters
{
    /// <summary>
    /// The white point.
    /// </summary>
    private Vector3D whitePoint;

    /// <summary>
    /// The gamma.
    /// </summary>
    private double gamma;

    /// <summary>
    /// The precision.
    /// </summary>
    private int precision;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorProfileReader"/> class.
    /// </summary>
    /// <param name="data">The data.</param>
    public ColorProfileReader(byte[] data)
        : base(data)
    {
        // The white point's three components are bound to group codes 10, 20 and 30, and
        // ResetState writes through those bindings.
        this.SetOwner(ParameterKind.ColorProfile);
        this.whitePoint = new Vector3D(
            CadGroupCode.Cad010,
            CadGroupCode.Cad020,
            CadGroupCode.Cad030);
    }

    /// <summary>
    /// Gets the gamma.
    /// </summary>
    public double GetGamma()
    {
        return this.gamma;
    }

    /// <summary>
    /// Sets the gamma.
    /// </summary>
    public void SetGamma(double value)
    {
        this.gamma = value;
    }

    /// <summary>
    /// Gets the precision.
    /// </summary>
    public int GetPrecision()
    {
        return this.precision;
    }

    /// <summary>
    /// Sets the precision.
    /// </summary>
    public void SetPrecision(int value)
    {
        this.precision = value;
    }

    /// <summary>
    /// Gets the white point.
    /// </summary>
    public Vector3D GetWhitePoint()
    {
        return this.whitePoint;
    }

    /// <summary>
    /// Sets the white point.
    /// </summary>
    public void SetWhitePoint(Vector3D value)
    {
        this.whitePoint = value;
    }

    /// <inheritdoc />
    public override void ResetState()
    {
        // After the base reset, the reads must stay in this order: three doubles for the white
        // point, a double gamma, then a 32-bit precision. Replacing the white point changes which
        // bindings receive the values.
        base.ResetState();
        this.GetWhitePoint().GetXBinding().Value = this.ReadDouble();
        this.GetWhitePoint().GetYBinding().Value = this.ReadDouble();
        this.GetWhitePoint().GetBackingValue().Value = this.ReadDouble();
        this.SetGamma(this.ReadDouble());
        this.SetPrecision(this.ReadInt32());
    }
}
