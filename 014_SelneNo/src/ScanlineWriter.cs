/*
 * Abstract writer that hands pixel rectangles to subclasses as T0 buffers made by CreateRowBuffer
 * and consumed by WriteRow. WriteRegion sends whole rectangles, or single rows when a positive row
 * alignment is set. For partial output, WriteBlock and WriteBufferedRows widen narrow rectangles
 * to the full clip width while advancing the current-row counter. A single buffer is reused while
 * sizes match.
 */
using System;
using SelneNo;

internal abstract class ScanlineWriter<T0> : ClippedRasterBase
{
    protected abstract void WriteRow(Rectangle rect,  T0 imageData);

    protected abstract T0 CreateRowBuffer(Rectangle rectangle);

    public ScanlineWriter(RasterImage image, Rectangle destRect, ImageOptionsBase options, bool allowScale = true, int blockSize = 0) : base(image, destRect, options, allowScale)
    {
        // A negative block size is rejected; zero means rectangles are written whole.
        if (blockSize < 0)
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312914987));

        SetRowAlignment(blockSize);
    }

    public int GetRowAlignment ( ) { return rowAlignment;}

    private void SetRowAlignment(int value) { rowAlignment = value;}

    protected virtual void WriteBlock(Rectangle rect,  T0 imageData)
    {
        rect.Offset(clipOffset);
        if (isPartial)
        {
            WriteRows(rect);
            WriteBufferedRows(rect, imageData);
            var destBounds = Bounds;
            destBounds.Offset(clipOffset);
            // Once the current row reaches the shifted bottom of Bounds,
            // __n2ee173c5f7cdb3f1579aabad is called.
            if (GetCurrentRow() == destBounds.Bottom)
                __n2ee173c5f7cdb3f1579aabad();
        }
        else
            WriteRow(rect, imageData);
    }

    protected void WriteRowAndAdvance(Rectangle rect, T0 imageData)
    {
        SetCurrentRow(GetCurrentRow() + rect.Height);
        WriteRow(rect, imageData);
    }

     private int rowAlignment;

    protected override void WriteRegion(Rectangle rect)
    {
        if (GetRowAlignment() > 0)
        {
            // Each row starts at X 0, keeps the region's width and gets its own buffer.
            var lineRect = rect;
            lineRect.X = 0;
            lineRect.Height = 1;
            for (var i = 0; i < rect.Height; i++)
            {
                var lineData = GetBuffer(lineRect);
                WriteRowAndAdvance(lineRect, lineData);
                lineRect.Y++;
            }
        }
        else
        {
            var imageData = GetBuffer(rect);
            WriteRowAndAdvance(rect, imageData);
        }
    }

    protected void WriteBufferedRows(Rectangle rect,  T0 imageData)
    {
        // Rows must arrive in order: the rectangle has to start at the current row.
        if (GetCurrentRow() != rect.Y)
            throw new SelneNo.CoreExceptions.FrameworkException(StringDecoder.DecodeString(312914701));

        var originalRect = rect;
        originalRect.X = 0;

        originalRect.Width = this.clipRect.Width;
        var blockSize = GetRowAlignment();
        if (rect.Width < originalRect.Width)
        {
            if (blockSize == 0)
            {
                var expandedData = GetBuffer(originalRect);
                WriteBufferedRows(rect, imageData, originalRect, expandedData);
                WriteRowAndAdvance(originalRect, expandedData);
                return;
            }

            // With a block size the widened rows go out in chunks: 10 rows with block size 4 make
            // chunks of 4, 4 and 2, and originalRect.Y moves down after each.
            originalRect.Height = blockSize;
            for (var i = 0; i < rect.Height; i += blockSize)
            {
                var step = Math.Min(rect.Height - i, blockSize);
                originalRect.Height = step;
                WriteBufferedRows(rect, imageData, originalRect, GetBuffer(originalRect));
                // GetBuffer stores its result in buffer, so this is the chunk just filled.
                WriteRowAndAdvance(originalRect, buffer);
                originalRect.Y += step;
            }
        }
        else
            WriteRowAndAdvance(rect, imageData);
    }

    protected virtual void WriteBufferedRows(Rectangle rect,  T0 imageData, Rectangle originalRect,  T0 expandedData)
    {
        // Any other buffer type throws NotSupportedException unless a subclass overrides this
        // method.
        if (imageData is int[] || imageData is long[])
        {
            ArrayUtils2.CopyRectangle(imageData as Array, rect, expandedData as Array, originalRect);
            return;
        }

        throw new NotSupportedException();
    }

    private T0 GetBuffer(Rectangle rect)
    {
        // Reuse depends on size only, not position. The reused buffer is zeroed, so the previous
        // request's data is lost, and reuse needs T0 to be an array type.
        if (buffer != null && bufferRect.Size == rect.Size)
        {
            var imageData = buffer as Array;
            Array.Clear(imageData, 0, imageData.Length);
            return buffer;
        }

        buffer = CreateRowBuffer(rect);
        bufferRect = rect;
        return buffer;
    }

    private T0 buffer;

    private Rectangle bufferRect;
}
