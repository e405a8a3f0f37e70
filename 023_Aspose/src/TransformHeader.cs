/// <summary>
/// Stores four packed points and serialises them into a payload: a fixed 32-bit value, then the X
/// and Y of first, second, third and fourth, each cast to uint.
/// </summary>
internal sealed class TransformHeader : ChunkWriterBase
{
  private PackedPoint fourth;
  private PackedPoint third;
  private PackedPoint second;
  private PackedPoint first;

  public PackedPoint FourthBounds() => this.fourth;

  public void FourthBounds(PackedPoint value)
  {
    this.fourth = value;
  }

  public PackedPoint ThirdBounds() => this.third;

  public void ThirdBounds(PackedPoint value)
  {
    this.third = value;
  }

  public PackedPoint SecondBounds() => this.second;

  public void SecondBounds(PackedPoint value)
  {
    this.second = value;
  }

  public PackedPoint FirstBounds() => this.first;

  public void FirstBounds(PackedPoint value)
  {
    this.first = value;
  }

  protected override byte[] GetPayload()
  {
    // 36 bytes hold 4 for the fixed value plus 8 coordinates × 4. Offsets run 0, 4, …, 32, so
    // reordering these calls changes the layout.
    byte[] payload = new byte[36];
    ByteConverter.d(1665684045U, payload, 0);
    ByteConverter.d((uint) this.first.GetX(), payload, 4);
    ByteConverter.d((uint) this.first.GetY(), payload, 8);
    ByteConverter.d((uint) this.second.GetX(), payload, 12);
    ByteConverter.d((uint) this.second.GetY(), payload, 16);
    ByteConverter.d((uint) this.third.GetX(), payload, 20);
    ByteConverter.d((uint) this.third.GetY(), payload, 24);
    ByteConverter.d((uint) this.fourth.GetX(), payload, 28);
    ByteConverter.d((uint) this.fourth.GetY(), payload, 32);
    return payload;
  }
}
