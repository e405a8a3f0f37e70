/*
 * Image buffer that hands all filtering to an inner filter object, which InitializeInner builds
 * from the decoder, the row and column counts and a colour table. ApplyFilter forwards the
 * rectangle and values to that inner object.
 */
using System;
using System.Runtime.CompilerServices;

internal class LargeImageBuffer : DisposableAdapter, IFilterStage, IAdapter, IDisposable, CopyStepBase, IWriter, IArrayFilter, IFilterBatch
{
    public LargeImageBuffer(ImageDecoder decoder, int rows, int columns) : base(decoder, rows, columns)
    {
    }

    public void ApplyFilter(IntRect rect, long[] values)
    {
        (this.inner as IFilter).ApplyFilter(rect, values);
    }

    public void ApplyFilterRange(IntRect rect, long[] values, PackedPoint start, PackedPoint end)
    {
        this.ApplyFilter(rect, values);
    }

    protected override void InitializeInner(ImageDecoder decoder, int rows, int columns, ColorTable colorTable)
    {
        // Both construction steps must succeed before inner is assigned; on any exception the
        // object filter then holds is disposed and the exception rethrown, so a half-built filter
        // is released rather than stored.
        IFilter filter = null;
        try
        {
            filter = new CompositeFilter(rows, columns, colorTable, decoder.iry());
            filter = (IFilter)((CompositeFilter)filter).m2iFd(decoder);
            this.inner = filter;
        }
        catch
        {
            if (filter is IDisposable)
            {
                ((IDisposable)filter).Dispose();
            }
            throw;
        }
    }
}
