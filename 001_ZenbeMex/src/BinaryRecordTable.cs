/*
 * Serializes fixed-width record tables: a table holds an entry count, a capacity, a byte size per
 * entry and a flat byte buffer of count × size bytes. Each typed constructor encodes an array of
 * one record kind into that buffer through a BinaryWriter. The matching Read… method decodes the
 * buffer back into the same record kind. Read and Write move the buffer and a 6-byte header to and
 * from a stream, but only when the base's bqhf() is non-zero. The caller must use the reader that
 * matches the constructor or the stored size, since the buffer carries no type tag.
 */
using System;
using System.IO;

internal sealed class BinaryRecordTable : RecordTableBase
{
  /// <summary>
  /// Number of entries in itemData; every Read… method returns null (ReadQuads an empty array) when
  /// there is nothing to decode.
  /// </summary>
  private int itemCount;
  /// <summary>
  /// The typed constructors set this equal to itemCount; it is only carried through Read and Write.
  /// </summary>
  private int maxItemCount;
  /// <summary>
  /// Bytes per entry; ReadPairs relies on it to tell the 4-byte and 8-byte layouts apart.
  /// </summary>
  private int itemSize;
  /// <summary>
  /// Exactly itemCount × itemSize bytes, packed back to back with no padding between entries.
  /// </summary>
  private byte[] itemData;

  /// <summary>
  /// Leaves every field at zero or null; Read is expected to fill them from a stream afterwards.
  /// </summary>
  internal BinaryRecordTable(int istd, int cupx)
    : base(istd, cupx)
  {
  }

  /// <summary>
  /// Shared by all typed constructors. It hands the base the serialized size and allocates the
  /// buffer that the caller then fills. Example: 3 entries of 8 bytes give a 24-byte buffer and a
  /// size of 30.
  /// </summary>
  private BinaryRecordTable(int istd, int cupx, int cbUnit)
    : base(istd, BinaryRecordTable.ComputeSize(cupx, cbUnit))
  {
    this.itemCount = cupx;
    this.maxItemCount = cupx;
    this.itemSize = cbUnit;
    this.itemData = new byte[this.itemSize * this.itemCount];
  }

  /// <summary>
  /// Each key takes 8 bytes: cfed encoded through OffsetCodec.ciyf, then cfee. ReadEntries reverses
  /// this with OffsetCodec.ciye.
  /// </summary>
  internal BinaryRecordTable(int istd, StyleKey[] keys)
    : this(istd, keys.Length, 8)
  {
    // A MemoryStream over an existing array cannot grow, so each constructor must write exactly
    // count × unit bytes, or the writer throws.
    using (MemoryStream output = new MemoryStream(this.itemData))
    {
      BinaryWriter binaryWriter = new BinaryWriter((Stream) output);
      for (int index = 0; index < keys.Length; ++index)
      {
        binaryWriter.Write(OffsetCodec.ciyf(keys[index].cfed));
        binaryWriter.Write(keys[index].cfee);
      }
    }
  }

  /// <summary>
  /// Three Int32 fields per entry, 12 bytes, written in the same order ReadTriples reads them.
  /// </summary>
  internal BinaryRecordTable(int istd, TripleRecord[] triples)
    : this(istd, triples.Length, 12)
  {
    using (MemoryStream output = new MemoryStream(this.itemData))
    {
      BinaryWriter binaryWriter = new BinaryWriter((Stream) output);
      for (int index = 0; index < triples.Length; ++index)
      {
        binaryWriter.Write(triples[index].cbpa);
        binaryWriter.Write(triples[index].cbpb);
        binaryWriter.Write(triples[index].cbpc);
      }
    }
  }

