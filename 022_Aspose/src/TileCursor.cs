/*
 * Cursor state for stepping over an area in tiles of tileWidth by tileHeight. The current X and Y
 * start at the area's top-left corner, next to a current tile rectangle.
 */
using Aspose.PSD;

#pragma warning disable 108

internal sealed class TileCursor
{
    readonly Rectangle bounds;

    readonly int stepX;

    readonly int stepY;

    int currentX;

    int currentY;

    Rectangle currentTile;

    public TileCursor(Rectangle area, int tileWidth, int tileHeight)
    {
        bounds = area;
        stepX = tileWidth;
        stepY = tileHeight;
        currentX = area.X;
        currentY = area.Y;
    }
}

#pragma warning restore 108
