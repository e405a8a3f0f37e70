/*
 * Reads a chunk header into an EntryOwner: four 32-bit fields, a nested record from
 * ChunkInfoReader, three 32-bit integers and a UTF-16 name.
 */
using System.IO;
using System.Text;

internal sealed class PageHeaderReader : ReaderBase2
{
  public PageHeaderReader()
  {
  }

  internal override Record4 Read(BinaryReader reader)
  {
    long start = reader.BaseStream.Position - 8L;
    EntryOwner owner = new EntryOwner();
    owner.SetSignature(reader.ReadUInt32());
    owner.SetLength(reader.ReadUInt32());
    owner.SetKind((ChunkKind)reader.ReadUInt32());
    owner.SetFlags((ChunkFlags)reader.ReadUInt32());
    owner.SetRecord((ChunkRecord)(object)new ChunkInfoReader().Read(reader));
    owner.SetStart(reader.ReadInt32());
    owner.SetEnd(reader.ReadInt32());
    owner.SetCount(reader.ReadInt32());
    // The start point is 8 bytes before the entry position, so consumed includes those bytes; that
    // many bytes are then read as the name.
    int consumed = (int)(reader.BaseStream.Position - start);
    if (consumed > 0)
    {
      byte[] nameBytes = reader.ReadBytes(consumed);
      owner.SetName(Encoding.Unicode.GetString(nameBytes));
    }

    return owner;
  }
}
