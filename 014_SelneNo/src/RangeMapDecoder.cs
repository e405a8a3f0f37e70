/*
 * Reads a big-endian record made of a byte table and a list of code ranges, then maps a code to an
 * index by finding the range that contains it.
 */
using System;
using System.Collections.Generic;

internal sealed class RangeMapDecoder : PlatformEncodingRecord {
    private byte[] table;
    private RangeEntry[] ranges;
    internal RangeMapDecoder(BlockDirectory typeInfo)
        : base((ushort) 3, (ushort) 1, typeInfo)
              {
              }
    internal RangeMapDecoder(ushort id, ushort type, BlockDirectory typeInfo)
        : base(id, type, typeInfo)
              {
              }
    /// <summary>
    /// Skips two 32-bit values, reads a fixed 8192-byte table, then a count followed by that many
    /// (start, end, mapped start) triples, and only then lets the base class read the rest, so this
    /// order must match the stream.
    /// </summary>
    internal override void Visit(BigEndianReader5 reader)
              {
                  reader.ReadUInt32();
                  reader.ReadUInt32();
                  this.table = new Byte[8192];
                  for (Int32 index = 0; index < this.table.Length; ++index)
                      this.table[index] = reader.ReadByteChecked();
                  UInt32 num = reader.ReadUInt32();
                  List<RangeEntry> entries = new List<RangeEntry>();
                  for (UInt32 index = 0; index < num; ++index)
                  {
                      RangeEntry entry = new RangeEntry();
                      entry.RangeStart = reader.ReadUInt32();
                      entry.RangeEnd = reader.ReadUInt32();
                      entry.MappedStart = reader.ReadUInt32();
                      entries.Add(entry);
                  }
                  this.ranges = entries.ToArray();
                  base.Visit(reader);
              }
    public override UInt32 GetIndex(UInt32 code)
              {
                  // A code inside [start, end] maps linearly: with range 32–126 mapped at 3, code
                  // 65 gives 3 + 65 − 32 = 36. The scan stops at the first range that starts above
                  // the code, which is correct only when ranges are in ascending order; unmatched
                  // codes return 0.
                  for (Int32 index = 0; index < this.ranges.Length; ++index)
                  {
                      if (code >= this.ranges[index].RangeStart && code <= this.ranges[index].RangeEnd)
                          return this.ranges[index].MappedStart + code - this.ranges[index].RangeStart;
                      if (code < this.ranges[index].RangeEnd && code < this.ranges[index].RangeStart)
                          break;
                  }
                  return 0U;
              }
    private sealed class RangeEntry {
        public uint RangeStart;
        public uint RangeEnd;
        public uint MappedStart;
        public RangeEntry()
        {
        }
    }
}