  /// <summary>
  /// Always writes the 8-byte form, with both halves passed through EncodeOffset. ReadPairs also
  /// accepts a 4-byte form that this constructor never produces.
  /// </summary>
  internal BinaryRecordTable(int istd, PairRecord[] pairs)
    : this(istd, pairs.Length, 8)
  {
    using (MemoryStream output = new MemoryStream(this.itemData))
    {
      BinaryWriter binaryWriter = new BinaryWriter((Stream) output);
      for (int index = 0; index < pairs.Length; ++index)
      {
        binaryWriter.Write(BinaryRecordTable.EncodeOffset(pairs[index].bpqj()));
        binaryWriter.Write(BinaryRecordTable.EncodeOffset(pairs[index].bpqk()));
      }
    }
  }

  /// <summary>
  /// 8 bytes per entry: two single bytes and three Int16 values. The casts keep only the low bits
  /// of wider values.
  /// </summary>
  internal BinaryRecordTable(int istd, PackedRecord[] packedRecords)
    : this(istd, packedRecords.Length, 8)
  {
    using (MemoryStream output = new MemoryStream(this.itemData))
    {
      BinaryWriter binaryWriter = new BinaryWriter((Stream) output);
      for (int index = 0; index < packedRecords.Length; ++index)
      {
        binaryWriter.Write((byte) packedRecords[index].dprd);
        binaryWriter.Write((byte) packedRecords[index].dpre);
        binaryWriter.Write((short) packedRecords[index].dprf);
        binaryWriter.Write((short) packedRecords[index].dprg);
        binaryWriter.Write((short) packedRecords[index].dprh);
      }
    }
  }

  /// <summary>
  /// 36 bytes are nine Int32 values: the bitmask, two style values and six border levels. Border
  /// markers are not stored here; ReadFlaggedRecords rebuilds them from bits of the bitmask.
  /// </summary>
  internal BinaryRecordTable(int istd, DisplayFlags[] flags)
    : this(istd, flags.Length, 36)
  {
    using (MemoryStream output = new MemoryStream(this.itemData))
    {
      BinaryWriter bw = new BinaryWriter((Stream) output);
      for (int index = 0; index < flags.Length; ++index)
      {
        bw.Write(flags[index].ToBitmask());
        bw.Write(flags[index]._styleA.ejqm());
        bw.Write(flags[index]._styleB.ejqm());
        bw.Write(flags[index]._borderTop.Level());
        bw.Write(flags[index]._borderBottom.Level());
        bw.Write(flags[index]._borderLeft.Level());
        bw.Write(flags[index]._borderRight.Level());
        bw.Write(flags[index]._borderInside.Level());
        bw.Write(flags[index]._borderOutside.Level());
      }
    }
  }

  /// <summary>
  /// Four sign-bit-encoded offsets per entry, 16 bytes in all.
  /// </summary>
  internal BinaryRecordTable(int istd, QuadRecord[] quads)
    : this(istd, quads.Length, 16)
  {
    using (MemoryStream output = new MemoryStream(this.itemData))
    {
      BinaryWriter binaryWriter = new BinaryWriter((Stream) output);
      for (int index = 0; index < quads.Length; ++index)
      {
        QuadRecord quad = quads[index];
        binaryWriter.Write(BinaryRecordTable.EncodeOffset(quad.cjki));
        binaryWriter.Write(BinaryRecordTable.EncodeOffset(quad.cjkj));
        binaryWriter.Write(BinaryRecordTable.EncodeOffset(quad.cjkk));
        binaryWriter.Write(BinaryRecordTable.EncodeOffset(quad.cjkl));
      }
    }
  }

  /// <summary>
  /// Plain Int32 values, 4 bytes each, copied with no encoding.
  /// </summary>
  internal BinaryRecordTable(int istd, int[] byteOffsets)
    : this(istd, byteOffsets.Length, 4)
  {
    using (MemoryStream output = new MemoryStream(this.itemData))
    {
      BinaryWriter binaryWriter = new BinaryWriter((Stream) output);
      for (int index = 0; index < byteOffsets.Length; ++index)
        binaryWriter.Write(byteOffsets[index]);
    }
  }

