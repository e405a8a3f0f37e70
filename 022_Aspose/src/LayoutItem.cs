/// <summary>
/// A laid-out piece of text with its scaled bounds and metrics.
/// </summary>
internal struct LayoutItem
{
    /// <summary>
    /// The text.
    /// </summary>
    public readonly string Text;

    /// <summary>
    /// The scaled location.
    /// </summary>
    public readonly Aspose.PSD.RectangleF Bounds;

    /// <summary>
    /// The scaled content size.
    /// </summary>
    public readonly Aspose.PSD.SizeF Size;

    /// <summary>
    /// The metrics.
    /// </summary>
    public readonly TextMetrics Style;

    /// <summary>
    /// The scaled font height.
    /// </summary>
    public readonly float FontHeight;

    /// <summary>
    /// The layout bounds.
    /// </summary>
    public readonly Aspose.PSD.RectangleF LayoutBounds;

    /// <summary>
    /// Whether the text is empty or white space.
    /// </summary>
    public readonly bool IsBlank;

    /// <summary>
    /// Whether the text starts with a CJK character.
    /// </summary>
    public readonly bool IsCjk;

    /// <summary>
    /// Initializes a new instance of the <see cref="LayoutItem"/> struct.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="location">The location.</param>
    /// <param name="size">The size.</param>
    /// <param name="effectiveMetrix">The effectiveMetrix.</param>
    public LayoutItem(string text, Aspose.PSD.RectangleF location, Aspose.PSD.SizeF size, TextMetrics effectiveMetrix)
    {
        this.Text = text;
        // The text must not be null, because Trim and the length check would throw.
        // Whitespace-only text counts as blank.
        this.IsBlank = string.IsNullOrEmpty(text.Trim());
        // X and width scale by PrimaryScale, Y and height by SecondaryScale. For example, (10, 20,
        // 30, 40) with scales 2 and 0.5 gives (20, 10, 60, 20).
        this.Bounds = new Aspose.PSD.RectangleF(location.X * effectiveMetrix.PrimaryScale, location.Y * effectiveMetrix.SecondaryScale, location.Width * effectiveMetrix.PrimaryScale, location.Height * effectiveMetrix.SecondaryScale);
        this.Size = new Aspose.PSD.SizeF(size.Width * effectiveMetrix.PrimaryScale, size.Height * effectiveMetrix.SecondaryScale);
        this.Style = effectiveMetrix;
        this.FontHeight = Aspose.PSD.Extensions.FontExtensions.GetHeight(this.Style.Font) * effectiveMetrix.SecondaryScale;
        this.LayoutBounds = LayoutItem.CreateLayoutBounds(effectiveMetrix, size);
        // Only the first character decides, and empty text is never CJK.
        this.IsCjk = text.Length > 0 && LayoutItem.IsCjkChar(text[0]);
    }

    /// <summary>
    /// Creates the layout bounds.
    /// </summary>
    /// <param name="fontMetrix">The fontMetrix.</param>
    /// <param name="size">The size.</param>
    /// <returns>The 'Aspose.PSD.RectangleF'.</returns>
    private static Aspose.PSD.RectangleF CreateLayoutBounds(TextMetrics fontMetrix, Aspose.PSD.SizeF size)
    {
        var skip = fontMetrix.Kerning;
        var top = (-fontMetrix.LineSpacing);
        var right = fontMetrix.Tracking + size.Width;
        var bottom = (size.Height);

        // Only width and height are scaled. The kerning offset and the negated line spacing stay
        // unscaled. Tracking is added before scaling: tracking 2, width 10 and scale 1.5 give 18.
        return new Aspose.PSD.RectangleF(skip, top, right * fontMetrix.PrimaryScale, bottom * fontMetrix.SecondaryScale);
    }

    /// <summary>
    /// Determines whether the specified character lies in the CJK range.
    /// </summary>
    /// <param name="c">The c.</param>
    /// <returns>The System.Boolean.</returns>
    internal static bool IsCjkChar(char c)
    {
        // The range is inclusive: 0x3400 through 0x9FFF return true, and everything else returns
        // false.
        if (c < 0x3400)
        {
            return false;
        }

        return c <= 0x9FFF;
    }
}
