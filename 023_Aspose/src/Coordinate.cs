/// <summary>
/// Immutable point of two doubles that X() and Y() return unchanged.
/// </summary>
internal sealed class Coordinate : IPoint2D
{
  private readonly double x;
  private readonly double y;

  public Coordinate(double x, double y)
  {
    this.x = x;
    this.y = y;
  }

  public double X() => this.x;

  public double Y() => this.y;
}
