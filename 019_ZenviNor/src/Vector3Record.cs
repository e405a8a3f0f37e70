using System.Globalization;

/// <summary>
/// The three channels are stored under cyan, magenta and yellow names but read back as X, Y and Z.
/// </summary>
internal sealed class Vector3Record : ResultBase
{
    private readonly float cyan;
    private readonly float magenta;
    private readonly float yellow;

    /// <summary>
    /// Constructor.
    /// </summary>
    public Vector3Record(float cyan, float magenta, float yellow) : 
                       base(ValueKind5.Cmyk) 
    {
        this.cyan = cyan;
        this.magenta = magenta;
        this.yellow = yellow;
    }

    /// <summary>
    /// Gets the first channel value.             
    /// </summary>
    public float GetX()
    {
        return this.cyan;
    }

    /// <summary>
    /// Gets the second channel value.             
    /// </summary>
    public float GetY()
    {
        return this.magenta;
    }

    /// <summary>
    /// Gets the third channel value.             
    /// </summary>
    public float GetZ()
    {
        return this.yellow;
    }

    public override string ToString()
    {
        // Formatted with the owner's culture so decimal separators follow that setting rather than
        // the thread culture.
        CultureInfo culture = WeightedOwner.Culture;
        string format = ResourceStrings2.GetString(-923582298);
        return string.Format(culture, format, GetX(), GetY(), GetZ());
    }
}
