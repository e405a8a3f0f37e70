/// <summary>
/// Builds a pattern color from the mask. When InvertMask is set it returns a new ColorFill's
/// result, and when MaskData is null it returns null. Otherwise it wraps the limit (100 unless a
/// constructor or SetLimit changes it), Width, Height and MaskData in an IndexedBlock3. It then
/// copies rotation and skew from Position, plus cifw, cify and visibility, onto that block and sets
/// it as the fill pattern.
/// </summary>
internal sealed class ZoomLevelStore : BitmapMask
{
    private int limit = 100;

    public ZoomLevelStore() : base(EntityColor.Pattern)
    {
    }

    public ZoomLevelStore(int limit) : base(EntityColor.Pattern)
    {
        this.limit = limit;
    }

    public ZoomLevelStore(int limit, int value) : base(EntityColor.Pattern, value)
    {
        this.limit = limit;
    }

    public int GetLimit()
    {
        return limit;
    }

    public void SetLimit(int value)
    {
        limit = value;
    }

    public override Color5 __n7df54840a9523ef7eda7deca()
    {
        Color5 color = new Color5();
        color.SetKind(ColorModel3.Pattern);
        if (InvertMask)
        {
            return new ColorFill().__n7df54840a9523ef7eda7deca();
        }

        if (MaskData == null)
        {
            return null;
        }

        IndexedBlock3 block = new IndexedBlock3(limit, Width, Height, MaskData);
        block.SetRotation(Position.cudc());
        block.SetSkew(Position.cude());
        block.SetOffsetX(cifw);
        block.SetTransform(cify);
        block.SetIsVisible(IsVisible);
        color.SetFillPattern(block);
        return color;
    }
}
