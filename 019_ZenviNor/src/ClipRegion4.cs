using ZenviNor;

/// <summary>
/// Clip region given as a bounding rectangle plus a set of polygon outlines.
/// </summary>
internal sealed class ClipRegion4 : ShapeBase2
{
  private Rectangle bounds;
  private Point[][] outlines;

  /// <summary>Gets the extents.</summary>
  public Rectangle GetBounds() => this.bounds;

  /// <summary>Sets the extents.</summary>
  public void SetBounds(Rectangle value) => this.bounds = value;

  /// <summary>Gets the polygons.</summary>
  public Point[][] GetOutlines() => this.outlines;

  /// <summary>Sets the polygons.</summary>
  public void SetOutlines(Point[][] value) => this.outlines = value;
}
