/*
 * Holds point arrays, one per path, read from the geometry source in LoadFromSource and turned
 * into a path shape by ShapeFactory2. The paths stay null until LoadFromSource runs.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class PathGeometry3 : GeometryValue
{
  private PointF[][] paths;

  public PathGeometry3()
  {
  }

  public PointF[][] GetPaths()
  {
    return this.paths;
  }

  private void SetPaths(PointF[][] value)
  {
    this.paths = value;
  }

  protected override void LoadFromSource()
  {
    this.SetPaths(this.GetSource().ReadPaths());
  }

  public override Brush4 ToGeometry()
  {
    return (Brush4) ShapeFactory2.CreatePath(this.GetPaths(), true);
  }

  [SpecialName]
  public override bool IsEmpty()
  {
    return this.GetPaths().Length == 0;
  }
}
