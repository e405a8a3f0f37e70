/*
 * Code-to-glyph table for one contiguous range. Visit skips two UInt32 values, reads the first
 * code and the entry count, then reads that many UInt16 glyph ids before the base reads its part.
 */
using System.Collections.Generic;

internal sealed class RangeLookupTable:PlatformEncodingRecord {
  ushort[] glyphIds;

  uint firstCode;

  uint entryCount;

  internal RangeLookupTable(ushort platformId, ushort encodingId, BlockDirectory directory) : base(platformId, encodingId, directory) {
  }

  internal override void Visit(BigEndianReader5 reader) {
    reader.ReadUInt32();
    reader.ReadUInt32();
    firstCode = reader.ReadUInt32();
    entryCount = reader.ReadUInt32();
    List<ushort> ids = new List<ushort>();
    for (uint i = 0; i < entryCount; i++)  {
      ids.Add(reader.ReadUInt16());
    } 

    glyphIds = ids.ToArray();

    base.Visit(reader);
  }

  public override uint GetIndex(uint code) {
    // Codes outside the range return 0. The sum is taken as ulong so firstCode+entryCount cannot
    // wrap. With firstCode 32 and three ids, code 33 returns the second id and code 35 returns 0.
    if (code < firstCode || ((ulong)code) >= ((ulong)firstCode) + entryCount || code - firstCode >= (uint)glyphIds.Length)  {
      return 0;
    } 

    return ((uint) glyphIds[(int)(code - firstCode)]);
  }

}
