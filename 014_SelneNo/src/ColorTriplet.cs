/// <summary>
/// Holds one red, one green and one blue byte behind plain get/set pairs; CopyFrom copies all three
/// channels from another triplet and throws NullReferenceException when given null.
/// </summary>
internal sealed class ColorTriplet
{
  private byte red;
  private byte green;
  private byte blue;

  public byte GetRed() => this.red;

  public void SetRed(byte value) => this.red = value;

  public byte GetGreen() => this.green;

  public void SetGreen(byte value) => this.green = value;

  public byte GetBlue() => this.blue;

  public void SetBlue(byte value) => this.blue = value;

  public void CopyFrom(ColorTriplet other)
  {
    this.SetRed(other.GetRed());
    this.SetBlue(other.GetBlue());
    this.SetGreen(other.GetGreen());
  }
}
