using System.Collections.Generic;

/// <summary>
/// Splits image planes into rows of blocks.
/// </summary>
internal sealed partial class TileGrid
{
    /// <summary>
    /// Loads each row of blocks and returns its luma plane.
    /// </summary>
    /// <returns>The luma plane of each block row.</returns>
    internal IEnumerable<int[,]> EnumerateBlocks()
    {
        // The region spans the full width and BlockCount rows, and it is reused for every step.
        this.region = new BlockRegion(0, 0, this.GetWidth(), this.BlockCount);
        for (int row = 0; row <= this.GetHeight() - this.BlockCount; row += this.BlockCount)
        {
            // Each step loads BlockCount rows from row on and returns the same lumaPlane array, so
            // a caller keeping it sees it overwritten by the next block.
            this.LoadBlock(row);
            yield return this.lumaPlane;
        }
    }
}