  /// <summary>
  /// Each index is converted to an int by IndexCodec.avlf and stored as 16 bits, so only the low 16
  /// bits survive.
  /// </summary>
  internal BinaryRecordTable(int istd, ShortIndex[] indexes)
    : this(istd, indexes.Length, 2)
  {
    using (MemoryStream output = new MemoryStream(this.itemData))
    {
      BinaryWriter binaryWriter = new BinaryWriter((Stream) output);
      for (int index = 0; index < indexes.Length; ++index)
      {
        int num = IndexCodec.avlf(indexes[index]);
        binaryWriter.Write((ushort) num);
      }
    }
  }

  /// <summary>
  /// The 6 is the three 16-bit header fields that Write emits before the data. Example: 5 entries
  /// of 12 bytes give 6 + 60 = 66.
  /// </summary>
  private static int ComputeSize(int value, int cb) => 6 + value * cb;

  /// <summary>
  /// Reads the header in the same order Write emits it. A stored size of 65520 is taken as 4-byte
  /// entries before the data length is computed.
  /// </summary>
  internal override void Read(BinaryReader sr)
  {
    if (this.bqhf() == 0)
      return;
    this.itemCount = (int) sr.ReadUInt16();
    this.maxItemCount = (int) sr.ReadUInt16();
    this.itemSize = (int) sr.ReadUInt16();
    if (this.itemSize == 65520)
      this.itemSize = 4;
    this.itemData = sr.ReadBytes(this.itemCount * this.itemSize);
  }

  /// <summary>
  /// Header values are cast to short, but Read takes them back as UInt16, so values up to 65535
  /// round-trip unchanged. Example: 40000 is written as the bit pattern for -25536 and read back as
  /// 40000.
  /// </summary>
  internal override void Write(BinaryWriter sw)
  {
    if (this.bqhf() == 0)
      return;
    sw.Write((short) this.itemCount);
    sw.Write((short) this.maxItemCount);
    sw.Write((short) this.itemSize);
    sw.Write(this.itemData);
  }

  /// <summary>
  /// Inverse of the StyleKey constructor; it returns null rather than an empty array when there are
  /// no entries.
  /// </summary>
  internal StyleKey[] ReadEntries()
  {
    if (this.itemCount == 0)
      return (StyleKey[]) null;
    using (MemoryStream memoryStream = new MemoryStream(this.itemData))
    {
      BinaryReader binaryReader = new BinaryReader((Stream) memoryStream);
      StyleKey[] styleKeyArray = new StyleKey[this.itemCount];
      for (int index = 0; index < styleKeyArray.Length; ++index)
      {
        StyleKey styleKey = new StyleKey();
        styleKey.cfed = OffsetCodec.ciye(binaryReader.ReadInt32());
        styleKey.cfee = binaryReader.ReadInt32();
        styleKeyArray[index] = styleKey;
      }
      return styleKeyArray;
    }
  }

  internal TripleRecord[] ReadTriples()
  {
    if (this.itemCount == 0)
      return (TripleRecord[]) null;
    using (MemoryStream memoryStream = new MemoryStream(this.itemData))
    {
      BinaryReader binaryReader = new BinaryReader((Stream) memoryStream);
      TripleRecord[] tripleArray = new TripleRecord[this.itemCount];
      for (int index = 0; index < tripleArray.Length; ++index)
      {
        TripleRecord triple = new TripleRecord();
        triple.cbpa = binaryReader.ReadInt32();
        triple.cbpb = binaryReader.ReadInt32();
        triple.cbpc = binaryReader.ReadInt32();
        tripleArray[index] = triple;
      }
      return tripleArray;
    }
  }

