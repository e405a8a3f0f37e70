using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class ChunkSource2 : IEnumerable<Chunk>, IEnumerable, IDisposable
{
    /// <summary>
    /// Validates the region first, then yields one chunk per row index from GetTop() up to but not
    /// including m(); rows for which d reports no chunk are skipped.
    /// </summary>
    internal IEnumerable<Chunk> EnumerateChunks(BlockRegion region, ConfigBase options)
    {
        this.d(region);
        for (int index = region.GetTop(); index < region.m(); index++)
        {
            Chunk chunk;
            if (this.d(index, region, options, out chunk))
            {
                yield return chunk;
            }
        }
    }
}
