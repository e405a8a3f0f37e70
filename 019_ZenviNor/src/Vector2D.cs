/*
 * A mutable two-dimensional double vector. The operators return new instances, while CopyFrom and
 * the setters change this instance.
 */
using System;

#nullable enable
internal sealed class Vector2D
{
  private double x;
  private double y;

  public Vector2D(double x, double y)
  {
    SetX(x);
    SetY(y);
  }

  public double GetX()
  {
    return this.x;
  }

  public void SetX(double val)
  {
    this.x = val;
  }

  public double GetY()
  {
    return this.y;
  }

  public void SetY(double val)
  {
    this.y = val;
  }

  public static Vector2D operator +(Vector2D lthp, Vector2D lthq)
  {
    return new Vector2D(lthp.GetX() + lthq.GetX(), lthp.GetY() + lthq.GetY());
  }

  public static Vector2D operator -(Vector2D lthp, Vector2D lthq)
  {
    return new Vector2D(lthp.GetX() - lthq.GetX(), lthp.GetY() - lthq.GetY());
  }

  public void CopyFrom(Vector2D val)
  {
    this.SetX(val.GetX());
    this.SetY(val.GetY());
  }

  public double Length()
  {
    // Euclidean length, so (3, 4) gives 5.
    return Math.Sqrt(this.LengthSquared());
  }

  public double LengthSquared()
  {
    return this.GetX() * this.GetX() + this.GetY() * this.GetY();
  }

  /// <summary>
  /// Returns the z component of the cross product, x1*y2 - y1*x2, so (1,0) with (0,1) gives 1. It
  /// returns 0 instead when NumericComparer.AreNearlyEqualSingle finds the two products equal.
  /// </summary>
  public double CrossProductTolerant(Vector2D y)
  {
    double num1 = this.GetX() * y.GetY();
    double num2 = this.GetY() * y.GetX();
    if (!NumericComparer.AreNearlyEqualSingle(num1, num2))
      return num1 - num2;
    return 0.0;
  }

  /// <summary>
  /// Works like CrossProductTolerant, but returns 0 when NumericComparer.AreWithinUlps holds for
  /// the two products.
  /// </summary>
  public double CrossProductSafe(Vector2D y)
  {
    double num1 = this.GetX() * y.GetY();
    double num2 = this.GetY() * y.GetX();
    if (!NumericComparer.AreWithinUlps(num1, num2))
      return num1 - num2;
    return 0.0;
  }

  public double DotProduct(Vector2D y)
  {
    return this.GetX() * y.GetX() + this.GetY() * y.GetY();
  }
}
