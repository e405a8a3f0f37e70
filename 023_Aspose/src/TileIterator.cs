using System;

/// <summary>
/// Iterator that iterates over an image by tiles of defined width and height.
/// </summary>
internal sealed class TileIterator
{
    private readonly IntRect bounds;
    private readonly int tileWidth;
    private readonly int tileHeight;
    private int currentX;
    private int currentY;
    private IntRect currentTile;

    /// <summary>
    /// Creates image tile iterator.
    /// </summary>
    /// <param name="rectangle">
    /// Image rectangle for which iterator is created.
    /// </param>
    /// <param name="width">
    /// Tile width.
    /// </param>
    /// <param name="height">
    /// Tile height.
    /// </param>
    public TileIterator(IntRect rectangle, int width, int height)
    {
        bounds = rectangle;
        tileWidth = width;
        tileHeight = height;

        // Iteration starts at the top-left corner, and no tile is current until the first Advance
        // call.
        currentX = rectangle.GetLeft();
        currentY = rectangle.GetTop();
    }

    /// <summary>
    /// Gets current image tile.
    /// </summary>
    public IntRect Current()
    {
        return currentTile;
    }

    /// <summary>
    /// Gets next image tile if is possible.
    /// </summary>
    /// <returns>True if next tile exists and false otherwise.</returns>
    public bool Advance()
    {
        // At the end of a row, go back to the left edge and move down by that row's height,
        // clipped at the bottom edge.
        if (currentX >= bounds.Right())
        {
            currentX = bounds.GetLeft();
            int nHeight = Math.Min(bounds.Bottom() - currentY, tileHeight);
            currentY += nHeight;
        }

        if (currentY < bounds.Bottom())
        {
            // Edge tiles are clipped to the bounds. A width of 10 with tiles 4 wide gives tiles 4,
            // 4 and 2 wide.
            int nWidth = Math.Min(bounds.Right() - currentX, tileWidth);
            int nHeight = Math.Min(bounds.Bottom() - currentY, tileHeight);
            currentTile = new IntRect(currentX, currentY, nWidth, nHeight);
            currentX += nWidth;
            return true;
        }

        return false;
    }
}
