/*
 * Reads a character map made of two 32-bit header values, an 8192-byte flag array and a counted
 * list of (start, end, target) groups. It then maps a code by finding the group that contains it.
 */
using System.Collections.Generic;

/// <summary>
/// Represents a cmap subtable that maps character codes through sequential ranges.
/// </summary>
internal sealed class RangeMappingTable : CharacterMap
{
    private byte[] lengthFlags;
    private RangeEntry[] ranges;

    internal RangeMappingTable(ResourceBlockStore store) : base((ushort)3, (ushort)1, store)
    {
    }

    internal RangeMappingTable(ushort platformId, ushort encodingId, ResourceBlockStore store) : base(platformId, encodingId, store)
    {
    }

    internal override void ReadData(BigEndianReader2 reader)
    {
        reader.ReadUInt32();
        reader.ReadUInt32();
        lengthFlags = new byte[8192];
        for (int i = 0; i < lengthFlags.Length; i++)
        {
            lengthFlags[i] = reader.ReadUInt8();
        }

        uint count = reader.ReadUInt32();
        List<RangeEntry> entries = new List<RangeEntry>();
        for (uint i = 0; i < count; i++)
        {
            RangeEntry entry = new RangeEntry();
            entry.start = reader.ReadUInt32();
            entry.end = reader.ReadUInt32();
            entry.target = reader.ReadUInt32();
            entries.Add(entry);
        }

        ranges = entries.ToArray();

        // Runs after the groups are read, so the base reader continues from the position after
        // them.
        base.ReadData(reader);
    }

    public override uint MapCode(uint code)
    {
        for (int i = 0; i < ranges.Length; i++)
        {
            if (code >= ranges[i].start && code <= ranges[i].end)
            {
                // Offsets into the group's target: for group 100..110 with target 500, code 103
                // maps to 503.
                return ranges[i].target + code - ranges[i].start;
            }

            // Stops at the first group that starts above the code, which assumes the groups are in
            // ascending order; unmapped codes return 0.
            if (code < ranges[i].end && code < ranges[i].start)
            {
                break;
            }
        }

        return 0u;
    }

    /// <summary>
    /// Describes one range of character codes.
    /// </summary>
    private sealed class RangeEntry
    {
        public uint start;
        public uint end;
        public uint target;
    }
}
