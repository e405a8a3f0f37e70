/*
 * Compares up to 12 bytes at a position with a cached value and, on a match, appends the entries
 * read just past those 12 bytes to the caller's list. A mismatch or any exception gives false.
 */
using System;
using System.Collections.Generic;

sealed class ChildBoxReader : PrefixMatcherBase
{
    public ChildBoxReader ()
    {
    }

    public bool TryReadChildren (ByteSource2 source, long position, List<Chunk> fragments)
    {
        try {
            // Math.Min keeps the requested length within what remains of the source after
            // position.
            if (!source.mqn (position, Math.Min (12L, source.d () - position)).Equals (ResourceCache.Lookup (596825013))) {
                return false;
            }

            fragments.AddRange (TiffReader.ReadEntries (source, position + 12));
            return true;
        } catch (Exception) {
            return false;
        }
    }
}
