/*
 * Wraps an ImageDecoder with an inner block that is built and attached to it during construction.
 * Pixel writes are forwarded to that block, and on release the block goes back to the decoder as
 * output described by the row and column counts.
 */
using System;

internal class DisposableAdapter
    : DisposableBase
    , IAdapter
    , IDisposable
    , CopyStepBase
    , IWriter
{
    #region attributes
    protected ImageDecoder source;
    protected BlockBase2 inner;

    protected readonly int rowCount;
    protected readonly int columnCount;
    #endregion

    #region constructors
    public DisposableAdapter(ImageDecoder source, int rowCount, int columnCount)
      : this(source, rowCount, columnCount, null)
    {
    }

    protected DisposableAdapter(ImageDecoder source, int rowCount, int columnCount, ColorTable colors)
    {
        // The fields are set before InitializeInner runs because an override of that virtual
        // method may read them; at that point the bodies of derived constructors have not run yet.
        this.source = source;
        this.columnCount = columnCount;
        this.rowCount = rowCount;

        InitializeInner(source, rowCount, columnCount, colors);
    }
    #endregion

    #region public methods
    public void WriteData(IntRect region, int[] data)
    {
        this.inner.WriteData(region, data);
    }

    public void WriteRegion(IntRect region, int[] data, PackedPoint origin, PackedPoint size)
    {
        // Origin and size are ignored; the region alone places the data.
        WriteData(region, data);
    }

    #endregion

    #region overrides
    protected override void ReleaseManaged()
    {
        // Because source is cleared right after, the null check makes a second release a no-op.
        source?.ReleaseOutput((IImageOutput)inner, new DataSource2(rowCount, columnCount));
        source = null;
        this.inner = null;
        base.ReleaseManaged();
    }

    protected virtual void InitializeInner(ImageDecoder source, int rowCount, int columnCount, ColorTable colors)
    {
        BlockBase2 block = null;

        try
        {
            block = new InnerCodec(rowCount, columnCount, colors, source.GetFormat());
            // Attach may return a different block, and that block becomes inner. If construction
            // or attaching throws, the created block is disposed when it is IDisposable and the
            // exception is rethrown, so inner stays unset.
            block = ((InnerCodec)block).Attach(source);
            this.inner = block;
        }
        catch
        {
            if (block is IDisposable)
                ((IDisposable)block).Dispose();
            throw;
        }
    }
    #endregion
}
