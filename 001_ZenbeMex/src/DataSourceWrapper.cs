/*
 * Keeps its own copy of a byte buffer next to the item it came from; both constructors copy the
 * input and CopyBytes returns a further copy, so callers cannot change the stored bytes.
 */
using System;

#nullable disable
internal sealed class DataSourceWrapper : BinaryItemBase
{
  private readonly BinaryItemBase source;
  private readonly byte[] bytes;

  public DataSourceWrapper(BinaryItemBase source, byte[] data)
  {
    if (data == null)
      throw new ArgumentNullException(StringTable.cgza(1246148363));
    this.source = source;
    this.bytes = (byte[]) data.Clone();
  }

  public DataSourceWrapper(BinaryItemBase source, byte[] data, int offset, int count)
  {
    if (data == null)
      throw new ArgumentNullException(StringTable.cgza(1246148352));
    this.source = source;
    this.bytes = new byte[count];
    // Throws if count is negative or offset plus count runs past the end of data.
    Array.Copy((Array) data, offset, (Array) this.bytes, 0, count);
  }

  public byte[] CopyBytes()
  {
    return (byte[]) this.bytes.Clone();
  }

  public BinaryItemBase GetSource()
  {
    return this.source;
  }
}
