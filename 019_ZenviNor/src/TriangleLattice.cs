/*
 * Maps 3D directions to integer positions on a square grid whose size TrySetDepth fixes, and
 * offers wrap, normalise and reflection helpers on that grid. ProjectFromFloats scales a direction
 * so its component magnitudes sum to halfRange. ToAxialCoordinates then puts a non-negative first
 * component in the grid's central diamond and a negative one in its corners, and FoldBorder gives
 * border positions a single form. TrySetDepth has to succeed first, because the arithmetic reads
 * the fields it sets, which otherwise stay -1.
 */
using System;

#nullable enable
internal sealed class TriangleLattice
{
  /// <summary>
  /// All four stay -1 until TrySetDepth succeeds, and it sets them together, so IsInitialized
  /// checks depth alone.
  /// </summary>
  private int depth = -1;
  private int modulus = -1;
  private int maxCoordinate = -1;
  private int halfRange = -1;

  public bool TrySetDepth(int Recursion)
  {
    // Depths outside 2..30 leave every field unchanged; the upper bound keeps 1 << depth a
    // positive int.
    if (Recursion < 2 || Recursion > 30)
      return NumericHelpers.AlwaysFalse();
    this.depth = Recursion;
    // For depth 4 this gives modulus 15, maxCoordinate 14 and halfRange 7, so grid coordinates run
    // from 0 to 14 and modulus equals 2·halfRange + 1.
    this.modulus = (1 << this.depth) - 1;
    this.maxCoordinate = this.modulus - 1;
    this.halfRange = this.maxCoordinate / 2;
    return true;
  }

  public bool IsInitialized() => this.depth != -1;

  /// <summary>
  /// True inside the diamond |X|+|Y| ≤ halfRange; with halfRange 7, (3,-4) is inside and (4,4) is
  /// not.
  /// </summary>
  public bool IsWithinRange(int X, int Y)
  {
    int num1 = Math.Abs(X);
    int num2 = Math.Abs(Y);
    int num3 = this.halfRange;
    return num1 + num2 <= num3;
  }

  /// <summary>
  /// Reflects the point across the diamond edge |X|+|Y| = halfRange in its quadrant; zeros count
  /// toward the first branch that matches. With halfRange 7, (1,2) becomes (5,6), that is (h−y,
  /// h−x), and (3,-2) becomes (5,-4), that is (y+h, x−h).
  /// </summary>
  public void Rotate(ref IntOffset Point)
  {
    int num1;
    int num2;
    if (Point.X >= 0 && Point.Y >= 0)
    {
      num1 = 1;
      num2 = 1;
    }
    else if (Point.X <= 0 && Point.Y <= 0)
    {
      num1 = -1;
      num2 = -1;
    }
    else
    {
      num1 = Point.X > 0 ? 1 : -1;
      num2 = Point.Y > 0 ? 1 : -1;
    }
    // Doubling first keeps the quadrant centre (±h/2, ±h/2) integral, and the sums before the
    // final halving are always even, so the division is exact.
    int num3 = num1 * this.halfRange;
    int num4 = num2 * this.halfRange;
    Point.X = 2 * Point.X - num3;
    Point.Y = 2 * Point.Y - num4;
    if (num1 * num2 >= 0)
    {
      int x = Point.X;
      Point.X = -Point.Y;
      Point.Y = -x;
    }
    else
    {
      int x = Point.X;
      Point.X = Point.Y;
      Point.Y = x;
    }
    Point.X = (Point.X + num3) / 2;
    Point.Y = (Point.Y + num4) / 2;
  }

  /// <summary>
  /// Same reflection as the IntOffset overload, applied to two separate integers.
  /// </summary>
  public void Rotate(ref int X, ref int Y)
  {
    int num1;
    int num2;
    if (X >= 0 && Y >= 0)
    {
      num1 = 1;
      num2 = 1;
    }
    else if (X <= 0 && Y <= 0)
    {
      num1 = -1;
      num2 = -1;
    }
    else
    {
      num1 = X > 0 ? 1 : -1;
      num2 = Y > 0 ? 1 : -1;
    }
    int num3 = num1 * this.halfRange;
    int num4 = num2 * this.halfRange;
    X = 2 * X - num3;
    Y = 2 * Y - num4;
    if (num1 * num2 >= 0)
    {
      int num5 = X;
      X = -Y;
      Y = -num5;
    }
    else
    {
      int num6 = X;
      X = Y;
      Y = num6;
    }
    X = (X + num3) / 2;
    Y = (Y + num4) / 2;
  }

  /// <summary>
  /// Negates both coordinates before reflecting, so a first-quadrant (x,y) becomes (y−h, x−h); for
  /// example, (1,2) with halfRange 7 gives (−5,−6).
  /// </summary>
  public void RotateInverse(ref int X, ref int Y)
  {
    X = X * -1;
    Y = Y * -1;
    this.Rotate(ref X, ref Y);
  }

  /// <summary>
  /// Moves a value by one modulus into −halfRange..halfRange; with modulus 15, 9 becomes −6 and −8
  /// becomes 7. Values more than one modulus away stay outside that range.
  /// </summary>
  public int WrapCoordinate(int D)
  {
    return D <= this.halfRange ? (D < -this.halfRange ? D + this.modulus : D) : D - this.modulus;
  }

