/// <summary>
/// Extends the base fill evaluation. The result, cast to TextureBrush, gets four entries that
/// alternate KeyTag and ValueTag with the context's paragraph and effective positions.
/// </summary>
internal sealed class TaggedEntryBuilder : TileBrushFill
{
    public static readonly ColorValue KeyTag = ColorValue.KeyMarker;
    public static readonly ColorValue ValueTag = ColorValue.ValueMarker;

    public TaggedEntryBuilder(byte[] bytes)
        : base(bytes) { }

    public override AnchorResult Evaluate(TextLayoutContext d)
    {
        TextureBrush fv = (TextureBrush)base.Evaluate(d);

        fv.SetEntries(new ColorValue[] { KeyTag, d.GetParagraphPosition(), ValueTag, d.GetEffectivePosition() });
        return fv;
    }

}
