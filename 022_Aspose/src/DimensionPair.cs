/// <summary>
/// Holds two unsigned 16-bit values, horizontal and vertical, each behind a getter and setter
/// method pair; the constructor assigns both through the setters.
/// </summary>
internal sealed class DimensionPair : IGlyphSource
{
  private ushort horizontal;
  private ushort vertical;

  public DimensionPair(ushort horizontal, ushort vertical)
  {
    this.Horizontal(horizontal);
    this.Vertical(vertical);
  }

  public ushort Horizontal() => this.horizontal;

  public void Horizontal(ushort value) => this.horizontal = value;

  public ushort Vertical() => this.vertical;

  public void Vertical(ushort value) => this.vertical = value;
}
