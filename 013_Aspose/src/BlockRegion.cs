using System;
using System.Collections.Generic;

/// <summary>A struct providing bounded rectangle structure.</summary>
[Serializable]
internal partial struct BlockRegion
{
    /// <summary>Splits the region into tiles of at most the given size.</summary>
    public IEnumerable<BlockRegion> GetTiles(int maxWidth, int maxHeight)
    {
        // The tile step is clamped to the region, so a region smaller than the limits yields one
        // tile.
        var width = Math.Min(this.c(), maxWidth);
        var height = Math.Min(this.t(), maxHeight);

        for (var y = this.GetTop(); y < this.m(); y += height)
        {
            for (var x = this.GetLeft(); x < this.b(); x += width)
            {
                // Edge tiles are trimmed: a width of 10 with a maximum of 4 gives tile widths 4, 4
                // and 2.
                yield return new BlockRegion(x, y,
                    Math.Min(width, this.b() - x),
                    Math.Min(height, this.m() - y));
            }
        }
    }
}
