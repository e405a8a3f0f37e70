/*
 * Holds an x and a y coordinate as formula values. The integer and Point constructors wrap each
 * coordinate in a FormulaValue with a false flag. The default is the origin, and ToString gives x
 * and y separated by a space.
 */
using System.Drawing;

internal sealed class PointPair
{
  private readonly FormulaValue _x;
  private readonly FormulaValue _y;

  internal PointPair()
      : this(Point.Empty)
  {
  }

  internal PointPair(int mX, int mY)
      : this(new Point(mX, mY))
  {
  }

  internal PointPair(Point point)
      : this(new FormulaValue(point.X, false), new FormulaValue(point.Y, false))
  {
  }

  internal PointPair(FormulaValue mX, FormulaValue mY)
  {
    this._x = mX;
    this._y = mY;
  }

  internal FormulaValue Horizontal()
  {
    return this._x;
  }

  internal FormulaValue Vertical()
  {
    return this._y;
  }

  public override string ToString()
  {
    return string.Format("{0} {1}", this.Horizontal().ToString(), this.Vertical().ToString());
  }
}
