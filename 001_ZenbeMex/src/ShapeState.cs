/// <summary>
/// Holds a shape's fill style, width, scale, offset and margin, and can copy itself so a changed
/// state does not touch the original.
/// </summary>
internal sealed class ShapeState
{
    private FillStyle2 style = default(FillStyle2);
    private double width = default(double);
    /// <summary>
    /// Scale starts at 1, while width starts at zero and the style starts at its default.
    /// </summary>
    private double scale = 1;
    private FormatKey2 offset = new FormatKey2();
    private FormatKey2 margin = new FormatKey2();

    public ShapeState()
    {
    }

    internal FillStyle2 GetStyle()
    {
        return style;
    }

    internal void SetStyle(FillStyle2 value)
    {
        style = value;
    }

    internal double GetWidth()
    {
        return width;
    }

    internal void SetWidth(double value)
    {
        width = value;
    }

    internal double GetScale()
    {
        return scale;
    }

    internal void SetScale(double value)
    {
        scale = value;
    }

    internal FormatKey2 GetOffset()
    {
        return offset;
    }

    internal void SetOffset(FormatKey2 value)
    {
        offset = value;
    }

    internal FormatKey2 GetMargin()
    {
        return margin;
    }

    internal void SetMargin(FormatKey2 value)
    {
        margin = value;
    }

    internal ShapeState Clone()
    {
        // MemberwiseClone copies each field as it stands, so any reference-typed fields end up
        // shared between the copy and the original.
        return (ShapeState)MemberwiseClone();
    }
}
