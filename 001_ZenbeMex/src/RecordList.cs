/// <summary>
/// Binary record holding a list of integer values. It loads them through the base class's header
/// reading and writes them back as fixed-size entries; each entry read adds one record and skips
/// the fields that follow its value.
/// </summary>
internal sealed class RecordList
    : BinaryRecordBase
{
  private readonly IndexList records = new IndexList();

  public RecordList()
  {
  }

  internal int this[int index]
  {
    get
    {
      return this.records[index];
    }
  }

  internal void AddRecord(int value)
  {
    records.Add(value);
  }

  internal int GetCount()
  {
    return records.GetCount();
  }

  internal void LoadRecords(System.IO.BinaryReader reader, FileBlock block)
  {
    // An empty block leaves the list unchanged and does not move the stream.
    if (block.Length == 0)
      return;

    reader.BaseStream.Position = block.Offset;

    this.ReadHeaderBlock(reader);
  }

  protected override void ReadNamedEntry(string name, System.IO.BinaryReader reader)
  {
    int val = reader.ReadUInt16();
    records.Add(val);

    // The remaining two-byte and four-byte fields of each entry are read and discarded.
    reader.ReadUInt16();
    reader.ReadInt32();
  }

  protected override int GetEntryCount()
  {
    return records.GetCount();
  }

  protected override int GetExtraSize()
  {
    // Reports 8, the same as the 2 + 2 + 4 bytes ReadNamedEntry reads per entry.
    return 8;
  }

  protected override void WriteExtra(System.IO.BinaryWriter writer)
  {
    // Each record is written as five 16-bit values, 10 bytes, with the record value second and the
    // constant 1 third.
    for (int i = 0; i < records.GetCount(); i++)
    {
      writer.Write((short)0);
      writer.Write((ushort)this.records[i]);
      writer.Write((short)1);
      writer.Write((short)0);
      writer.Write((short)0);
    }
  }
}
