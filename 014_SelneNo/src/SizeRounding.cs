/// <summary>
/// Rounds both dimensions of a size to whole numbers after passing each through MathHelper.aodo.
/// </summary>
internal static class SizeRounding {
	public static System.Drawing.SizeF RoundSize(System.Drawing.SizeF size) {
		return new System.Drawing.SizeF(RoundValue(size.Width), RoundValue(size.Height));
	}

	private static float RoundValue(float value) {
		// Math.Round rounds half to even, so 2.5 becomes 2.
		return (float) System.Math.Round(MathHelper.aodo(value));
	}
}
