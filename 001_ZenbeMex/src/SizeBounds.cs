/*
 * Captures a rounded rectangle's bounds and corner size from its source, and builds the matching
 * path from them. IsSet returns true exactly when the captured bounds are empty.
 */
using System.Drawing;
using System.Windows.Forms;

#nullable disable
internal sealed class SizeBounds : ResolvableBase
{
  private SizeF size;
  private RectangleF bounds;

  public SizeBounds()
  {
  }

  /// <summary>
  /// Each call resolves to the Assign overload that matches its argument type.
  /// </summary>
  protected override void CaptureSizes()
  {
    this.Assign(this.GetSource().GetCornerSize());
    this.Assign(this.GetSource().GetRectangle());
  }

  public override PathData GetFlags() => GeometryFactory.FromRoundedRectangle(this.GetBounds(), this.GetSize());

  public override bool IsSet() => this.GetBounds().IsEmpty;

  public SizeF GetSize() => this.size;

  private void Assign(SizeF value) => this.size = value;

  public RectangleF GetBounds() => this.bounds;

  private void Assign(RectangleF value) => this.bounds = value;
}
