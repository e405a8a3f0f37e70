/// <summary>
/// Holds major, minor and flags integers and serializes them into a 13-byte header: a fixed 4-byte
/// constant at offset 0, major at 4 and minor at 8 via BigEndianConverter, then only the low byte
/// of flags at 12.
/// </summary>
internal sealed class ChunkHeader : ChunkBase
{
  private int major;
  private int minor;
  private int flags;

  public ChunkHeader()
  {
  }

  public int Major() => this.major;

  public void Major(int value) => this.major = value;

  public int Minor() => this.minor;

  public void Minor(int value) => this.minor = value;

  public int Flags() => this.flags;

  public void Flags(int value) => this.flags = value;

  protected override byte[] SerializeHeader()
  {
    byte[] header = new byte[13];
    BigEndianConverter.WriteBytes(1883789683U, header, 0L);
    BigEndianConverter.WriteBytes((uint) this.major, header, 4L);
    BigEndianConverter.WriteBytes((uint) this.minor, header, 8L);
    header[12] = (byte) this.flags;
    return header;
  }
}
