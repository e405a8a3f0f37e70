/// <summary>
/// Defines the RGB color space used in a rendered PDF.
/// </summary>
internal sealed class RgbColorSpace : ColorSpace3
{
    /// <summary>
    /// Gets the name of the color space.
    /// </summary>
    internal override string GetName()
    {
        return "/DeviceRGB";
    }

    /// <summary>
    /// Gets the operator that sets the stroke color.
    /// </summary>
    internal override string GetDescription()
    {
        // In PDF content streams, uppercase RG sets the stroke color and lowercase rg sets the
        // fill color.
        return "RG";
    }

    /// <summary>
    /// Gets the operator that sets the fill color.
    /// </summary>
    internal override string GetColorModel()
    {
        return "rg";
    }

    /// <summary>
    /// Gets a color value by a specified color.
    /// </summary>
    internal override string GetNameFor(ArgbColor3 color)
    {
        return PdfWriter.FormatColor(color);
    }

    /// <summary>
    /// Gets the number of RGB color components.
    /// </summary>
    internal override int GetBitDepth()
    {
        // Three components match the three operands that RG and rg take.
        return 3;
    }
}
