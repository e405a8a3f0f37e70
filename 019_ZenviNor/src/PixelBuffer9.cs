using ZenviNor;
using ZenviNor.CadExceptions;
using System;

/// <summary>
/// Collects pixel segments into a single array that covers the buffer bounds. The array is
/// allocated on first use or taken from the caller.
/// </summary>
internal sealed class PixelBuffer9 : IClipper, IRegionFiller
{
    private readonly Rectangle bounds;
    private long[] pixels;

    /// <summary>
    /// A ctor that specifies the max size of the array to allocate.
    /// </summary>
    /// <param name="bounds">The max possible rectangle thst can be specified using this buffer.</param>
    public PixelBuffer9(Rectangle bounds)
    {
        this.bounds = bounds;
    }

    /// <summary>
    /// The bounds of this region.
    /// </summary>
    public Rectangle GetBounds() {
        return bounds;
    }

    public long[] GetPixels() {
        return pixels;
    }

    /// <exception cref="NotSupportedException">Always.</exception>
    public void FillRegion(Rectangle rectangle, int[] data, Point sourcePoint, Point destinationPoint) {
        // This buffer only accepts 64-bit pixel data through ClipSegment.
        throw new NotSupportedException("This operation is not supported by " + GetType().FullName + ResourceStrings2.GetString(-923745235));
    }

    /// <inheritdoc />
    public void ClipSegment(Rectangle rectangle, long[] data, Point sourcePoint, Point destinationPoint) {
        // Optimized: if the whole source array is being applied, just set it as is.
        if (rectangle.Equals(bounds))
        {
            // Keeps the caller's array by reference, so later changes to it show up in this
            // buffer.
            pixels = data;
            return;
        }

        // Narrow the source rectangle down to only the part that we need (Intersect).
        Rectangle intersection = Rectangle.Intersect(bounds, rectangle);
        // A segment wholly outside the bounds is ignored and allocates nothing.
        if (intersection.Width <= 0 || intersection.Height <= 0)
            return;

        if (pixels == null)
        {
            try
            {
                // Widens to long before multiplying so large bounds give an overflow error instead
                // of a wrapped size.
                pixels = new long[(long)bounds.Width * bounds.Height];
            }
            catch (OutOfMemoryException)
            {
                throw new FrameworkException("Cannot allocate sufficient memory for the PSD image rendering. Cannot proceed.");
            }
            catch (OverflowException)
            {
                throw new FrameworkException("Cannot allocate sufficient memory for the PSD image rendering. Cannot proceed.");
            }
        }

        /*
         *  |_DEST________________________________|
         *  |                                     |
         *  |    |___SOURCE__________________|    |
         *  |    |                           |    |
         *  |    |    |_INTERSECTION__|      |    |
         *  |    |    |               |      |    |
         *  |    |    |               |      |    |
         *  |    |    |_______________|      |    |
         *  |    |                           |    |
         *  |    |___________________________|    |
         *  |                                     |
         *  |_____________________________________|
         *  
         */
        

        int sStart = (intersection.Top - rectangle.Top) * rectangle.Width, dStart = (intersection.Top - bounds.Top) * bounds.Width;
        // When source and destination rows have the same width and left edge, the rows are
        // contiguous in both arrays and one copy does the job.
        if (rectangle.Left == bounds.Left && rectangle.Right == bounds.Right)
        {
            //  |_DEST_______________|
            //  |                    |
            //  |    |_SOURCE__|     |
            //  |    |         |     |
            //  |    |_________|     |
            //  |                    |
            //  |____________________|
            //
            // Copy complete rows of the source array.  There are no wasted (unwritten) values in the leftmost or rightmost columns.
            Array.Copy(data, sStart, pixels, dStart, intersection.Width * intersection.Height);
        }
        else
        {
            // Adds the left offset inside each row; the row strides of the two arrays differ, so
            // rows are copied one at a time.
            sStart += intersection.Left - rectangle.Left;
            dStart += intersection.Left - bounds.Left;
            int sRowDelta = rectangle.Width;
            int dRowDelta = bounds.Width;
            for (int row = 0; row < intersection.Height; row++)
            {
                Array.Copy(data, sStart, pixels, dStart, intersection.Width);
                sStart += sRowDelta;
                dStart += dRowDelta;
            }
        }
    }
}
