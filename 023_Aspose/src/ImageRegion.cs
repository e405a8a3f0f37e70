/*
 * Cuts a region into tiles row by row, left to right, with the tile size capped at the region's
 * own width and height.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
internal partial struct ImageRegion
{
    public IEnumerable<ImageRegion> SplitIntoTiles(int tileWidth, int tileHeight)
    {
        var width = Math.Min(this.Width(), tileWidth);
        var height = Math.Min(this.Height(), tileHeight);
        var top = this.Top();
        while (top < this.Bottom())
        {
            var left = this.Left();
            while (left < this.Right())
            {
                // Edge tiles are trimmed: a width of 10 with tileWidth 4 gives widths 4, 4 and 2
                // at offsets 0, 4 and 8 from Left.
                yield return new ImageRegion(left, top, Math.Min(width, this.Right() - left), Math.Min(height, this.Bottom() - top));
                left += width;
            }

            top += height;
        }
    }
}
