/*
 * Reads a page header, then version, size, index and flags as four 32-bit fields in that order. It
 * then reads the records RecordReader7 returns for that page. Read fills this instance and returns
 * it.
 */
using System.IO;

namespace ZenviNor.Internal
{
  internal sealed class VersionedRecord2 : RecordBase6
  {
    private FlaggedRecord page;
    public uint Version;
    public uint Size;
    public int Index;
    public uint Flags;
    public ColorTable2[] Records;

    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage() => this.page;

    private void SetPage(FlaggedRecord value) => this.page = value;

    public VersionedRecord2 Read(BinaryReader reader)
    {
      this.SetPage(default(FlaggedRecord).ReadFrom(reader));
      this.Version = reader.ReadUInt32();
      this.Size = reader.ReadUInt32();
      this.Index = reader.ReadInt32();
      this.Flags = reader.ReadUInt32();
      this.Records = RecordReader7.ReadRecords(reader, this.GetPage(), false);
      return this;
    }
  }
}
