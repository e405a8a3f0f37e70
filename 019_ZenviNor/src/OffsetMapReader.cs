/*
 * Builds a map from 16-bit values read at a table offset. The constructor captures the stream
 * position, and ReadTable seeks to the table, fills the map and then restores that captured
 * position, not the one current at the call.
 */
using System.Collections.Generic;

internal sealed class OffsetMapReader
{
    // Methods
    public Dictionary<uint, uint> GetOffsetMap()
    {
        return this.offsetMap;
    }

    // Instance constructors
    public OffsetMapReader(EndianBinaryReader reader, long tableOffset)
    {
        this.reader = reader;
        savedPosition = this.reader.GetBaseStream().Position;
        this.tableOffset = tableOffset;
        offsetMap = new Dictionary<uint, uint>();
    }


    public void ReadTable()
    {
        // Seek start of the table
        this.reader.GetBaseStream().Position = this.tableOffset;

        ushort format = this.reader.ReadUInt16();
        ushort count = this.reader.ReadUInt16();

        if (format == 1)
        {
            // Format 1 maps each index from 0 to count-1 to the value read for it.
            for (uint num = 0u; (ulong)num < (ulong)((long)count); num += 1u)
                offsetMap.Add(num, (uint)this.reader.ReadUInt16());
        }
        else
        {
            for (int index = 0; index < count; ++index)
            {
                // Read inclusive bounds
                uint low = this.reader.ReadUInt16();
                uint high = this.reader.ReadUInt16();
                uint position = this.reader.ReadUInt16();
                for (uint offset = 0u; offset < high - low + 1u; ++offset)
                {
                    // A range with low 5, high 7 and position 100 adds 100→5, 101→6 and 102→7.
                    // Dictionary.Add throws on a key that is already present, and that includes a
                    // second ReadTable call.
                    offsetMap.Add(position + offset, low + offset);
                }
            }
        }

        // Seek position back
        reader.GetBaseStream().Position = savedPosition;
    }

    private EndianBinaryReader reader;
    private long savedPosition;
    private long tableOffset;
    private Dictionary<uint, uint> offsetMap;
}
