/*
 * Reads and writes a binary record made of a 32-bit version, a glyph count and, for one version,
 * thirteen 16-bit limits. The constructor reads big-endian values. WriteTo writes the same fields
 * in the same order and stops at the same point.
 */
#pragma warning disable

internal sealed class VersionedRecord : StreamWritable
{
  internal uint Version;
  internal ushort NumGlyphs;
  internal ushort MaxPoints;
  internal ushort MaxContours;
  internal ushort MaxCompositePoints;
  internal ushort MaxCompositeContours;
  internal ushort MaxZones;
  internal ushort MaxTwilightPoints;
  internal ushort MaxStorage;
  internal ushort MaxFunctionDefs;
  internal ushort MaxInstructionDefs;
  internal ushort MaxStackElements;
  internal ushort MaxSizeOfInstructions;
  internal ushort MaxComponentElements;
  internal ushort MaxComponentDepth;

  internal VersionedRecord(BinaryStreamReader reader)
  {
    this.Version = reader.ReadBigEndianUInt32();
    this.NumGlyphs = reader.ReadBigEndianUInt16();
    // Version 20480 (0x5000) ends the record after the glyph count, 6 bytes in all, and leaves
    // every limit at 0.
    if ((int) this.Version == 20480)
      return;
    // Only version 65536 (0x10000) carries the limits. Any other version throws
    // NotSupportedException before anything more is read.
    if ((int) this.Version != 65536)
      throw new System.NotSupportedException(ResourceStrings2.GetString(-923521852));
    // The thirteen limits follow in field order, making the full record 4 + 2 + 13 × 2 = 32 bytes.
    this.MaxPoints = reader.ReadBigEndianUInt16();
    this.MaxContours = reader.ReadBigEndianUInt16();
    this.MaxCompositePoints = reader.ReadBigEndianUInt16();
    this.MaxCompositeContours = reader.ReadBigEndianUInt16();
    this.MaxZones = reader.ReadBigEndianUInt16();
    this.MaxTwilightPoints = reader.ReadBigEndianUInt16();
    this.MaxStorage = reader.ReadBigEndianUInt16();
    this.MaxFunctionDefs = reader.ReadBigEndianUInt16();
    this.MaxInstructionDefs = reader.ReadBigEndianUInt16();
    this.MaxStackElements = reader.ReadBigEndianUInt16();
    this.MaxSizeOfInstructions = reader.ReadBigEndianUInt16();
    this.MaxComponentElements = reader.ReadBigEndianUInt16();
    this.MaxComponentDepth = reader.ReadBigEndianUInt16();
  }

  internal override void WriteTo(CadBinaryWriter2 writer)
  {
    writer.WriteUInt32(this.Version);
    writer.WriteInt16(this.NumGlyphs);
    // The short form stops here too, so the limits are written only for records that are not
    // version 20480.
    if ((int) this.Version == 20480)
      return;
    writer.WriteInt16(this.MaxPoints);
    writer.WriteInt16(this.MaxContours);
    writer.WriteInt16(this.MaxCompositePoints);
    writer.WriteInt16(this.MaxCompositeContours);
    writer.WriteInt16(this.MaxZones);
    writer.WriteInt16(this.MaxTwilightPoints);
    writer.WriteInt16(this.MaxStorage);
    writer.WriteInt16(this.MaxFunctionDefs);
    writer.WriteInt16(this.MaxInstructionDefs);
    writer.WriteInt16(this.MaxStackElements);
    writer.WriteInt16(this.MaxSizeOfInstructions);
    writer.WriteInt16(this.MaxComponentElements);
    writer.WriteInt16(this.MaxComponentDepth);
  }
}