  /// <summary>
  /// The layout is chosen from itemSize: 4 means two raw 16-bit halves, and 8 means two 32-bit
  /// values decoded with DecodeOffset.
  /// </summary>
  internal PairRecord[] ReadPairs()
  {
    if (this.itemCount == 0)
      return (PairRecord[]) null;
    using (MemoryStream memoryStream = new MemoryStream(this.itemData))
    {
      BinaryReader binaryReader = new BinaryReader((Stream) memoryStream);
      PairRecord[] pairArray = new PairRecord[this.itemCount];
      switch (this.itemSize)
      {
        case 4:
          for (int index = 0; index < pairArray.Length; ++index)
          {
            int word = (int) binaryReader.ReadUInt16();
            int num = (int) binaryReader.ReadUInt16();
            pairArray[index] = new PairRecord(word, num);
          }
          break;
        case 8:
          for (int index = 0; index < pairArray.Length; ++index)
          {
            int dword1 = binaryReader.ReadInt32();
            int dword2 = binaryReader.ReadInt32();
            pairArray[index] = new PairRecord(BinaryRecordTable.DecodeOffset(dword1), BinaryRecordTable.DecodeOffset(dword2));
          }
          break;
        default:
          // Any other entry size cannot be interpreted as pairs, so the method throws instead of
          // guessing.
          throw new InvalidOperationException(StringTable.cgza(1247583885));
      }
      return pairArray;
    }
  }

  /// <summary>
  /// Flag bits 1 to 8192 map to the boolean properties. The six border values take their marker
  /// from bits 128 to 4096 rather than from the stored Int32.
  /// </summary>
  internal DisplayFlags[] ReadFlaggedRecords()
  {
    if (this.itemCount == 0)
      return (DisplayFlags[]) null;
    using (MemoryStream memoryStream = new MemoryStream(this.itemData))
    {
      BinaryReader br = new BinaryReader((Stream) memoryStream);
      DisplayFlags[] flagsArray = new DisplayFlags[this.itemCount];
      for (int index = 0; index < flagsArray.Length; ++index)
      {
        DisplayFlags flags = new DisplayFlags();
        int bits = br.ReadInt32();
        flags.HasShading = (bits & 8192) != 0;
        flags.HasBorders = (bits & 32) != 0;
        flags.IsHeader = (bits & 16) != 0;
        flags.IsFirstColumn = (bits & 8) != 0;
        flags.cwte = (bits & 4) != 0;
        flags.IsTotalRow = (bits & 2) != 0;
        flags.IsBanded = (bits & 1) != 0;
        // The style values are read with a marker that is then dropped, because only their Level()
        // goes into the ReferenceValue.
        flags._styleA = new ReferenceValue(BinaryRecordTable.ReadFlagged(br, true).Level());
        flags._styleB = new ReferenceValue(BinaryRecordTable.ReadFlagged(br, true).Level());
        flags._borderTop = BinaryRecordTable.ReadFlagged(br, (bits & 2048) != 0);
        flags._borderBottom = BinaryRecordTable.ReadFlagged(br, (bits & 4096) != 0);
        flags._borderLeft = BinaryRecordTable.ReadFlagged(br, (bits & 128) != 0);
        flags._borderRight = BinaryRecordTable.ReadFlagged(br, (bits & 256) != 0);
        flags._borderInside = BinaryRecordTable.ReadFlagged(br, (bits & 512) != 0);
        flags._borderOutside = BinaryRecordTable.ReadFlagged(br, (bits & 1024) != 0);
        flagsArray[index] = flags;
      }
      return flagsArray;
    }
  }

  /// <summary>
  /// Consumes exactly one Int32 from the reader, so the call order decides which field each value
  /// lands in.
  /// </summary>
  private static FlaggedValue ReadFlagged(BinaryReader br, bool marked) => new FlaggedValue(br.ReadInt32(), marked);

  /// <summary>
  /// Unlike the other readers, this one returns an empty array rather than null, and it tests
  /// itemSize instead of itemCount.
  /// </summary>
  internal QuadRecord[] ReadQuads()
  {
    if (this.itemSize == 0)
      return new QuadRecord[0];
    using (MemoryStream memoryStream = new MemoryStream(this.itemData))
    {
      QuadRecord[] quadArray = new QuadRecord[this.itemCount];
      for (int index = 0; index < this.itemCount; ++index)
      {
        BinaryReader binaryReader = new BinaryReader((Stream) memoryStream);
        QuadRecord quad = new QuadRecord();
        quad.cjki = BinaryRecordTable.DecodeOffset(binaryReader.ReadInt32());
        quad.cjkj = BinaryRecordTable.DecodeOffset(binaryReader.ReadInt32());
        quad.cjkk = BinaryRecordTable.DecodeOffset(binaryReader.ReadInt32());
        quad.cjkl = BinaryRecordTable.DecodeOffset(binaryReader.ReadInt32());
        quadArray[index] = quad;
      }
      return quadArray;
    }
  }

