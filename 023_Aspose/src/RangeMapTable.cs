/*
 * Reads a list of code ranges, each with a start code, end code and start value. It maps a code to
 * the start value plus the code's distance from the start of the first range that holds it.
 * ReadEntries must run before MapValue, since ranges is only set there.
 */
using System.Collections.Generic;

/// <summary>
///     Represents a mapping table that translates values through sequential ranges.
/// </summary>
internal sealed class RangeMapTable : CmapSubtable
{
    private RangeEntry[] ranges;

    internal RangeMapTable(ushort platformId, ushort encodingId, CmapHeader2 header) : base(platformId, encodingId, header)
    {
    }

    internal override void ReadEntries(DataReader reader)
    {
        // The two values read before the count are not stored.
        reader.ihg();
        reader.ihg();

        var count = (uint)reader.ihg();

        var entries = new List<RangeEntry>();

        for (long i = 0; i < count; i++)
        {
            var entry = new RangeEntry();
            entry.StartCode = reader.ihg();
            entry.EndCode = reader.ihg();
            entry.StartValue = reader.ihg();
            entries.Add(entry);
        }

        this.ranges = entries.ToArray();

        base.ReadEntries(reader);
    }

    public override int MapValue(int code)
    {
        for (var i = 0; i < this.ranges.Length; i++)
        {
            if (code >= this.ranges[i].StartCode &&
                code <= this.ranges[i].EndCode)
            {
                // For a range of 65 to 90 with start value 10, code 67 maps to 12.
                return (int)(this.ranges[i].StartValue + (code - this.ranges[i].StartCode));
            }

            // The scan stops once a range lies wholly above the code, which relies on ascending
            // ranges; a code with no match returns 0.
            if (code < this.ranges[i].EndCode && code < this.ranges[i].StartCode)
            {
                break;
            }
        }

        return 0;
    }

    private sealed class RangeEntry
    {
        public uint StartCode;
        public uint EndCode;
        public uint StartValue;

        public RangeEntry()
        {
        }
    }
}
