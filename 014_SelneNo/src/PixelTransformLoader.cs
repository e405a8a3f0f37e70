/*
 * Places pixels read from a sub-rectangle of an image into full-width rows of the whole image and
 * passes them to another loader, with zeros outside the sub-rectangle. Process handles a block the
 * size of the sub-rectangle in one call; anything else goes to ProcessRows, which places strips
 * using rowsRead.
 */
using System;
using SelneNo;

internal sealed class PixelTransformLoader : IPartialArgb32PixelLoader
{
    private readonly Rectangle bounds;

    private readonly Rectangle readBounds;

    private readonly IPartialArgb32PixelLoader loader;

    private int[] pixelsBuffer;

    private int rowsRead;

    private bool isComplete;

    public PixelTransformLoader(Size readSize, Size imageSize, Point readStart, IPartialArgb32PixelLoader pixelLoader)
    {
        bounds = new Rectangle(readStart, readSize);
        readBounds = new Rectangle(Point.Empty, imageSize);
        loader = pixelLoader;
    }

    public bool GetIsComplete()
    {
        return isComplete;
    }

    public void SetIsComplete(bool value)
    {
        isComplete = value;
    }

    public void Process(Rectangle sourceBounds, int[] pixels, Point destination, Point start)
    {
        Rectangle residue = bounds;
        // A block of another size, or a set completion flag, means strip-by-strip delivery.
        if (GetIsComplete() || sourceBounds.Size != residue.Size)
        {
            ProcessRows(sourceBounds, pixels, destination, start);
            return;
        }

        Point startValue = residue.Location;
        Rectangle cacheCollapseExpr = readBounds;
        // One array for the whole image: the sub-rectangle's rows are copied into place and every
        // other pixel stays zero.
        int[] buffer = new int[cacheCollapseExpr.Width * cacheCollapseExpr.Height];
        for (int row = 0; row < sourceBounds.Height; row++)
        {
            int dataIndex = ((startValue.Y + row) * cacheCollapseExpr.Width) + startValue.X;
            Array.Copy(pixels, row * residue.Width, buffer, dataIndex, residue.Width);
        }

        rowsRead += residue.Height;
        loader.Process(cacheCollapseExpr, buffer, cacheCollapseExpr.Location, cacheCollapseExpr.GetEndPoint());
    }

    public void ProcessRows(Rectangle sourceBounds, int[] pixels, Point destination, Point start)
    {
        Rectangle residue = bounds;
        Rectangle checks = readBounds;
        int width = checks.Width;

        // Before the first strip, the rows above the sub-rectangle are sent once as zeros, e.g. a
        // top of 10 gives a blank 10-row strip of full image width.
        if (rowsRead == 0)
        {
            int topCoord = residue.Y;
            if (topCoord > 0)
            {
                int[] bytes = new int[topCoord * width];
                Rectangle num8 = new Rectangle(0, 0, width, topCoord);
                loader.Process(num8, bytes, num8.Location, num8.GetEndPoint());
            }
        }

        Point checked2 = residue.Location;
        int sourceWidth = sourceBounds.Width;
        int checked3 = sourceBounds.Height;
        int[] num4 = GetBuffer(width, checked3);
        for (int i = 0; i < checked3; i++)
        {
            int index = (i * width) + checked2.X;
            Array.Copy(pixels, i * sourceWidth, num4, index, sourceWidth);
        }

        rowsRead += checked3;
        // With a top of 10, strips of 4 rows land at y = 10, then 14, because rowsRead already
        // counts the current strip.
        Rectangle num2 = new Rectangle(0, checked2.Y + rowsRead - checked3, width, checked3);
        loader.Process(num2, num4, num2.Location, num2.GetEndPoint());
        // The rows below the sub-rectangle are sent only when rowsRead equals its height exactly.
        if (rowsRead != residue.Height)
        {
            return;
        }

        int num3 = checks.Bottom - residue.Bottom;
        if (num3 > 0)
        {
            int[] nums = new int[num3 * width];
            Rectangle num9 = new Rectangle(0, residue.Bottom, width, num3);
            loader.Process(num9, nums, num9.Location, num9.GetEndPoint());
        }
    }

    private int[] GetBuffer(int width, int height)
    {
        // The buffer is reused while the size stays the same, so the downstream loader may get the
        // same array again and must not keep it.
        if (pixelsBuffer == null || pixelsBuffer.Length != (width * height))
        {
            pixelsBuffer = new int[width * height];
        }

        return pixelsBuffer;
    }
}
