/*
 * Holder for a record's entry count, offset, label and payload, with two sizes derived from the
 * count and the offset.
 */
using System;

internal sealed class RecordHeader6
{
  private int _entryCount;
  private long _offset;
  private string _label;
  private byte[] _payload;

  public long GetOffset()
  {
    return this._offset;
  }

  public void SetOffset(long value)
  {
    this._offset = value;
  }

  public int GetEntryCount()
  {
    return this._entryCount;
  }

  public void SetEntryCount(int value)
  {
    // Only negative counts throw; zero is accepted.
    if (value < 0)
      throw new ArgumentOutOfRangeException(nameof (value), "Should be grater zero");
    this._entryCount = value;
  }

  public string GetLabel()
  {
    return this._label;
  }

  public void SetLabel(string value)
  {
    this._label = value;
  }

  public byte[] GetPayload()
  {
    return this._payload;
  }

  public void SetPayload(byte[] value)
  {
    this._payload = value;
  }

  public long GetSizeWithEntries()
  {
    int headerSize = 8;
    // Example: with 5 entries this gives 8 + 5 + 4 = 17.
    return (long) (headerSize + this.GetEntryCount() + 4);
  }

  public long GetTotalSize()
  {
    long offset = this.GetOffset();
    // Example: offset 100 gives 100 + 4 + 4 = 108.
    return offset + 4L + 4L;
  }
}
