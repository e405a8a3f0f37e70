/*
 * Walks a rectangle in row-major tiles, clipping the last column and row to the bounds. Advance
 * computes the next tile and CurrentTile returns it. Tile sizes must be positive for Advance to
 * make progress.
 */
using Aspose.PSD;

internal sealed class TileIterator
{
    private readonly Rectangle bounds;
    private readonly int tileWidth;
    private readonly int tileHeight;
    private int currentX;
    private int currentY;
    private Rectangle currentTile;

    public TileIterator(Rectangle bounds, int tileWidth, int tileHeight)
    {
        this.bounds = bounds;
        this.tileWidth = tileWidth;
        this.tileHeight = tileHeight;
        currentX = bounds.X;
        currentY = bounds.Y;
    }

    /// <summary>
    /// For 10 by 5 bounds and 4 by 3 tiles, the widths run 4, 4, 2 on a row of height 3 and again
    /// on a row of height 2. The seventh call returns false.
    /// </summary>
    public bool Advance()
    {
        int width, rowStep, height;
        if (currentX >= bounds.Right)
        {
            currentX = bounds.X;
            Rectangle rowBounds = bounds;
            rowStep = System.Math.Min(rowBounds.Bottom - currentY, tileHeight);
            currentY += rowStep;
        }
        if (currentY < bounds.Bottom)
        {
            Rectangle tileBounds = bounds;
            width = System.Math.Min(tileBounds.Right - currentX, tileWidth);
            height = System.Math.Min(bounds.Bottom - currentY, tileHeight);
            currentTile = new Rectangle(currentX, currentY, width, height);
            currentX += width;
            return true;
        }
        return false;
    }

    public Rectangle CurrentTile()
    {
        return currentTile;
    }
}
