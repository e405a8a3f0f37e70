/*
 * Crops or pads a source image to a target size by placing a target window at a chosen corner or
 * the centre of the source, then hands that window to an inner loader tile by tile. Pixel chunks
 * arrive through Process as rectangles of the source with row-major ARGB data, and each chunk is
 * copied into the current tile's buffer where the two overlap. A tile is forwarded once the
 * received data covers its in-source part; then a cursor advances through the window and a new
 * buffer is made for the next tile. The first tile is the whole window, and later ones are either
 * runs within one row or bands of whole rows.
 */
using System;

internal sealed class ResizeProcessor : ResizeLoader
{
    /// <summary>
    /// The window in source coordinates, whose origin goes negative when the target is larger than
    /// the source; CenterToCenter with source 100x80 and target 60x40 gives (20, 20, 60, 40).
    /// </summary>
    private readonly ZenviNor.Rectangle targetArea;
    private ClipRegion5 buffer;
    private ZenviNor.Rectangle currentTile;
    /// <summary>
    /// The current tile shifted so the window's top-left is (0, 0); it is the rectangle passed to
    /// the inner loader, and its width is the row stride of the buffer.
    /// </summary>
    private ZenviNor.Rectangle tileInBuffer;
    /// <summary>
    /// Top-left of the next tile to build, in source coordinates; it starts at the window origin,
    /// moves right, and wraps to the window's left edge for the next band of rows.
    /// </summary>
    private int currentX;
    private int currentY;

