/*
 * Reads and writes a four-byte record header. It holds a 16-bit id, then a 16-bit word whose low
 * 13 bits are the type and whose bit 14 is the mark flag.
 */
using System.IO;

internal sealed class RecordHeader5
{
  internal int id;
  internal ElementKind2 type;
  internal bool isMarked;

  internal RecordHeader5()
  {
  }

  internal RecordHeader5(BinaryReader reader)
  {
    this.id = (int) reader.ReadUInt16();
    int value = (int) reader.ReadUInt16();
    this.type = (ElementKind2) (value & 8191);
    this.isMarked = (value & 16384) != 0;
  }

  internal void Write(BinaryWriter writer)
  {
    writer.Write((ushort) this.id);
    // Write also always sets bit 13, and sets bit 15 when the record is unmarked; the reader
    // ignores both bits. For example, type 5 marked is written as 24581.
    int value = 0 | (int) this.type | 8192 | (this.isMarked ? 16384 : 0) | (!this.isMarked ? 32768 : 0);
    writer.Write((ushort) value);
  }
}
