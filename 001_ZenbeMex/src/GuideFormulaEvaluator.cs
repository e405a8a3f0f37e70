/*
 * Evaluates one guide formula over three integer operands, rounding double-valued cases through
 * MathUtils.brwv, and throws ArgumentOutOfRangeException for any other formula value.
 */
using System;

internal static class GuideFormulaEvaluator
{
  internal static int EvaluateFormula(GuideFormulaType formula, int a, int b, int c)
  {
    switch (formula)
    {
      case GuideFormulaType.sum:
        // 10, 5, 3 gives 12.
        return a + b - c;
      case GuideFormulaType.product:
        // Computes in double so a * b cannot overflow int, and returns a unchanged when c is zero;
        // 3, 5, 2 gives 7.5 before brwv.
        return c != 0 ? MathUtils.brwv((double) a * (double) b / c) : a;
      case GuideFormulaType.mid:
        // Integer division truncates toward zero: 3 and 4 give 3.
        return (a + b) / 2;
      case GuideFormulaType.abs:
        return Math.Abs(a);
      case GuideFormulaType.min:
        return Math.Min(a, b);
      case GuideFormulaType.max:
        return Math.Max(a, b);
      case GuideFormulaType.@if:
        // A positive a selects b; zero or negative selects c.
        return a <= 0 ? c : b;
      case GuideFormulaType.mod:
        // Length of the vector (a, b, c): 3, 4, 0 gives 5.
        return MathUtils.brwv(Math.Sqrt((double) a * (double) a + (double) b * (double) b + (double) c * (double) c));
      case GuideFormulaType.atan2:
        return MathUtils.brwv(MathUtil.adyg(Math.Atan2((double) b, (double) a)) * 65536.0);
      case GuideFormulaType.sin:
        // b is divided by 65536 before MathUtil.adyf.
        return MathUtils.brwv(a * Math.Sin(MathUtil.adyf((double) (b / 65536f))));
      case GuideFormulaType.cos:
        return MathUtils.brwv(a * Math.Cos(MathUtil.adyf((double) (b / 65536f))));
      case GuideFormulaType.cosatan2:
        return MathUtils.brwv(a * Math.Cos(Math.Atan2((double) c, (double) b)));
      case GuideFormulaType.sinatan2:
        return MathUtils.brwv(a * Math.Sin(Math.Atan2((double) c, (double) b)));
      case GuideFormulaType.sqrt:
        // 10 gives 3.
        return MathUtils.brwv(Math.Floor(Math.Sqrt((double) a)));
      case GuideFormulaType.sumangle:
        // b and c are scaled by 65536 but a is not: 0, 1, 0 gives 65536.
        return a + b * 65536 - c * 65536;
      case GuideFormulaType.ellipse:
        // When a is zero the result is c.
        return MathUtils.brwv(c * Math.Sqrt(1.0 - Math.Pow((double) a / (double) b, 2.0)));
      case GuideFormulaType.tan:
        return MathUtils.brwv(a * Math.Tan(MathUtil.adyf((double) (b / 65536f))));
      default:
        throw new ArgumentOutOfRangeException(StringTable.cgza(1247280120), string.Format(StringTable.cgza(1247280117), (object) formula));
    }
  }
}
