/*
 * Writes a HeaderedEntryTable as the body of a chunk with a fixed id and flags, and forwards the
 * item, length and state accessors to the table. A byte snapshot of the table is kept so that
 * IsModified can tell whether the serialized table now differs from it. CaptureOriginal refreshes
 * that snapshot.
 */
using ZenviNor;

[StringValue]
internal abstract class PathSource : ChunkDescriptor, IItemContainer
{
  private readonly HeaderedEntryTable table;
  private byte[] originalBytes;

  protected PathSource(byte[] data)
  {
    // The input array becomes the baseline as given, so IsModified compares the table's
    // re-serialized bytes against the raw input.
    this.originalBytes = data;
    this.table = new HeaderedEntryTable(data);
  }

  protected PathSource()
  {
    this.table = new HeaderedEntryTable();
    // The snapshot is taken after the table exists, so a new instance does not report itself
    // modified.
    this.CaptureOriginal();
  }

  public SerializableBlock[] GetItems() => this.table.GetItems();

  public void SetItems(SerializableBlock[] value) => this.table.SetItems(value);

  public int GetLength()
  {
    // An empty table reports length 3 while the flags are 6.
    if (this.table.GetLength() == 0 && this.GetFlags() == 6)
      return 3;
    return this.table.GetLength();
  }

  public void SetLength(int value) => this.table.SetLength(value);

  public bool GetVisible() => this.table.GetVisible();

  public void SetVisible(bool value) => this.table.SetVisible(value);

  public bool GetEnabled() => this.table.GetEnabled();

  public void SetEnabled(bool value) => this.table.SetEnabled(value);

  public bool GetLocked() => this.table.GetLocked();

  public void SetLocked(bool value) => this.table.SetLocked(value);

  public override int GetId() => 943868237;

  public override int GetCrc() => this.table.ComputeSize();

  public override int GetFlags() => 6;

  public override void WriteBody(StreamContainer stream, int b)
  {
    this.WriteOwnHeader(stream);
    long position = stream.Position;
    byte[] buffer = this.table.ToBytes();
    stream.Write(buffer);
    // Padding is measured from where the table bytes begin, after the header.
    StreamPaddingHelper.PadStream(stream, position);
  }

  internal bool IsModified()
  {
    byte[] buffer = this.table.ToBytes();
    // A length difference means modified; otherwise the bytes are compared one by one.
    if (this.originalBytes.Length == buffer.Length)
    {
      for (int index = 0; index < buffer.Length; ++index)
      {
        if ((int) buffer[index] != (int) this.originalBytes[index])
          return true;
      }
      return false;
    }
    return true;
  }

  internal void CaptureOriginal() => this.originalBytes = this.table.ToBytes();
}
