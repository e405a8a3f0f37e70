/*
 * Regroups source segments into row bands that cover a target area, yielding each band once it is
 * full. Each segment holds an array, a start offset (dwlz) and a length (dwma), laid out row-major
 * at the source area's width. MoveNext feeds the segments through a RasterRunCursor, which copies
 * the part inside the current band and returns the next position. When the position passes the
 * band's bottom, the band is yielded and a cursor for the rows below is made, up to the area's
 * bottom. The enumerator is its own enumerable, and Dispose evicts it from the cache before
 * disposing the source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenviNor;

internal sealed partial class RasterRunEnumerator<T0> : IEnumerable<BufferSegment3<T0>>, IEnumerator<BufferSegment3<T0>>
{
    private readonly Rectangle area;
    /// <summary>
    /// Source layout; its width is the row stride of every incoming segment's data.
    /// </summary>
    private readonly Rectangle sourceArea;
    private readonly IEnumerator<BufferSegment3<T0>> source;
    private readonly CacheNode cache;
    /// <summary>
    /// Stop point at the area's left edge, one row below its bottom. MoveNext returns false once
    /// position equals it.
    /// </summary>
    private readonly Point end;
    private Point position;
    private BufferSegment3<T0> current;
    private RasterRunCursor cursor;
    private BufferSegment3<T0> segment;
    /// <summary>
    /// Index of the next unread element in the current segment's array; it starts at that segment's
    /// dwlz.
    /// </summary>
    private int sourceOffset;

    public RasterRunEnumerator(Rectangle rectangle1, Rectangle rectangle2, IEnumerator<BufferSegment3<T0>> enumerator, CacheNode cacheNode)
    {
        area = rectangle1;
        sourceArea = rectangle2;
        source = enumerator;
        cache = cacheNode;
        position = area.Location;
        end = new Point(area.Left, area.Bottom);
    }

    object IEnumerator.Current => current;

    public BufferSegment3<T0> Current => current;

    public IEnumerator<BufferSegment3<T0>> GetEnumerator()
    {
        return this;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public bool MoveNext()
    {
        if (position == end)
        {
            return false;
        }

        if (segment == null)
        {
            if (!source.MoveNext())
            {
                return false;
            }

            segment = source.Current;
            sourceOffset = (int)segment.dwlz;
            cursor = CreateCursor();
        }

        while (true)
        {
            // The last argument is what remains of the segment: dwma minus the elements already
            // consumed. For example, dwlz 100, dwma 50 and sourceOffset 130 leave 20.
            position = cursor.CopyRun(position, segment.dwlx, ref sourceOffset, (int)(segment.dwma - (sourceOffset - segment.dwlz)));
            int y = position.Y;
            Rectangle w = cursor.GetBounds();
            // The band is full once the position reaches its bottom row. The loop body returns on
            // its first pass.
            while (y >= w.Bottom)
            {
                current = new BufferSegment3<T0>(cursor.GetBuffer(), cursor.GetBounds());
                w = cursor.GetBounds();
                // A next band is built only while rows remain, and its height is capped by the
                // rows left. For example, 8-row bands with 3 rows left give height 3, and the
                // array is trimmed to 3 times the width.
                if (w.Bottom < end.Y)
                {
                    int height = Math.Min(w.Height, end.Y - w.Bottom);
                    T0[] buffer = cursor.GetBuffer();
                    if (height < w.Height)
                    {
                        Array.Resize(ref buffer, height * w.Width);
                    }

                    cursor = new RasterRunCursor(new Rectangle(w.X, w.Y + w.Height, w.Width, height), sourceArea, buffer);
                }

                return true;
            }

            // If the source runs out mid-band, position is pinned to end so later calls return
            // false at once. The partly filled band is not yielded.
            if (!source.MoveNext())
            {
                position = end;
                return false;
            }

            segment = source.Current;
            sourceOffset = (int)segment.dwlz;
        }
    }

    /// <summary>
    /// Nulling the segment and cursor makes the next MoveNext pull the first segment again and
    /// rebuild the cursor via CreateCursor.
    /// </summary>
    public void Reset()
    {
        position = area.Location;
        current = null;
        segment = null;
        cursor = null;
        sourceOffset = 0;
        source.Reset();
    }

    public void Dispose()
    {
        cache.Evict(this);
        source.Dispose();
    }

    private sealed class RasterRunCursor
    {
        private readonly Rectangle bounds;
        private readonly Rectangle sourceBounds;
        private readonly T0[] buffer;

        public RasterRunCursor(Rectangle rectangle1, Rectangle rectangle2, T0[] array)
        {
            bounds = rectangle1;
            sourceBounds = rectangle2;
            buffer = array;
        }

        public Rectangle GetBounds()
        {
            return bounds;
        }

        public T0[] GetBuffer()
        {
            return buffer;
        }

        /// <summary>
        /// destinationIndex is the count of source elements still available, not a buffer index.
        /// Elements before the band's first row are skipped, and elements past its last cell are
        /// not copied.
        /// </summary>
        public Point CopyRun(Point point, T0[] array, ref int sourceIndex, int destinationIndex)
        {
            Point point2 = Advance(point, destinationIndex);

            int num = bounds.X;
            Rectangle x = bounds;
            Point point3 = new Point(num, Math.Max(point.Y, x.Y));
            // Distance in source elements to the band's first cell. For example, source width 10,
            // band top 4 and point (0,2) skip 20 elements.
            int num2 = GetDistance(point, point3);
            if (num2 > 0)
            {
                sourceIndex += num2;

                destinationIndex -= num2;
                if (destinationIndex <= 0)
                {
                    return point2;
                }

                point = point3;
            }

            int right = bounds.Right;
            x = bounds;
            // Counts elements from point to the end of the band's last row. Zero or less means the
            // band already lies behind the point.
            num2 = GetDistance(point, new Point(right, x.Bottom - 1));
            if (num2 <= 0)
            {
                return point2;
            }

            x = bounds;
            int width = x.Width;
            x = sourceBounds;
            // With equal widths, band rows are contiguous in both arrays, so one copy suffices.
            if (width == x.Width)
            {
                int num3 = Math.Min(destinationIndex, num2);
                Array.Copy(array, sourceIndex, buffer, GetBufferIndex(point), num3);
                sourceIndex += num3;

                return Advance(point, num3);
            }

            int offset = GetBufferIndex(point);
            int sourceWidth = sourceBounds.Width;
            int targetWidth = bounds.Width;
            int copied = 0;
            // Otherwise rows are copied one by one: each step takes up to one band width of
            // elements, then moves the source by its width and the buffer by the band width.
            while (destinationIndex > 0 && num2 > 0)
            {
                Array.Copy(array, sourceIndex, buffer, offset, Math.Min(Math.Min(targetWidth, num2), destinationIndex));
                copied += Math.Min(destinationIndex, sourceWidth);
                sourceIndex += sourceWidth;
                offset += targetWidth;
                destinationIndex -= sourceWidth;
                num2 -= sourceWidth;
            }

            return Advance(point, copied);
        }

        private Point Advance(Point position, int step)
        {
            // Wraps a linear step in source coordinates. For example, source left 0, width 10,
            // point (7,2) and step 5 give (2,3). A column at or past the band's right edge moves
            // to the band's left on the next row.
            int num = (position.X - sourceBounds.Left + step) % sourceBounds.Width;
            int x = sourceBounds.Left + num;
            int y = position.Y + (position.X - sourceBounds.Left + step) / sourceBounds.Width;
            Point result = new Point(x, y);
            if (result.X >= bounds.Right)
            {
                result = new Point(bounds.Left, result.Y + 1);
            }

            return result;
        }

        private int GetBufferIndex(Point point)
        {
            // Row-major offset in the band. With bounds at (0,4) and width 10, point (3,5) maps to
            // 13.
            return (point.Y - bounds.Top) * bounds.Width + point.X - bounds.Left;
        }

        private int GetSourceIndex(Point point)
        {
            return (point.Y - sourceBounds.Top) * sourceBounds.Width + point.X - sourceBounds.Left;
        }

        private int GetDistance(Point left, Point right)
        {
            return GetSourceIndex(right) - GetSourceIndex(left);
        }
    }
}
