/*
 * Holds an integer cell array that covers an area taken from a GridSource. Blocks are written into
 * it row by row, and Render hands the whole array to a copy step. It reports no filter and its
 * Dispose does nothing.
 */
using System;

sealed internal partial class ResultGrid : BlockBase2
  , IWriter
  , IImageOutput
  , IFilterable
  , IContextual
  , IDisposable
{
    private readonly IntRect bounds;
    private readonly int[] cells;

    public ResultGrid(GridSource source)
    {
        bounds = source.GetArea();
        // The array length is the source's stride times its component count.
        this.cells = new int[source.GetStride() * source.GetComponentCount()];
    }

    public IntRect GetBounds()
    {
        return bounds;
    }

    public int[] GetCells()
    {
        return this.cells;
    }

    public bool IsFiltered()
    {
        return false;
    }

    public BitFormat GetFilter()
    {
        return null;
    }

    public void Dispose()
    {
        ;
    }

    public void Render(IntRect region, CopyStepBase step)
    {
        // Passes the top-left corner of the bounds and their right/bottom corner along with the
        // cells.
        step.WriteRegion(region, this.GetCells(), this.GetBounds().GetLocation(), new PackedPoint(this.GetBounds().Right(), this.GetBounds().Bottom()));
    }

    public void WriteBlock(IntRect region, int[] values)
    {
        int row = region.GetTop();
        int column;
        int index = 0;
        for (; row < region.Bottom(); ++row)
        {
            // A cell's index is its row times the bounds width plus its column, using region
            // coordinates as given. With width 10, a region at top 2, left 3 writes its first
            // value to cell 23, and values are consumed in order.
            int start = row * this.GetBounds().GetWidth();
            for (column = region.GetLeft(); column < region.Right(); ++column)
            {
                this.GetCells()[start + column] = values[index++];
            }
        }
    }
}
