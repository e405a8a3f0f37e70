/*
 * Base for writing raster data region by region into a clipped source; subclasses allocate buffers
 * and perform the actual write of each rectangle. ProcessRegion offsets the rectangle and either
 * writes it directly or, when clipping is needed, routes it through ProcessRow. ProcessRow widens
 * partial rows to the full bounds width in a reused buffer and writes them in segments of at most
 * GetRowSegmentLength rows. Rows must arrive in order, since the processed-row counter must equal
 * each region's Y and WriteBuffer advances it. Once the counter reaches the offset bounds' bottom,
 * remaining rows are flushed.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;

/// <summary>
/// Implement part of method from RasterImage that related to data
/// getting or setting
/// </summary>
abstract class RasterRegionProcessor<T0> : ClippedRasterSource
{
    T0 buffer;
    Rectangle bufferRect;
    int rowSegmentLength;

    protected abstract void WriteRegion(Rectangle rect, T0 data);

    protected abstract T0 AllocateBuffer(Rectangle rect);

    public RasterRegionProcessor(RasterImage image, Rectangle rect, ImageOptionsBase options, bool flag = true, int segmentLength = 0) : base(image, rect, options, flag)
    {
        SetRowSegmentLength(segmentLength);
    }

    /// <summary>
    /// Gets the maximum count of rows in one segment.
    /// </summary>
    /// <returns>The <see cref="int"/>.</returns>
    public int GetRowSegmentLength() => rowSegmentLength;

    /// <summary>
    /// Sets the maximum count of rows in one segment.
    /// </summary>
    /// <param name="length">Maximum count of rows in one segment.</param>
    void SetRowSegmentLength(int length) => rowSegmentLength = length;

    /// <summary>
    /// Actual set <paramref name="source"/> rectangle to <paramref name="data"/>
    /// </summary>
    /// <param name="source">in image coordinates</param>
    /// <param name="data">in array coordinates</param>
    protected virtual void ProcessRegion(Rectangle source, T0 data)
    {
        source.Offset(Offset);
        if (NeedsClipping)
        {
            AcceptRegion(source);
            ProcessRow(source, data);
            var bounds = Bounds;
            bounds.Offset(Offset);
            // Flushes only once the counter equals the bottom edge of the offset bounds, that is,
            // after the last row has been written.
            if (GetProcessedRows() != bounds.Bottom) return;
            FlushRemainingRows();
            return;
        }

        WriteRegion(source, data);
    }

    protected void WriteBuffer(Rectangle rect, T0 data)
    {
        // Every write through here advances the counter that ProcessRow checks against the next
        // region's Y.
        SetProcessedRows(GetProcessedRows() + rect.Height);
        WriteRegion(rect, data);
    }

    protected override void ProcessRows(Rectangle rect)
    {
        // With a positive segment length, rows are emitted one at a time from X 0, each from the
        // same cleared buffer; otherwise the whole rectangle is fetched and written once.
        if (GetRowSegmentLength() > 0)
        {
            var row = rect;
            row.X = 0;
            row.Height = 1;
            for (var index = 0; index < rect.Height; index++)
            {
                var data = GetBuffer(row);
                WriteBuffer(row, data);
                row.Y += 1;
            }
        }
        else
        {
            var data = GetBuffer(rect);
            WriteBuffer(rect, data);
        }
    }

    protected void ProcessRow(Rectangle rect, T0 data)
    {
        // Rows must be fed in order. For example, after rows 0 to 9 the next region must start at
        // Y 10, or FrameworkException is thrown.
        if (GetProcessedRows() != rect.Y)
        {
            throw new FrameworkException(StringTable.GetString(1522787720));
        }
        var fullRow = rect;
        fullRow.X = 0;
        fullRow.Width = Bounds.Width;
        int size = GetRowSegmentLength();
        // A region narrower than the bounds is copied into a zero-cleared full-width buffer, so
        // every write covers whole rows.
        if (rect.Width < fullRow.Width)
        {
            if (size != 0)
            {
                fullRow.Height = size;
                var part = fullRow;
                for (var index = 0; index < rect.Height;)
                {
                    // Example: 10 rows with segment length 4 are written as parts of 4, 4 and 2
                    // rows.
                    var height = Math.Min(rect.Height - index, size);
                    part.Height = height;
                    CopyRegion(rect, data, part, GetBuffer(part));
                    // Passes the field, which GetBuffer has just set to the buffer CopyRegion
                    // filled.
                    WriteBuffer(part, buffer);
                    part.Y += height;
                    index += height;
                }
            }
            else
            {
                var target = GetBuffer(fullRow);
                CopyRegion(rect, data, fullRow, target);
                WriteBuffer(fullRow, target);
            }
        }
        else
        {
            // Data already as wide as the bounds is written as is, without copying.
            WriteBuffer(rect, data);
        }
    }

    protected virtual void CopyRegion(Rectangle source, T0 data, Rectangle target, T0 dest)
    {
        // Only int[] and long[] buffers are copied here; any other T0 throws NotSupportedException
        // unless a subclass overrides this method.
        if ((data is int[] || data is long[]))
        {
            var sourceArray = data as Array;
            var destinationArray = dest as Array;
            ArrayHelper2.CopyRegion(sourceArray, source, destinationArray, target);
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    T0 GetBuffer(Rectangle rect)
    {
        // A buffer is reused only when its size matches, and it is cleared to zero first so pixels
        // from the previous region never remain in the padding. This treats T0 as an array type.
        if ((buffer != null) && (bufferRect.Size == rect.Size))
        {
            var dest = (buffer as Array);
            Array.Clear(dest, 0, dest.Length);
            return buffer;
        }

        // A size change replaces the buffer; the shorter last segment in ProcessRow, for example,
        // allocates a new one.
        buffer = AllocateBuffer(rect);
        bufferRect = rect;
        return buffer;
    }
}