    public ResizeProcessor(ZenviNor.ResizeType resizeType, int newWidth, int newHeight, int oldWidth, int oldHeight, ZenviNor.IPartialArgb32PixelLoader dataLoader) : base(newWidth, newHeight, oldWidth, oldHeight, dataLoader)
    {
        buffer = PixelBufferFactory.CreateBuffer(new ZenviNor.Rectangle(0, 0, GetTargetWidth(), GetTargetHeight()));
        switch (resizeType)
        {
            case ZenviNor.ResizeType.LeftTopToLeftTop:
                targetArea = new ZenviNor.Rectangle(0, 0, GetTargetWidth(), GetTargetHeight());
                break;
            case ZenviNor.ResizeType.RightTopToRightTop:
                targetArea = new ZenviNor.Rectangle(GetSourceWidth() - GetTargetWidth(), 0, GetTargetWidth(), GetTargetHeight());
                break;
            case ZenviNor.ResizeType.RightBottomToRightBottom:
                targetArea = new ZenviNor.Rectangle(GetSourceWidth() - GetTargetWidth(), GetSourceHeight() - GetTargetHeight(), GetTargetWidth(), GetTargetHeight());
                break;
            case ZenviNor.ResizeType.LeftBottomToLeftBottom:
                targetArea = new ZenviNor.Rectangle(0, GetSourceHeight() - GetTargetHeight(), GetTargetWidth(), GetTargetHeight());
                break;
            case ZenviNor.ResizeType.CenterToCenter:
                targetArea = new ZenviNor.Rectangle((GetSourceWidth() - GetTargetWidth()) / 2, (GetSourceHeight() - GetTargetHeight()) / 2, GetTargetWidth(), GetTargetHeight());
                break;
            default:
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923411054), ResourceStrings2.GetString(-923411391));
        }
        currentX = targetArea.Left;
        currentY = targetArea.Top;
    }

    public override void Process(ZenviNor.Rectangle newRect, int[] newArgb, ZenviNor.Point lockBitsStartXY, ZenviNor.Point lockBitsEndXY)
    {
        if (buffer != null)
        {
            bool continueProcessing;
            do
            {
                continueProcessing = false;
                if (currentTile.IsEmpty)
                {
                    int num = currentX + buffer.GetBounds().Width;
                    // A tile spanning the full window width can cover several rows, up to the
                    // buffer height and clipped at the window bottom; otherwise the tile is a
                    // single-row run clipped at the window's right edge.
                    if (currentX == targetArea.Left && num == targetArea.Right)
                    {
                        int num2 = currentY + buffer.GetBounds().Height;
                        if (num2 > targetArea.Bottom)
                        {
                            num2 = targetArea.Bottom;
                        }
                        currentTile = new ZenviNor.Rectangle(currentX, currentY, buffer.GetBounds().Width, num2 - currentY);
                    }
                    else
                    {
                        if (num > targetArea.Right)
                        {
                            num = targetArea.Right;
                        }
                        currentTile = new ZenviNor.Rectangle(currentX, currentY, num - currentX, 1);
                    }
                    tileInBuffer = new ZenviNor.Rectangle(currentTile.Left - targetArea.Left, currentTile.Top - targetArea.Top, currentTile.Width, currentTile.Height);
                }
                // Copies the overlap of chunk and tile: num3 and num4 locate the overlap inside
                // the chunk, and after Offset the loop bounds are relative to the tile.
                ZenviNor.Rectangle val2 = ZenviNor.Rectangle.Intersect(newRect, currentTile);
                if (val2.Width > 0 && val2.Height > 0)
                {
                    ZenviNor.Point location = val2.Location;
                    int num3 = location.X - newRect.Left;
                    int num4 = location.Y - newRect.Top;
                    val2.Offset(-currentTile.Left, -currentTile.Top);
                    int[] array = buffer.GetIndices();
                    for (int j = val2.Top; j < val2.Bottom; j++)
                    {
                        // Index in newArgb of this row's first overlapping pixel, with rows
                        // newRect.Width long; for newRect at (0, 10) with width 100 and an overlap
                        // starting at (20, 12), num3 is 20 and num4 is 2, so the first row starts
                        // at 220.
                        int num5 = num3 + (num4 + j - val2.Top) * newRect.Width;
                        for (int k = val2.Left; k < val2.Right; k++)
                        {
                            array[k + j * tileInBuffer.Width] = newArgb[num5++];
                        }
                    }
                }
                val2 = ZenviNor.Rectangle.Intersect(new ZenviNor.Rectangle(0, 0, GetSourceWidth(), GetSourceHeight()), currentTile);
                // Forwards the tile when none of it lies inside the source, since no chunk can
                // fill that part, or when its in-source part ends at or before the chunk's right
                // and bottom edges.
                if (val2.Width == 0 || val2.Height == 0 || (val2.Right <= newRect.Right && val2.Bottom <= newRect.Bottom))
                {
                    GetInnerLoader().Process(tileInBuffer, buffer.GetIndices(), tileInBuffer.Location, new ZenviNor.Point(tileInBuffer.Right, tileInBuffer.Bottom));
                    currentX += currentTile.Width;
                    // Reaching the window's right edge starts the next band of rows at the left
                    // edge.
                    if (currentX == targetArea.Right)
                    {
                        currentY += currentTile.Height;
                        currentX = targetArea.Left;
                    }
                    currentTile = ZenviNor.Rectangle.Empty;
                    // The next buffer spans the full width and all remaining rows when the cursor
                    // is at the left edge, and only the rest of the current row when it is
                    // mid-row.
                    ZenviNor.Rectangle val3 = ((currentX != targetArea.Left) ? new ZenviNor.Rectangle(0, 0, targetArea.Right - currentX, 1) : new ZenviNor.Rectangle(0, 0, targetArea.Width, targetArea.Bottom - currentY));
                    if (val3.Width > 0 && val3.Height > 0)
                    {
                        buffer = PixelBufferFactory.CreateBuffer(val3);
                        // Builds another tile from the same chunk while the cursor is still inside
                        // the chunk's reach, or when the chunk reaches the source's bottom-right
                        // corner, so remaining tiles, including ones outside the source, are
                        // flushed in this call.
                        if ((currentY < newRect.Bottom && currentX < newRect.Right) || (newRect.Bottom == GetSourceHeight() && newRect.Right == GetSourceWidth()))
                        {
                            continueProcessing = true;
                        }
                    }
                    else
                    {
                        // An empty remainder means the whole window has been forwarded, and the
                        // null buffer makes later calls do nothing.
                        buffer = null;
                    }
                }
            }
            while (continueProcessing);
        }
    }
}
