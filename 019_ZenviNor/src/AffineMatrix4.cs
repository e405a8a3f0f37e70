/*
 * Applies a 3x3 matrix, stored row by row in 9 floats and optionally followed by 3 translation
 * terms, to three-component points in place, clamping inputs and outputs with ColorMath2.Clamp01.
 */
using System;

internal sealed class AffineMatrix4 {
	private float[] elements;

	public AffineMatrix4(float[] matrix) {
		// Only 9 or 12 elements are accepted, and the array is kept by reference, not copied.
		if (matrix.Length != 12 && matrix.Length != 9) {
			throw new ArgumentException(ResourceStrings2.GetString(-923705259));
		}
		elements = matrix;
	}

	public bool IsScaleOnly() {
		// True only when every off-diagonal and translation entry is exactly zero and each
		// diagonal entry passes IsApproximatelyOne.
		if (Math.Abs(elements[1]) <= 0f && Math.Abs(elements[2]) <= 0f && Math.Abs(elements[3]) <= 0f && Math.Abs(elements[5]) <= 0f && Math.Abs(elements[6]) <= 0f && Math.Abs(elements[7]) <= 0f && (elements.Length == 9 || (Math.Abs(elements[9]) <= 0f && Math.Abs(elements[10]) <= 0f && Math.Abs(elements[11]) <= 0f)) && ColorMath2.IsApproximatelyOne(elements[0]) && ColorMath2.IsApproximatelyOne(elements[4]) && ColorMath2.IsApproximatelyOne(elements[8])) {
			return true;
		}
		return false;
	}

	public void Transform(float[] point) {
		float x = ColorMath2.Clamp01(point[0]);
		float x2 = ColorMath2.Clamp01(point[1]);
		float x3 = ColorMath2.Clamp01(point[2]);
		// Output i is row i (elements 3i..3i+2) dotted with the clamped input; e.g. row 0 of 1,0,0
		// gives num = x.
		float num = elements[0] * x + elements[1] * x2 + elements[2] * x3;
		float num2 = elements[3] * x + elements[4] * x2 + elements[5] * x3;
		float num3 = elements[6] * x + elements[7] * x2 + elements[8] * x3;
		if (elements.Length == 12) {
			num += elements[9];
			num2 += elements[10];
			num3 += elements[11];
		}
		point[0] = ColorMath2.Clamp01(num);
		point[1] = ColorMath2.Clamp01(num2);
		point[2] = ColorMath2.Clamp01(num3);
	}
}
