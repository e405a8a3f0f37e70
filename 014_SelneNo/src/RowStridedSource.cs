/// <summary>
/// Labels each slice with the band of rows it covers inside PlatformFlags.cuxj, advancing a row
/// counter per slice. Depending on the flags, it may hand out a private copy of the slice that is
/// written back on dispose.
/// </summary>
internal sealed class RowStridedSource<T0> : LockingSequenceEnumerator<T0> {
    private int rowOffset;

    private T0[] copyBuffer;

    public RowStridedSource(BlockSource<T0> source, BlockSink<T0> sink) : base(source, sink)
    {
    }

    public override void Process()
    {
        // Reset so each Process run labels bands starting from the area's top row.
        rowOffset = 0;
        base.Process();
    }

    protected override BufferRegion<T0> MakeCurrent(ArraySlice<T0> slice)
    {
        SelneNo.Rectangle area = PlatformFlags.cuxj;
        SelneNo.Rectangle region;
        if (area.IsEmpty)
        {
            region = SelneNo.Rectangle.Empty;
        }
        else
        {
            // Width 100 and slice.anvp 300 give 3 rows at Y + rowOffset; integer division drops
            // any partial row.
            int rows = (int)(slice.anvp / area.Width);
            region = new SelneNo.Rectangle(area.X, area.Y + rowOffset, area.Width, rows);
            rowOffset += rows;
        }

        if (!PlatformFlags.cuxn || slice.CoversWhole())
        {
            copyBuffer = null;
            return new BufferRegion<T0>(slice.GetElements(), slice.anvo, slice.anvp, region);
        }

        // When cuxn is set and the slice does not cover the whole, a fresh copy is handed out.
        // DisposeCurrent writes that copy back unless cuxm is set.
        copyBuffer = new T0[slice.anvp];
        ArrayCopier.ymy(slice.GetElements(), slice.anvo, copyBuffer, 0L, slice.anvp);
        return new BufferRegion<T0>(copyBuffer, region);
    }

    protected override void DisposeCurrent(ArraySlice<T0> slice)
    {
        if (copyBuffer != null)
        {
            if (!PlatformFlags.cuxm)
            {
                ArrayCopier.ymy(copyBuffer, 0L, slice.GetElements(), slice.anvo, slice.anvp);
            }

            copyBuffer = null;
        }
    }
}
