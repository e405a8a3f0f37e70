/*
 * Base for filters that gather incoming rows into buffers and pass them to WriteBuffer. Unbuffered
 * rows are written at once. Buffered rows must arrive in order, because ProcessScanlines requires
 * each region to start at the rows consumed so far, and regions narrower than the bounds are
 * copied into full-width blocks first. This class's GetCurrentRow returns the block size, while
 * base.GetCurrentRow is the consumed-row position.
 */
using System;
using System.Linq;
using System.Text;

internal abstract partial class ScanlineFilterBase<T0> : TileProcessor
{
    /// <summary>
    /// A blockRows value of 0 means a narrow region is copied as one block instead of being split.
    /// </summary>
    public ScanlineFilterBase(ImageSource2 source, ImageRegion region, DirectoryBase directory, Boolean buffered = true, Int32 blockRows = 0) : base(source, region, directory, buffered)
    {
        this.SetBlockRows(blockRows);
    }

    /// <summary>
    /// This hides TileProcessor's member, so a call through a TileProcessor reference gets the row
    /// position instead of the block size.
    /// </summary>
    public new Int32 GetCurrentRow()
    {
        return this.blockRows;
    }

    private void SetBlockRows(Int32 rows)
    {
        this.blockRows = rows;
    }

    protected virtual void ProcessRow(ImageRegion region, T0 row)
    {
        // Every region is re-anchored at startRow, whatever top the caller gave.
        region.SetTop(this.startRow);
        if (this.buffered)
        {
            base.CheckTileBounds(region);
            this.ProcessScanlines(region, row);
            var layerBounds = ((LayerBase)this).GetBounds();
            layerBounds.SetTop(this.startRow);
            // The bounds copy is also anchored at startRow, so ProcessRemainder runs once the
            // consumed rows equal that bottom.
            if (base.GetCurrentRow() == layerBounds.Bottom())
            {
                this.ProcessRemainder();
            }
        }
        else
        {
            this.WriteBuffer(region, row);
        }
    }

    protected void ConsumeRegion(ImageRegion region, T0 data)
    {
        // The position is advanced before WriteBuffer runs, and ProcessScanlines checks each
        // incoming region against that position.
        this.SetCurrentRow(base.GetCurrentRow() + region.Height());
        this.WriteBuffer(region, data);
    }

    protected override void ProcessRegion(ImageRegion region)
    {
        // With a nonzero block size, the region is fed one row at a time with left set to 0, each
        // row in a cleared buffer; a height of 3 gives three writes at tops t, t+1 and t+2.
        if (this.GetCurrentRow() > 0L)
        {
            ImageRegion row = region;
            row.SetLeft(0);
            row.SetHeight(1);
            for (int i = 0; i < region.Height(); i++)
            {
                var rowData = this.AcquireBuffer(row);
                this.ConsumeRegion(row, rowData);
                row.SetTop(row.Top() + 1);
            }
        }
        else
        {
            var data = this.AcquireBuffer(region);
            this.ConsumeRegion(region, data);
        }
    }

    protected void ProcessScanlines(ImageRegion region, T0 data)
    {
        // A region that does not start at the consumed-row count is out of order and throws
        // DataException3.
        if (base.GetCurrentRow() != region.Top())
        {
            throw new DataException3(ResourceStrings.GetString(-1405841572));
        }
        else
        {
            ImageRegion fullRow = region;
            fullRow.SetLeft(0);
            fullRow.SetWidth((Int32)this.bounds.Width());
            if (region.Width() < fullRow.Width())
            {
                Int32 rowsPerBlock = this.GetCurrentRow();
                if (rowsPerBlock != 0)
                {
                    fullRow.SetHeight(rowsPerBlock);
                    ImageRegion block = fullRow;
                    Int32 i;
                    // A height of 10 with 4 rows per block copies blocks of 4, 4 and 2 rows, each
                    // at the next top.
                    for (i = 0; i < region.Height(); i += rowsPerBlock)
                    {
                        int count = Math.Min(region.Height() - i, rowsPerBlock);
                        block.SetHeight(count);
                        CopyPixels(region, data, block, AcquireBuffer(block));
                        // this.buffer is the same array that AcquireBuffer just returned for this
                        // block.
                        this.ConsumeRegion(block, this.buffer);
                        block.SetTop(block.Top() + count);
                    }
                }
                else
                {
                    var blockData = this.AcquireBuffer(fullRow);
                    CopyPixels(region, data, fullRow, blockData);
                    this.ConsumeRegion(fullRow, blockData);
                }
            }
            else
            {
                this.ConsumeRegion(region, data);
            }
        }
    }

    protected virtual void CopyPixels(ImageRegion sourceRegion, T0 source, ImageRegion targetRegion, T0 target)
    {
        // Only Int32 and Int64 arrays are copied here; other element types throw unless a subclass
        // overrides this method.
        if (source is Int32[] || source is Int64[])
        {
            ArrayHelpers.CopyArrayRegion(source as Array, sourceRegion, target as Array, targetRegion);
        }
        else
        {
            throw new NotImplementedException();
        }
    }

    private T0 AcquireBuffer(ImageRegion region)
    {
        // Reuse compares area, not shape, so a 2 by 6 buffer also serves a 3 by 4 region; the
        // reused contents are zeroed first.
        if (this.buffer != null && this.bufferRegion.Area() == region.Area())
        {
            Array existing = this.buffer as Array;
            Array.Clear(existing, 0, existing.Length);
            return this.buffer;
        }

        this.buffer = this.CreateBuffer(region);
        this.bufferRegion = region;
        return this.buffer;
    }
}
