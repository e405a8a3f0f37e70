/*
 * Keeps a pixel buffer covering a fixed rectangle and fills it from region arrays. LoadRegion
 * shifts each incoming rectangle by the offset. A region equal to the bounds is adopted as the
 * buffer itself. Any other overlapping region creates the buffer on first need and copies into it.
 */
using SelneNo;
using System;
using System.Collections;

internal class RectangleBuffer<T> where T : class, IList
{
    private readonly Point offset;
    private Rectangle bounds;
    private T buffer;

    public RectangleBuffer(
        Rectangle rect,
        Point offset = default(Point))
    {
        this.bounds = rect;
        this.offset = offset;
    }

    public Rectangle GetBounds()
    {
        return this.bounds;
    }

    private void SetBounds(Rectangle value)
    {
        this.bounds = value;
    }

    public T GetBuffer()
    {
        return this.buffer;
    }

    private void SetBuffer(T value)
    {
        this.buffer = value;
    }

    protected virtual long GetPixelCount()
    {
        // Widening to long before multiplying avoids int overflow. For example, 50000 by 50000 is
        // 2.5 billion, which is past int.MaxValue.
        return (long)this.bounds.Width * (long)this.bounds.Height;
    }

    protected virtual void LoadRegion(Rectangle rect, Array array, Point origin, Point point)
    {
        rect.X += this.offset.X;
        rect.Y += this.offset.Y;
        var rectangle = Rectangle.Intersect(this.bounds, rect);
        // On a match the caller's array is stored by reference, not copied. If it is not a T, the
        // buffer becomes null.
        if (rect.Equals(this.bounds))
        {
            this.SetBuffer(array as T);
            return;
        }

        if (rectangle.Width > 0 && rectangle.Height > 0)
        {
            T target = this.GetBuffer() ?? this.CreateBuffer() as T;
            this.SetBuffer(target);
            this.CopyPixels(array, rect);
        }
    }

    protected virtual void CopyPixels(Array src, Rectangle srcRect)
    {
        ArrayUtils2.CopyRectangle(src, srcRect, this.GetBuffer() as Array, this.GetBounds());
    }

    protected Array CreateBuffer()
    {
        try
        {
            Type type = typeof(T);
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), new long[] { this.GetPixelCount() });
                return array;
            }

            throw new InvalidCastException(StringDecoder.DecodeString(312821385) + type);
        }
        catch (Exception ex)
        {
            // Failed or oversized allocations become FrameworkException. Other exceptions
            // propagate unchanged, including the InvalidCastException thrown for a non-array T.
            if (ex is OutOfMemoryException ||
                ex is OverflowException)
            {
                throw new SelneNo.CoreExceptions.FrameworkException(StringDecoder.DecodeString(312821412));
            }

            throw;
        }
    }
}