  /// <summary>
  /// Sets the sign bit only for marked values whose level lies in 0..127. Example: marked level 5
  /// gives 0x80000005. A marked level of 200 is written as plain 200 and reads back unmarked.
  /// </summary>
  internal static int EncodeOffset(FlaggedValue value)
  {
    int level = value.Level();
    if (value.IsMarked() && BinaryRecordTable.IsInFlagRange(level))
      level |= int.MinValue;
    return level;
  }

  /// <summary>
  /// Reverse of EncodeOffset. If the sign bit is set and the low 31 bits are within 0..127, it
  /// returns that level marked. Otherwise it returns the whole value unmarked, negative numbers
  /// included.
  /// </summary>
  internal static FlaggedValue DecodeOffset(int value)
  {
    if ((value & int.MinValue) != 0)
    {
      int level = value & int.MaxValue;
      if (BinaryRecordTable.IsInFlagRange(level))
        return new FlaggedValue(level, true);
    }
    return new FlaggedValue(value, false);
  }

  /// <summary>
  /// This range is the only one in which the sign bit is treated as a marker; it is used both when
  /// encoding and when decoding.
  /// </summary>
  private static bool IsInFlagRange(int value) => value >= 0 && value <= 127;

  /// <summary>
  /// The first byte is cast straight to GuideFormulaType, with no check that the value is defined.
  /// </summary>
  internal PackedRecord[] ReadPackedRecords()
  {
    if (this.itemCount == 0)
      return (PackedRecord[]) null;
    using (MemoryStream memoryStream = new MemoryStream(this.itemData))
    {
      BinaryReader binaryReader = new BinaryReader((Stream) memoryStream);
      PackedRecord[] packedArray = new PackedRecord[this.itemCount];
      for (int index = 0; index < packedArray.Length; ++index)
      {
        PackedRecord packed = new PackedRecord();
        packed.dprd = (GuideFormulaType) binaryReader.ReadByte();
        packed.dpre = binaryReader.ReadByte();
        packed.dprf = binaryReader.ReadInt16();
        packed.dprg = binaryReader.ReadInt16();
        packed.dprh = binaryReader.ReadInt16();
        packedArray[index] = packed;
      }
      return packedArray;
    }
  }

  /// <summary>
  /// Each 16-bit value is read unsigned, so 0..65535, and passed through IndexCodec.avlf to rebuild
  /// the index.
  /// </summary>
  internal ShortIndex[] ReadShortIndexes()
  {
    if (this.itemCount == 0)
      return (ShortIndex[]) null;
    using (MemoryStream memoryStream = new MemoryStream(this.itemData))
    {
      BinaryReader binaryReader = new BinaryReader((Stream) memoryStream);
      ShortIndex[] indexes = new ShortIndex[this.itemCount];
      for (int index = 0; index < indexes.Length; ++index)
      {
        int value = (int) binaryReader.ReadUInt16();
        indexes[index] = IndexCodec.avlf(value);
      }
      return indexes;
    }
  }

  /// <summary>
  /// Inverse of the int[] constructor, 4 bytes per value; it returns null when the table is empty.
  /// </summary>
  internal int[] ReadInts()
  {
    if (this.itemCount == 0)
      return (int[]) null;
    using (MemoryStream memoryStream = new MemoryStream(this.itemData))
    {
      BinaryReader binaryReader = new BinaryReader((Stream) memoryStream);
      int[] numArray = new int[this.itemCount];
      for (int index = 0; index < numArray.Length; ++index)
        numArray[index] = binaryReader.ReadInt32();
      return numArray;
    }
  }
}
