/*
 * Finds the real roots of polynomials up to degree four, with coefficients stored lowest power
 * first. SolveRoots trims near-zero leading terms through GetDegree, then applies the linear
 * formula or the quadratic, cubic or quartic solver; the quartic solver first solves a resolvent
 * cubic. Values within Tolerance of zero are snapped to zero, so borderline cases take the
 * repeated-root branch.
 */
using System;

internal sealed class PolynomialSolver
{
  /// <summary>
  /// Threshold below which coefficients, discriminants and similar values count as zero.
  /// </summary>
  private const double Tolerance = 9.999999974752427E-07;

  /// <summary>
  /// Index i holds the coefficient of x^i.
  /// </summary>
  private readonly double[] coefficients;

  /// <summary>
  /// a is the highest-power coefficient, so (1, -3, 2) stores [2, -3, 1].
  /// </summary>
  internal PolynomialSolver(double a, double b, double c)
  {
    coefficients = new double[2 + 1];
    coefficients[0] = c;
    coefficients[1] = b;
    coefficients[2] = a;
  }

  internal PolynomialSolver(double a, double b, double c, double d)
  {
    coefficients = new double[3 + 1];
    coefficients[0] = d;
    coefficients[1] = c;
    coefficients[2] = b;
    coefficients[3] = a;
  }

  internal PolynomialSolver(double a, double b, double c, double d, double e)
  {
    coefficients = new double[4 + 1];
    coefficients[0] = e;
    coefficients[1] = d;
    coefficients[2] = c;
    coefficients[3] = b;
    coefficients[4] = a;
  }


  /// <summary>
  /// Degree 0 gives no roots even for a nonzero constant; degree 1 returns -c0/c1.
  /// </summary>
  internal double[] SolveRoots()
  {
    switch (GetDegree())
    {
      case 0:
        return new double[0];
      case 1:
        return new[] { -1 * coefficients[0] / coefficients[1] };
      case 2:
        return GetRootsForQuadraticEquation();
      case 3:
        return GetRootsForThirdDegreeEquation();
      case 4:
        return GetRootsForFourthDegreeEquation();
      default:
        throw new NotSupportedException("Evaluating roots of that degree is not supported");
    }
  }

  /// <summary>
  /// Walks down from the highest power and overwrites near-zero leading coefficients with 0, so it
  /// changes the stored array; if every coefficient is near zero it returns 0.
  /// </summary>
  internal int GetDegree()
  {
    for (int index = coefficients.Length - 1; index > -1; index--)
    {
      if (System.Math.Abs(coefficients[index]) < Tolerance)
      {
        coefficients[index] = 0;
      }
      else
      {
        return index;
      }
    }
    return 0;
  }

  private double[] GetRootsForQuadraticEquation()
  {
    double c, b, a, dis;
    double[] roots = new double[0];
    a = coefficients[2];
    b = coefficients[1] / a;
    c = coefficients[0] / a;
    // Normalised to monic: x^2 - 3x + 2 gives dis 9 - 8 = 1 and roots 2 and 1. A dis below
    // -Tolerance gives an empty array.
    dis = b * b - 4 * c;
    if (System.Math.Abs(dis) <= Tolerance)
    {
      dis = 0;
    }
    if (dis > 0.0)
    {
      double e = System.Math.Sqrt(dis);
      roots = new[] { 0.5 * (-b + e), 0.5 * (-b - e) };
    }
    else if (dis == 0.0)
    {
      roots = new[] { 0.5 * -b };
    }
    return roots;
  }

  /// <summary>
  /// Divides by the leading coefficient; f and poww are then p and q of the depressed cubic, and
  /// dis is q^2/4 + p^3/27. For x^3 - 6x^2 + 11x - 6, f is -1, poww is 0 and dis is -1/27, so the
  /// trigonometric branch gives 3, 1 and 2.
  /// </summary>
  private double[] GetRootsForThirdDegreeEquation()
  {
    double dis, f, d, e, t2, t1, a, b, c;
    double[] roots;
    a = coefficients[3];
    b = coefficients[2] / a;
    c = coefficients[1] / a;
    d = coefficients[0] / a;
    f = (3 * c - b * b) / 3.0;
    double poww = (2 * b * b * b - 9 * c * b + 27 * d) / 27;
    double b_2 = b / 3.0;
    dis = poww * poww / 4.0 + f * f * f / 27.0;
    e = poww / 2.0;
    if (System.Math.Abs(dis) <= Tolerance)
    {
      dis = 0;
    }
    if (dis > 0.0)
    {
      double sq = System.Math.Sqrt(dis);
      t2 = -e + sq;
      // Math.Pow returns NaN for a negative base with this exponent, so the sign is handled
      // outside the cube root.
      if (t2 >= 0.0)
      {
        t1 = System.Math.Pow(t2, 1.0 / 3.0);
      }
      else
      {
        t1 = -System.Math.Pow(-t2, 1.0 / 3.0);
      }
      t2 = -e - sq;
      if (t2 >= 0.0)
      {
        t1 += System.Math.Pow(t2, 1.0 / 3.0);
      }
      else
      {
        t1 -= System.Math.Pow(-t2, 1.0 / 3.0);
      }
      roots = new[] { t1 - b_2 };
    }
    else if (dis < 0)
    {
      double d5 = System.Math.Sqrt(-f / 3.0);
      double th = System.Math.Atan2(System.Math.Sqrt(-dis), -e) / 3.0;
      double cos = System.Math.Cos(th);
      double sin = System.Math.Sin(th);
      double tr3;
      tr3 = System.Math.Sqrt(3.0);
      roots = new[] { 2.0 * d5 * cos - b_2, -d5 * (cos + tr3 * sin) - b_2, -d5 * (cos - tr3 * sin) - b_2 };
    }
    else
    {
      // When dis is zero, the double root -t1 - b/3 is listed only once.
      if (e >= 0)
      {
        t1 = -System.Math.Pow(e, 1.0 / 3.0);
      }
      else
      {
        t1 = System.Math.Pow(-e, 1.0 / 3.0);
      }
      roots = new[] { 2.0 * t1 - b_2, -t1 - b_2 };
    }
    return roots;
  }

