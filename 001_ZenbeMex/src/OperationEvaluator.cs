/// <summary>
/// Applies one ChoiceSetNine formula to three ints. Non-linear cases compute in double and round
/// back through NumberRounding.ToInt, and an unknown kind throws ArgumentOutOfRangeException.
/// </summary>
internal static class OperationEvaluator
{
	internal static int Evaluate(ChoiceSetNine type,
		int v0, int v1, int v2)
	{
		switch (type)
		{
			case ChoiceSetNine.Sum:
				{
					return
						v0 +
						v1 -
						v2;
				}
			case ChoiceSetNine.Product:
				{
					// A zero divisor returns v0 unchanged. The product is taken in double, so v0 *
					// v1 cannot overflow int; for example, 3, 5, 2 gives ToInt(7.5).
					return
						(v2 != 0) ?
						NumberRounding.ToInt(
							(double)v0 *
							v1 / v2) :
						v0;
				}
			case ChoiceSetNine.Mid:
				{
					// Integer division truncates toward zero: (3 + 4) / 2 = 3, and (-3 + -4) / 2 =
					// -3.
					return (v0 + v1) / 2;
				}
			case ChoiceSetNine.Abs:
				{
					// Math.Abs throws OverflowException for int.MinValue.
					return System.Math.Abs(v0);
				}
			case ChoiceSetNine.Min:
				{
					return System.Math.Min(v0, v1);
				}
			case ChoiceSetNine.Max:
				{
					return System.Math.Max(v0, v1);
				}
			case ChoiceSetNine.If:
				{
					// Zero does not count as positive, so v0 = 0 picks v2.
					return v0 > 0 ? v1 : v2;
				}
			case ChoiceSetNine.Mod:
				{
					// Length of the vector (v0, v1, v2); for example, 3, 4, 0 gives 5.
					return NumberRounding.ToInt(
						System.Math.Sqrt((double)v0 * v0 + (double)v1 * v1 + (double)v2 * v2));
				}
			case ChoiceSetNine.Atan2:
				{
					return NumberRounding.ToInt(
						MathUtil.efpi(
							System.Math.Atan2(v1, v0)) *
							65536d);
				}
			case ChoiceSetNine.Sin:
				{
					return NumberRounding.ToInt(
						v0 * System.Math.Sin(
							MathUtil.efph(v1 / 65536f)));
				}
			case ChoiceSetNine.Cos:
				{
					return NumberRounding.ToInt(
						v0 * System.Math.Cos(
							MathUtil.efph(v1 / 65536f)));
				}
			case ChoiceSetNine.CosAtan2:
				{
					return NumberRounding.ToInt(
						v0 * System.Math.Cos(System.Math.Atan2(v2, v1)));
				}
			case ChoiceSetNine.SinAtan2:
				{
					return NumberRounding.ToInt(
						v0 * System.Math.Sin(System.Math.Atan2(v2, v1)));
				}
			case ChoiceSetNine.Sqrt:
				{
					return NumberRounding.ToInt(System.Math.Floor(System.Math.Sqrt(v0)));
				}
			case ChoiceSetNine.SumAngle:
				{
					// Same as v0 + (v1 - v2) * 65536; for example, 10, 1, 0 gives 65546.
					return v0 + v1 * 65536 - v2 * 65536;
				}
			case ChoiceSetNine.Ellipse:
				{
					// When |v0| exceeds |v1|, the square root is taken of a negative number and
					// gives NaN before ToInt.
					return NumberRounding.ToInt(
						v2 * System.Math.Sqrt(
							1 - System.Math.Pow(v0 / (double)v1, 2)));
				}
			case ChoiceSetNine.Tan:
				{
					return NumberRounding.ToInt(
						v0 * System.Math.Tan(
							MathUtil.efph(v1 / 65536f)));
				}
			default:
				{
					throw new System.ArgumentOutOfRangeException(
						StringTable2.Lookup(-2076760695), string.Format(
						StringTable2.Lookup(-2076760698), type));
				}
		}
	}
}
