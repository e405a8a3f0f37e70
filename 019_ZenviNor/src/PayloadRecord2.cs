/// <summary>
/// A chunk with an eight-byte payload: a fixed 32-bit tag, then the level, both big-endian; a
/// negative level is written as its unsigned bit pattern.
/// </summary>
internal sealed class PayloadRecord2 : Chunk
{
  private int level;

  public int GetLevel() => this.level;

  public void SetLevel(int extent) => this.level = extent;

  protected override byte[] GetBytes()
  {
    byte[] destination = new byte[8];
    byte[] bytes = destination;
    BigEndianConverter.WriteUInt32BigEndian(1732332865U, bytes, 0);
    BigEndianConverter.WriteUInt32BigEndian((uint) this.level, bytes, 4);
    return destination;
  }
}
