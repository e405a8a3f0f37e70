using System.Runtime.CompilerServices;

/// <summary>
/// Plain holder for an exponent and a mantissa; neither value is range-checked.
/// </summary>
internal sealed class FloatComponents
{
    /// <summary>
    /// Exponent value for the current vector
    /// </summary>
    private int exp;
    /// <summary>
    /// Mantissa value for the current vector
    /// </summary>
    private int man;

    /// <summary>
    /// Gets or sets Exponent value for the current vector
    /// </summary>
    public int Exponent
    {
        get { return this.exp; }
        set { this.exp = value; }
    }

    /// <summary>
    /// Gets or sets Mantissa value for the current vector
    /// </summary>
    public int Mantissa
    {
        get { return this.man; }
        set { this.man = value; }
    }
}
