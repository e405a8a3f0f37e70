/*
 * Extension helpers on RectangleF for a center-containment test, the center point, uniform scaling
 * and translation; each works on a copy of the struct and returns a new value.
 */
using System.Drawing;

namespace ZenbeMex.GZu
{
internal static class RectangleFExtensions
{

  public static bool ContainsCenterOf(this System.Drawing.RectangleF other, System.Drawing.RectangleF inner)
  {
    // The center counts as inside on the left and top edges but not on the right and bottom ones.
    return other.Contains(inner.X + inner.Width / 2f, inner.Y + inner.Height / 2f);
  }


  public static PointF GetCenter(this System.Drawing.RectangleF other)
  {
    return new PointF(other.Left + other.Width / 2f, other.Top + other.Height / 2f);
  }


  /// <summary>
  /// The origin is scaled too, so the scaling is about (0,0): (2,3,4,5) by 2 gives (4,6,8,10).
  /// </summary>
  public static RectangleF Scale(this System.Drawing.RectangleF other, float factor)
  {
    float x = other.X * factor;
    float y = other.Y * factor;
    float width = other.Width * factor;
    float height = other.Height * factor;
    return new RectangleF(x, y, width, height);
  }


  public static RectangleF Offset(this System.Drawing.RectangleF other, float dx, float dy)
  {
    float x = other.X + dx;
    float y = other.Y + dy;
    return new RectangleF(x, y, other.Width, other.Height);
  }
}
}
