/// <summary>
/// A value paired with a location.
/// </summary>
internal struct PositionedValue
{
    public Aspose.PSD.PointF Location;

    public float Value;

    /// <summary>
    /// Initializes a new instance of the <see cref="PositionedValue"/> struct.
    /// </summary>
    /// <param name="location">The location.</param>
    /// <param name="value">The value.</param>
    public PositionedValue(Aspose.PSD.PointF location, float value)
    {
        this.Location = location;
        this.Value = value;
    }
}
