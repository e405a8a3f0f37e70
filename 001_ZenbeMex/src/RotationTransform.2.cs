/// <summary>
/// Rotate operation with 2 passed to the base; ApplyRotation rotates by the negated second value
/// and translates by the first two values.
/// </summary>
internal sealed class RotationTransform : OperationBase
{
    public RotationTransform(BlockSource fontData)
        : base(LayoutKind.Rotate, fontData, 2)
    {
    }

    protected override void ApplyRotation(ItemList<float> shaped)
    {
        OpenTypeGlyphTransform glyphTransform = new OpenTypeGlyphTransform(GetContext());
        TranslateOperation glyphOffset = new TranslateOperation(GetContext());

        glyphTransform.Rotate(-shaped[1]);
        glyphOffset.Translate(shaped[0], shaped[1]);
    }
}
