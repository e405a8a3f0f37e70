/// <summary>
/// Holds five header values, flags, offset, length, checksum and size, as 16-bit and 32-bit
/// unsigned fields with plain getters and setters. Nothing checks or links the values, so any
/// consistency between them depends on the code that fills them.
/// </summary>
internal sealed class RecordHeader5
{
  private ushort flags;
  private uint offset;
  private ushort length;
  private ushort checksum;
  private uint size;

  public RecordHeader5()
  {
  }

  public ushort GetFlags()
  {
    return flags;
  }

  public void SetFlags(ushort value)
  {
    flags = value;
  }

  public uint GetOffset()
  {
    return offset;
  }

  public void SetOffset(uint value)
  {
    offset = value;
  }

  public ushort GetLength()
  {
    return length;
  }

  public void SetLength(ushort value)
  {
    length = value;
  }

  public ushort GetChecksum()
  {
    return checksum;
  }

  public void SetChecksum(ushort value)
  {
    checksum = value;
  }

  public uint GetSize()
  {
    return size;
  }

  public void SetSize(uint value)
  {
    size = value;
  }
}
