using System.Collections.Generic;

/// <summary>
/// Packs the blocks of a tile grid.
/// </summary>
internal sealed partial class BlockPacker
{
    /// <summary>
    /// Packs each block of the grid and returns the packed bytes.
    /// </summary>
    /// <returns>The packed bytes of each block.</returns>
    internal IEnumerable<byte[]> PackBlocks()
    {
        // The buffer is reset on every enumeration, sized by HashUtil.DigestBits.
        this.n = new int[HashUtil.DigestBits];
        // Block indices start at 1 and rise by one for each block returned.
        int index = 1;
        // This runs lazily: blocks are read and packed only as the caller iterates.
        foreach (int[,] block in this.t.EnumerateBlocks())
        {
            CoefficientPair pair = new CoefficientPair(block, c, string.Empty);
            yield return this.d(pair.d(), pair.v(), index++);
        }
    }
}
