/*
 * Appends the TIFF directory entries read at an offset to the caller's list, and reports any
 * exception as false instead of throwing.
 */
using System;
using System.Collections.Generic;

internal sealed class SafeRangeLoader : PrefixMatcherBase
{
    public SafeRangeLoader()
    {
    }

    public bool TryAddRange(ByteSource2 source, long offset, List<Chunk> chunks)
    {
        try
        {
            chunks.AddRange((IEnumerable<Chunk>)TiffReader.ReadEntries(source, offset));
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
