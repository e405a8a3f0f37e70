/*
 * Reads a fixed 30-byte record header from a binary stream.
 */
using System.IO;

internal struct ChunkHeader4
{
  public ushort Tag;
  public ushort Flags;
  public ulong Offset;
  public ulong Length;
  public double Alpha;
  public ushort Count;

  /// <summary>
  /// Fields are read in declaration order (2+2+8+8+8+2 bytes) into this struct, and the filled
  /// struct is returned as a copy.
  /// </summary>
  public ChunkHeader4 ReadFrom(BinaryReader brdr)
  {
    this.Tag = brdr.ReadUInt16();
    this.Flags = brdr.ReadUInt16();
    this.Offset = brdr.ReadUInt64();
    this.Length = brdr.ReadUInt64();
    this.Alpha = brdr.ReadDouble();
    this.Count = brdr.ReadUInt16();
    return this;
  }
}
