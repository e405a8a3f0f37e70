/*
 * Assembles pixels for a fixed boundary rectangle from chunks passed to Process. Each chunk's
 * rectangle is shifted by offset, and the part that overlaps the boundaries is copied into a
 * lazily allocated result array whose rows are boundaries.Width pixels wide. A chunk that exactly
 * matches the boundaries is kept by reference instead of being copied.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;

internal sealed class PartialArgb32Loader : IPartialArgb32PixelLoader
{
    /// <summary>
    /// The one-argument constructor never sets this field, so it keeps its default value there.
    /// </summary>
    private readonly Point offset;

    private int[] resultData;
    private Rectangle boundaries;

    public PartialArgb32Loader(Rectangle boundaries)
    {
        this.SetBounds(boundaries);
    }

    public PartialArgb32Loader(Rectangle boundaries, Point offset)
    {
        this.SetBounds(boundaries);
        this.offset = offset;
    }

    public int[] GetPixels()
    {
        return this.resultData;
    }

    internal Rectangle GetBounds()
    {
        return this.boundaries;
    }

    internal void SetBounds(Rectangle value)
    {
        this.boundaries = value;
    }

    public void Process(Rectangle rectangle, int[] buffer, Point intervalStart, Point intervalEnd)
    {
        // Applying offset first puts the chunk in the same coordinates as the boundaries for every
        // comparison below.
        rectangle.X += this.offset.X;
        rectangle.Y += this.offset.Y;
        // shortcut for partial colors channel
        if (rectangle.Equals(this.GetBounds()))
        {
            // The incoming buffer itself becomes the result. Any later overlapping chunk is then
            // copied into that same array.
            this.resultData = buffer;
            return;
        }

        Rectangle intersectRectangle = Rectangle.Intersect(this.GetBounds(), rectangle);
        if (intersectRectangle.Width > 0 && intersectRectangle.Height > 0)
        {
            if (this.resultData == null)
            {
                try
                {
                    // The size is multiplied in long. Either allocation failure is reported as a
                    // FrameworkException.
                    this.resultData = new int[(long)this.GetBounds().Width * this.GetBounds().Height];
                }
                catch (OutOfMemoryException)
                {
                    throw new FrameworkException("There is not enough space for such layer size");
                }
                catch (OverflowException)
                {
                    throw new FrameworkException("There is not enough space for such layer size");
                }
            }

            // thisIndex is a position in the incoming buffer and bufferIndex a position in
            // resultData. For example, with boundaries at top 0 and width 100 and a chunk covering
            // rows 10–19 at width 100, the intersection starts at row 10, so thisIndex is 0 and
            // bufferIndex is 1000.
            int thisIndex = (intersectRectangle.Top - rectangle.Top) * rectangle.Width;
            int bufferIndex = (intersectRectangle.Top - this.GetBounds().Top) * this.GetBounds().Width;

            // When the chunk spans exactly the boundary columns, rows in both arrays are
            // contiguous and equally wide, so one copy covers every row. The factor of 4 converts
            // ints to bytes.
            if (rectangle.Left == this.GetBounds().Left && rectangle.Right == this.GetBounds().Right)
            {
                Buffer.BlockCopy(buffer, thisIndex * 4, this.resultData, bufferIndex * 4, intersectRectangle.Width * intersectRectangle.Height * 4);
            }
            else
            {
                // Otherwise column offsets are added and each row is copied separately, stepping
                // by each array's own width. For example, a chunk at left 50 with width 100
                // against boundaries at left 0 with width 120 copies 70 pixels per row into
                // resultData starting at column 50.
                thisIndex += intersectRectangle.Left - rectangle.Left;
                bufferIndex += intersectRectangle.Left - this.GetBounds().Left;

                int thisStride = rectangle.Width;
                int bufferStride = this.GetBounds().Width;

                for (int y = 0; y < intersectRectangle.Height; y++)
                {
                    Buffer.BlockCopy(buffer, thisIndex * 4, this.resultData, bufferIndex * 4, intersectRectangle.Width * 4);

                    thisIndex += thisStride;
                    bufferIndex += bufferStride;
                }
            }
        }
    }
}