  /// <summary>
  /// A negative value gains one modulus, so −6 returns to 9. Inputs from WrapCoordinate land in
  /// 0..maxCoordinate.
  /// </summary>
  public int NormalizeCoordinate(int D) => D >= 0 ? D : D + this.modulus;

  public int GetDepth() => this.depth;

  public int GetModulus() => this.modulus;

  public int GetMaxCoordinate() => this.maxCoordinate;

  public int GetHalfRange() => this.halfRange;

  /// <summary>
  /// Rescales a triple so its magnitudes sum to halfRange. The third entry takes whatever the
  /// truncated first two leave, keeping its original sign, and an all-zero triple becomes
  /// (halfRange, 0, 0). With halfRange 7, (2,−1,1) gives (3,−1,3).
  /// </summary>
  public void NormalizeToRadius(int[] Col)
  {
    long num1 = Math.Abs(Col[0]) + Math.Abs(Col[1]) + Math.Abs(Col[2]);
    if (num1 == 0L)
    {
      Col[0] = this.halfRange;
    }
    else
    {
      // The products are formed in long before dividing, and the division truncates toward zero.
      Col[0] = (int) ((long) Col[0] * (long) this.halfRange / num1);
      Col[1] = (int) ((long) Col[1] * (long) this.halfRange / num1);
      if (Col[2] >= 0)
        Col[2] = this.halfRange - Math.Abs(Col[0]) - Math.Abs(Col[1]);
      else
        Col[2] = -(this.halfRange - Math.Abs(Col[0]) - Math.Abs(Col[1]));
    }
  }

  /// <summary>
  /// A non-negative first component centres (Col[1], Col[2]) on (h, h). A negative one measures the
  /// two swapped magnitudes in from the corner chosen by their signs. With h 7, (3,−1,3) gives
  /// (6,10).
  /// </summary>
  public void ToAxialCoordinates(int[] Col, out int X, out int Y)
  {
    int X1;
    int Y1;
    if (Col[0] >= 0)
    {
      X1 = Col[1] + this.halfRange;
      Y1 = Col[2] + this.halfRange;
    }
    else
    {
      X1 = Col[1] >= 0 ? this.maxCoordinate - Math.Abs(Col[2]) : Math.Abs(Col[2]);
      Y1 = Col[2] >= 0 ? this.maxCoordinate - Math.Abs(Col[1]) : Math.Abs(Col[1]);
    }
    this.FoldBorder(X1, Y1, out X, out Y);
  }

  /// <summary>
  /// Three corners collapse to (max, max), and the far half of each edge is mirrored about the edge
  /// midpoint halfRange; with h 7, (0,10) becomes (0,4).
  /// </summary>
  private void FoldBorder(int X1, int Y1, out int X, out int Y)
  {
    if (X1 == 0 && Y1 == 0 || X1 == 0 && Y1 == this.maxCoordinate || X1 == this.maxCoordinate && Y1 == 0)
    {
      X1 = this.maxCoordinate;
      Y1 = this.maxCoordinate;
    }
    else if (X1 == 0 && Y1 > this.halfRange)
      Y1 = this.halfRange - (Y1 - this.halfRange);
    else if (X1 == this.maxCoordinate && Y1 < this.halfRange)
      Y1 = this.halfRange + (this.halfRange - Y1);
    else if (Y1 == this.maxCoordinate && X1 < this.halfRange)
      X1 = this.halfRange + (this.halfRange - X1);
    else if (Y1 == 0 && X1 > this.halfRange)
      X1 = this.halfRange - (X1 - this.halfRange);
    X = X1;
    Y = Y1;
  }

  public void ProjectFromFloats(Span<float> DSDir, out int X, out int Y)
  {
    double num1 = Math.Abs(DSDir[0]) + Math.Abs(DSDir[1]) + Math.Abs(DSDir[2]);
    double[] numArray = new double[3];
    // Directions whose magnitude sum is at most 1e-6 fall back to (1,0,0).
    if (num1 > 1E-06)
    {
      double num2 = 1.0 / num1;
      numArray[0] = (double) DSDir[0] * num2;
      numArray[1] = (double) DSDir[1] * num2;
      numArray[2] = (double) DSDir[2] * num2;
    }
    else
    {
      numArray[0] = 1.0;
      numArray[1] = 0.0;
      numArray[2] = 0.0;
    }
    // Floor(x+0.5) rounds half up. With h 7, direction (0.3,0.3,0.4) gives (2,2) and a remainder
    // of 3, which maps to (9,10).
    int[] Col = new int[3]
    {
      (int) Math.Floor(numArray[0] * (double) this.halfRange + 0.5),
      (int) Math.Floor(numArray[1] * (double) this.halfRange + 0.5),
      0
    };
    Col[2] = this.halfRange - Math.Abs(Col[0]) - Math.Abs(Col[1]);
    // Rounding can push the first two magnitudes past halfRange, and the excess is then taken from
    // Col[1] toward zero. For example, (0.5,0.5,0) with h 7 rounds to (4,4) with remainder −1, so
    // Col[1] becomes 3.
    if (Col[2] < 0)
    {
      if (Col[1] > 0)
        Col[1] += Col[2];
      else
        Col[1] -= Col[2];
      Col[2] = 0;
    }
    // The third entry is a non-negative remainder up to this point, so the direction's Z sign is
    // applied only here.
    if (numArray[2] < 0.0)
      Col[2] *= -1;
    this.ToAxialCoordinates(Col, out X, out Y);
  }
}
