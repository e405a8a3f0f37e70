internal partial struct TextLayoutMetrics {
    public readonly string text;
    public readonly Aspose.PSD.RectangleF bounds;
    public readonly Aspose.PSD.SizeF size;
    public readonly ScaledFont font;
    public readonly float lineHeight;
    public readonly Aspose.PSD.RectangleF layoutBounds;
    public readonly bool isEmpty;
    public readonly bool startsWithSpace;
    public TextLayoutMetrics(string value, Aspose.PSD.RectangleF area, Aspose.PSD.SizeF textSize, ScaledFont scaledFont) {
        text = value;
        // Whitespace-only text counts as empty; Trim on a null value throws NullReferenceException
        // first, so value must not be null.
        isEmpty = string.IsNullOrEmpty(text.Trim());
        // Scales the area by the font's factors: with ScaleX 2 and ScaleY 0.5, an area of
        // 10,20,30,40 becomes 20,10,60,20.
        bounds = new Aspose.PSD.RectangleF(area.X * scaledFont.ScaleX, area.Y * scaledFont.ScaleY, area.Width * scaledFont.ScaleX, area.Height * scaledFont.ScaleY);
        size = new Aspose.PSD.SizeF(textSize.Width * scaledFont.ScaleX, textSize.Height * scaledFont.ScaleY);
        font = scaledFont;
        // Line height is the font's line spacing scaled vertically only.
        lineHeight = Aspose.PSD.Extensions.FontExtensions.GetLineSpacing(font.Font) * scaledFont.ScaleY;
        // Receives the unscaled text size, not the scaled size computed above.
        layoutBounds = ComputeLayoutBounds(scaledFont, textSize);
        // Looks only at the first character; the length test keeps an empty string from indexing
        // out of range.
        startsWithSpace = value.Length > 0 && IsSpace(value[0]);
    }
}
