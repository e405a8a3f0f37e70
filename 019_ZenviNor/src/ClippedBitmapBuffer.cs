/*
 * Gathers pixel rectangles into one int buffer covering a fixed clip rectangle, shifting each
 * incoming rectangle by an offset and copying only the part that overlaps the clip. FillRegion may
 * be called many times, and GetBuffer returns the assembled pixels, or null until some call has
 * overlapped.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class ClippedBitmapBuffer : IRegionFiller
{
    private Rectangle _rectangle;
    private readonly Point _offset;
    private int[] _indexes;

    public ClippedBitmapBuffer(Rectangle rectangle)
    {
        _rectangle = rectangle;
        // Without an explicit offset, incoming rectangles are used unshifted.
        _offset = default(Point);
    }

    public ClippedBitmapBuffer(Rectangle rectangle, Point offset)
    {
        _rectangle = rectangle;
        _offset = offset;
    }

    public Rectangle GetClipBounds()
    {
        return _rectangle;
    }

    internal void SetClipBounds(Rectangle value)
    {
        _rectangle = value;
    }

    public int[] GetBuffer()
    {
        return _indexes;
    }

    public void FillRegion(Rectangle rectangle, int[] pixels, Point point, Point baseRectangleLocation)
    {
        rectangle.X = rectangle.X + _offset.X;
        rectangle.Y = rectangle.Y + _offset.Y;

        // An exact match adopts the caller's array as the buffer without copying and replaces any
        // earlier contents.
        if (rectangle.Equals(_rectangle))
        {
            _indexes = pixels;
            return;
        }

        Rectangle targetRect = Rectangle.Intersect(_rectangle, rectangle);

        // Non-overlapping rectangles give an empty intersection and are ignored.
        if (targetRect.Width > 0 && targetRect.Height > 0)
        {
            if (_indexes == null)
            {
                try
                {
                    // Allocated once, at clip width times height, multiplied as long; a failed
                    // allocation is reported as FrameworkException.
                    _indexes = new int[(long)_rectangle.Width * (long)_rectangle.Height];
                }
                catch (OutOfMemoryException)
                {
                    throw new FrameworkException(ResourceStrings2.GetString(-923412469));
                }
                catch (OverflowException)
                {
                    throw new FrameworkException(ResourceStrings2.GetString(-923412469));
                }
            }

            // Both indexes start at the first overlapping row; e.g. clip (0,0,10,10) and incoming
            // (0,4,10,3) give source 0, target 40, and 30 values copied in one call.
            int sourceIndex = (targetRect.Top - rectangle.Top) * rectangle.Width;
            int targetIndex = (targetRect.Top - _rectangle.Top) * _rectangle.Width;

            // copy row by row from source to target
            if (rectangle.Left == _rectangle.Left && rectangle.Right == _rectangle.Right)
            {
                // just copy all rows from source to target if result rectangle coincides with rectangles' sides
                Array.Copy(pixels, sourceIndex, _indexes, targetIndex, targetRect.Width * targetRect.Height);
            }
            else
            {
                // copy only the required portion from source to target if result rectangle doesn't coincide
                // with rectangles' sides
                sourceIndex += (targetRect.Left - rectangle.Left);
                // E.g. clip (0,0,10,10) and incoming (5,2,8,4) overlap at (5,2,5,4): source starts
                // at 0, target at 25, then 5 values per row for 4 rows, stepping 8 and 10.
                targetIndex += (targetRect.Left - _rectangle.Left);

                int sourceNextRow = rectangle.Width;
                int targetNextRow = _rectangle.Width;

                for (int ctr = 0; ctr < targetRect.Height; ctr++)
                {
                    Array.Copy(pixels, sourceIndex, _indexes, targetIndex, targetRect.Width);

                    sourceIndex += sourceNextRow;
                    targetIndex += targetNextRow;
                }
            }
        }
    }
}
