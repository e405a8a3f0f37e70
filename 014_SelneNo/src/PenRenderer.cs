/*
 * A renderer base that owns a pen and hands each render a GDI pen made from it. Equality and
 * hashing extend the base class by also comparing the pen.
 */
using SelneNo;
using SelneNo.Extensions;
using Bitmap = System.Drawing.Bitmap;
using Graphics = System.Drawing.Graphics;

internal abstract class PenRenderer : RenderSurfaceBase
{
  private Pen pen;

  public Pen GetPen() => this.pen;

  public void SetPen(Pen value) => this.pen = value;

  public override bool Equals(object obj)
  {
    if (obj == null)
      return false;
    object obj1 = (object) this;
    object obj2 = obj;
    if (obj1 == obj2)
      return true;
    // Both objects must have the exact same runtime type. A subclass instance therefore never
    // equals its base, even when the fields match.
    return obj.GetType() == this.GetType() && this.IsEqualTo((PenRenderer) obj);
  }

  /// <summary>
  /// Mixes the base hash with the pen's hash. A null pen contributes 0, which matches Equals
  /// treating two null pens as equal.
  /// </summary>
  public override int GetHashCode() => base.GetHashCode() * 397 ^ (this.pen != null ? this.pen.GetHashCode() : 0);

  protected sealed override void RenderCore(
    RasterImage image,
    Bitmap bitmap,
    Graphics graphics)
  {
    // A new GDI pen is made on every render and disposed after DrawWithPen returns, so subclasses
    // must not keep it.
    using (System.Drawing.Pen gdiPen = this.GetPen().ToGdiPen())
      this.DrawWithPen(image, bitmap, graphics, gdiPen);
  }

  protected abstract void DrawWithPen(
    RasterImage image,
    Bitmap bitmap,
    Graphics graphics,
    System.Drawing.Pen gdiPen);

  private bool IsEqualTo(PenRenderer other) => base.Equals((object) other) && object.Equals((object) this.pen, (object) other.pen);
}
