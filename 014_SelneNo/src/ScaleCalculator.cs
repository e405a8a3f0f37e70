/*
 * Pairs a rounded size with a matrix built from the per-axis ratio of rounded to original size. A
 * zero original dimension gives an infinite or NaN ratio.
 */
using System.Drawing;

internal static class ScaleCalculator
{
  public static RenderContext CalculateScale(SizeF a)
  {
    SizeF size = SizeRounding.RoundSize(a);
    TransformMatrix xy = ScaleCalculator.CreateScaleMatrix(size, a);
    return new RenderContext(size, xy);
  }

  private static TransformMatrix CreateScaleMatrix(SizeF a, SizeF b)
  {
    float x = a.Width / b.Width;
    float y = a.Height / b.Height;
    TransformMatrix xy = new TransformMatrix();
    xy.bonp(x, y);
    return xy;
  }
}