  /// <summary>
  /// Normalises to monic form, takes the first root m of the resolvent cubic and sets hh = e^2/4 -
  /// f + m; a negative hh gives no roots. For x^4 - 5x^2 + 4, m is 4 and hh is 9, so GetRootsFor
  /// returns 2, 1, -2 and -1.
  /// </summary>
  private double[] GetRootsForFourthDegreeEquation()
  {
    double e, f, g, h;
    double[] roots = new double[0];
    h = coefficients[4];
    e = coefficients[3] / h;
    f = coefficients[2] / h;
    g = coefficients[1] / h;
    double k = coefficients[0] / h;
    // The resolvent is monic and bypasses GetDegree, so its solver divides by a leading
    // coefficient of 1.
    PolynomialSolver solver = new PolynomialSolver(1.0, -1.0 * f, e * g - 4.0 * k, -1.0 * e * e * k + 4.0 * f * k - g * g);
    double m = solver.GetRootsForThirdDegreeEquation()[0];
    double hh = e * e / 4.0 - f + m;
    if (System.Math.Abs(hh) <= Tolerance)
    {
      hh = 0;
    }
    if (hh > 0)
    {
      roots = GetRootsFor(e, f, g, hh);
    }
    else
    {
      if (hh < 0)
      {
        return roots;
      }
      else
      {
        roots = inner(e, f, k, m);
      }
    }
    return roots;
  }

  /// <summary>
  /// Handles an hh of zero: x becomes 2*sqrt(l^2 - 4c), and each of y + x and y - x at or above
  /// -Tolerance adds a pair of roots -a/4 ± sqrt/2.
  /// </summary>
  private static double[] inner(double a, double b, double c, double l)
  {
    double[] roots = new double[0];
    double x = l * l - 4.0 * c;
    if (x >= -1.0 * Tolerance)
    {
      if (x < 0)
      {
        x = 0;
      }
      x = 2.0 * System.Math.Sqrt(x);
      double y = 3.0 * a * a / 4.0 - 2.0 * b;
      // Sized to the roots found, e.g. both branches at or above -Tolerance give four.
      roots = new double[(y + x >= -Tolerance ? 2 : 0) + (y - x >= -Tolerance ? 2 : 0)];
      int i = 0;
      if (y + x >= -Tolerance)
      {
        double s1 = System.Math.Sqrt(System.Math.Max(0.0, y + x));
        roots[i++] = -a / 4.0 + s1 / 2;
        roots[i++] = -a / 4.0 - s1 / 2;
      }
      if (y - x >= -Tolerance)
      {
        double s2 = System.Math.Sqrt(System.Math.Max(0.0, y - x));
        roots[i++] = -a / 4.0 + s2 / 2;
        roots[i++] = -a / 4.0 - s2 / 2;
      }
    }
    return roots;
  }

  /// <summary>
  /// Handles hh above zero with x = sqrt(l); a zero o1 or o yields its pair with equal values, so
  /// repeated roots appear as duplicates.
  /// </summary>
  private static double[] GetRootsFor(double a, double b, double c, double l)
  {
    double x = Math.Sqrt(l);
    double y = 3.0 * a * a / 4.0 - x * x - 2.0 * b;
    double z = (4.0 * a * b - 8.0 * c - a * a * a) / (4.0 * x);
    double o1 = y + z;
    double o2 = y - z;
    double o = o2;
    if (System.Math.Abs(o1) <= Tolerance)
    {
      o1 = 0;
    }
    if (System.Math.Abs(o) <= Tolerance)
    {
      o = 0;
    }
    double[] roots = new double[(o1 >= 0 ? 2 : 0) + (o >= 0 ? 2 : 0)];
    int i = 0;
    if (o1 >= 0)
    {
      double s1 = System.Math.Sqrt(o1);
      roots[i++] = -a / 4.0 + (x + s1) / 2.0;
      roots[i++] = -a / 4.0 + (x - s1) / 2.0;
    }
    if (o >= 0)
    {
      double s2 = System.Math.Sqrt(o);
      roots[i++] = -a / 4.0 + (-x - s2) / 2.0;
      roots[i++] = -a / 4.0 + (s2 - x) / 2.0;
    }
    return roots;
  }
}
