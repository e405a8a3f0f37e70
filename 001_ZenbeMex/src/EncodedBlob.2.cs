/// <summary>
/// Tiled brush factory that builds its brush from raw data and then recolors the two-color pattern.
/// It passes RemapColors the sequence black, the context's clip color, white, then the context's
/// path color.
/// </summary>
internal sealed class EncodedBlob : TiledBrushFactory {
    public EncodedBlob(byte[] data) : base(data) {
    }
    public static readonly ColorValue2 PatternForeground = ColorValue2.Black;
    public static readonly ColorValue2 PatternBackground = ColorValue2.White;
    public override FillSource2 ApplyTo(TextRenderContext context) {
        // The base result must be a BrushTarget, otherwise the cast throws InvalidCastException.
        BrushTarget brush = (BrushTarget)base.ApplyTo(context);
        brush.RemapColors(new ColorValue2[]{PatternForeground, context.GetClip(), PatternBackground, context.GetPath()});
        return brush;
    }
}
