using System.Drawing;

/// <summary>
/// Overrides certain functions of the base class and adds scalable grayscale.
/// </summary>
internal sealed class TintedBorderPainter : IndexedBitmapConverter
{
    /// <summary>
    /// Caches background color for faster reference.
    /// </summary>
    private readonly System.Nullable<Color> backgroundColor;

    /// <summary>
    /// Initializes the new instance of this class.
    /// </summary>
    /// <param name="options">Options on how to render the document.</param>
    /// <param name="stream">The stream passed to the base class.</param>
    /// <param name="loader">The loader passed to the base class.</param>
    /// <param name="backgroundColor">Components of the background color.</param>
    public TintedBorderPainter(ILayoutOptions options, TrimmingStream stream, DocumentLoader loader, float[] backgroundColor) : base(options, stream, loader)
    {
        this.backgroundColor = ResolveBackgroundColor(backgroundColor);
    }

    /// <summary>
    /// Inverts the gray level when the converter is ready.
    /// </summary>
    protected override byte MapIndexToGray(int v)
    {
        // When ready, the level is inverted; for example, 0 becomes 255 and 200 becomes 55.
        if (IsReady())
            v = 255 - v;
        return (byte) v;
    }

    /// <summary>
    /// Maps the pixel and removes the background blended into it.
    /// </summary>
    protected override Color MapArgbPixel(byte r, byte g, byte b, byte a)
    {
        Color result = base.MapArgbPixel(r, g, b, a);
        RemoveBackground(ref result);
        return result;
    }

    /// <summary>
    /// Converts the color components in the color space of the target image to a color,
    /// or returns null when their number does not match that color space.
    /// </summary>
    private System.Nullable<Color> ResolveBackgroundColor(float[] components)
    {
        // If the components are null or their count differs from the target colour space, there is
        // no background and no pixel is changed.
        if (components != null && components.Length == GetTargetImage().awio().cuik)
        {
            GetTargetImage().awio().cuis((SpanView<float>) components);
            return GetTargetImage().awio().cuiq((SpanView<float>) components);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Removes the background color blended into a semitransparent color.
    /// </summary>
    private void RemoveBackground(ref Color caseColor)
    {
        // Fully transparent pixels are left as they are, which also keeps the alpha from being
        // used as a zero divisor.
        if (backgroundColor != null && caseColor.A != 0)
        {
            Color diff = backgroundColor.Value;
            // Each channel is undone from c = bg + (orig - bg) * a/255, so orig = bg + (c - bg) *
            // 255/a. For example, bg 255, c 191 and A 128 give about 127. Out-of-range results are
            // cast to byte without clamping.
            caseColor = Color.FromArgb(
                caseColor.A,
                (byte) System.Convert.ToInt32(diff.R + (caseColor.R - diff.R) / (caseColor.A / 255f)),
                (byte) System.Convert.ToInt32(diff.G + (caseColor.G - diff.G) / (caseColor.A / 255f)),
                (byte) System.Convert.ToInt32(diff.B + (caseColor.B - diff.B) / (caseColor.A / 255f)));
        }
    }
}
