/// <summary>
/// Holds pen attributes. The setters store values unchanged, with no range checks.
/// </summary>
internal sealed class PenObject2
{
    private uint penStyle;
    private double penWidth;
    /// <summary>
    /// The color is kept as one raw 32-bit value and is not split into channels here.
    /// </summary>
    private uint colorRef;
    private uint brushStyle;

    /// <summary>
    /// Gets the pen style.
    /// </summary>
    /// <returns>The pen style.</returns>
    public uint GetPenStyle()
    {
        return penStyle;
    }

    /// <summary>
    /// Sets the pen style.
    /// </summary>
    /// <param name="value">The pen style.</param>
    public void SetPenStyle(uint value)
    {
        penStyle = value;
    }

    /// <summary>
    /// Gets the pen width.
    /// </summary>
    /// <returns>The pen width.</returns>
    public double GetPenWidth()
    {
        return penWidth;
    }

    /// <summary>
    /// Sets the pen width.
    /// </summary>
    /// <param name="value">The pen width.</param>
    public void SetPenWidth(double value)
    {
        penWidth = value;
    }

    /// <summary>
    /// Gets the color reference.
    /// </summary>
    public uint GetColorRef()
    {
        return colorRef;
    }

    /// <summary>
    /// Sets the color reference.
    /// </summary>
    /// <param name="value">The color reference.</param>
    public void SetColorRef(uint value)
    {
        colorRef = value;
    }

    /// <summary>
    /// Gets the brush style.
    /// </summary>
    public uint GetBrushStyle()
    {
        return brushStyle;
    }

    /// <summary>
    /// Sets the brush style.
    /// </summary>
    /// <param name="value">The brush style.</param>
    public void SetBrushStyle(uint value)
    {
        brushStyle = value;
    }
}
