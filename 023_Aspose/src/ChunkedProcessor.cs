/// <summary>
/// Calls ArrayHelper2.Apply with a fixed amount on the data of every chunk given to EmitRows. When
/// the source has a palette, it does the same to the palette entries and stores the adjusted
/// palette back on the source.
/// </summary>
internal sealed class ChunkedProcessor : TileBlitter
{
    private readonly int amount;

    public ChunkedProcessor(ImageSource2 source, ImageRegion region, int amount)
        : base(source, region)
    {
        this.amount = amount;
    }

    protected override void EmitRows(ProcessDelegate<System.Collections.Generic.IEnumerable<IChunk>> rows)
    {
        foreach (IChunk item in rows())
        {
            ArrayHelper2.Apply(item.GetData(), this.amount);
        }
    }

    protected override void IsDirectCopy()
    {
        // A null palette means there are no entries to adjust.
        ColorPalette3 palette = this.GetSource().ApplyAutoOrientation();
        if (palette != null)
        {
            int[] array = palette.GetEntries();
            ArrayHelper2.Apply(array, this.amount);
            this.GetSource().SetPalette(new ArgbPixelBuffer(array));
        }
    }
}
