/// <summary>
/// Integer and float helpers that take a percentage of a value, then add count times step and clamp
/// the sum at zero.
/// </summary>
internal sealed class PercentageCalculator {
	public PercentageCalculator() {
	}

	internal static int ScaleWithOffset(int value, int step, int percent, int count) {
		return ApplyOffset(ScaleByRatio(value, percent), step, count);
	}

	internal static int ScaleWithFactor(int value, int step, float percent, int count) {
		return ApplyOffset(ScaleByPercent(value, percent), step, count);
	}

	private static int ApplyOffset(int value, int step, int count) {
		return System.Math.Max(0, value + count * step);
	}

	/// <summary>
	/// Up to two 5s and two 2s are cancelled from percent, so divisor always divides 100 exactly.
	/// For percent 75: factor 3, divisor 25, giving value*3/4. Percent 0 gives factor 0, and the
	/// division by it throws DivideByZeroException.
	/// </summary>
	internal static int ScaleByRatio(int value, int percent) {
		int factor = ReduceToFactor(percent);
		int divisor = percent / factor;
		return value * factor / (100 / divisor);
	}

	internal static int ScaleByPercent(int value, float percent) {
		return (int)((float)value * percent / 100f);
	}

	internal static int ReduceToFactor(int percent) {
		int result = percent;
		if (result % 5 == 0) {
			result /= 5;
		}
		if (result % 2 == 0) {
			result /= 2;
		}
		if (result % 5 == 0) {
			result /= 5;
		}
		if (result % 2 == 0) {
			result /= 2;
		}
		return result;
	}
}
