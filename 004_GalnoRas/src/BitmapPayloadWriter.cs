/// <summary>
/// Fills an 8 by 8 tiling pattern cell with the hatch mask chosen by the brush settings. It
/// overrides the base pattern's size and content hooks, drawing the mask as an image scaled to the
/// cell size and placed with the base class's matrix.
/// </summary>
internal sealed class BitmapPayloadWriter : PdfTilingPatternBase
{
    private readonly byte[] _maskData;

    internal BitmapPayloadWriter(FormFieldContext context, HatchBrushSettings settings, TransformMatrix matrix)
        : base(context, matrix)
    {
        _maskData = HatchMasks.GetMask(settings);
    }

    protected override int PatternWidth
    {
        get { return 8; }
    }

    protected override int PatternHeight
    {
        get { return 8; }
    }

    protected override void WritePatternContent()
    {
        ImageWriter writer = GetWriter2();
        RelativeBounds bounds = null;
        writer.WriteImage(_maskData, CreateScaleMatrix(), bounds, GetMatrix());
    }

    private TransformMatrix CreateScaleMatrix()
    {
        return new TransformMatrix(PatternWidth, 0f, 0f, PatternHeight, 0f, 0f);
    }
}
