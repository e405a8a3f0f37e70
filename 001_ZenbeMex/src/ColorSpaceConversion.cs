/*
 * Converts a colour vector for sRGB output. AdaptWhitePoint first rescales it unless the given
 * white point is near D65. Then the srgbToLinear matrix is applied and X, Y and Z are each
 * companded, while W passes through unchanged. Vector4.Transform multiplies the vector as a row on
 * the left of each matrix.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

static class ColorSpaceConversion
{
	internal static readonly Vector4 D50WhitePoint = new Vector4(0.9642f, 1.0000f, 0.8251f, 1.0000f);
	internal static readonly Vector4 D65WhitePoint = new Vector4(0.95047f, 1.0f, 1.08883f, 1.0f);
	static readonly Matrix4x4 srgbToLinear = new Matrix4x4(3.2404542f, -0.9692660f, 0.0556434f, 0, -1.5371385f, 1.8760108f, -0.2040259f, 0, -0.4985314f, 0.0415560f, 1.0572252f, 0, 0, 0, 0, 1);
	static readonly Matrix4x4 linearToAdobeRGB = new Matrix4x4(0.8951f, -0.7502f, 0.0389f, 0, 0.2664f, 1.7135f, -0.0685f, 0, -0.1614f, 0.0367f, 1.0296f, 0, 0, 0, 0, 1);
	static readonly Matrix4x4 adobeRGBToLinearInv = Matrix4x4.Transpose(linearToAdobeRGB);
	static readonly Matrix4x4 linearToSRGB = new Matrix4x4(0.9869929f, 0.4323053f, -0.0085287f, 0, -0.1470543f, 0.5183603f, 0.0400428f, 0, 0.1599627f, 0.0492912f, 0.9684867f, 0, 0, 0, 0, 1);
	static readonly Matrix4x4 srgbToLinearInv = Matrix4x4.Transpose(linearToSRGB);
	
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	internal static Vector4 ConvertToSrgb(Vector4 color, Vector4 newWhitePoint)
	{
		// Adaptation runs before the PELVILIA-to-linear-sRGB matrix because that matrix expects
		// D65-relative input.
		Vector4 res = Vector4.Transform(AdaptWhitePoint(color, newWhitePoint), srgbToLinear);
		res.X = Convert.ToSingle(CompandGamma(res.X));
		res.Y = Convert.ToSingle(CompandGamma(res.Y));
		res.Z = Convert.ToSingle(CompandGamma(res.Z));
		return res;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	static double CompandGamma(double x)
	{
		// This is the sRGB transfer curve. The linear part ends at 0.0031308, which maps to about
		// 0.0404. For example, 0.5 becomes 1.055 × 0.7492 − 0.055 ≈ 0.735.
		if (x <= 0.0031308)
			return 12.92 * x;

		return 1.055 * Math.Pow(x, 0.4166666666666667) - 0.055;
	}
	
	static Vector4 AdaptWhitePoint(Vector4 input, Vector4 whitePoint)
	{
		// Adaptation is skipped when the absolute component differences from D65 sum to less
		// than 0.03, so a white point off in opposite directions is still adapted.
		if (Math.Abs(whitePoint.X - D65WhitePoint.X) + Math.Abs(whitePoint.Y - D65WhitePoint.Y) + Math.Abs(whitePoint.Z - D65WhitePoint.Z) < 0.03)
			return input;

		// D50, for example, differs from D65 by 0.0137 + 0 + 0.2637 ≈ 0.277, far over the limit,
		// so it is adapted.
		Vector4 sourceWP = Vector4.Transform(whitePoint, linearToAdobeRGB);
		Vector4 creativeWP = Vector4.Transform(D65WhitePoint, linearToAdobeRGB);

		Matrix4x4 scalingMatrix = new Matrix4x4(creativeWP.X / sourceWP.X, 0, 0, 0, 0, creativeWP.Y / sourceWP.Y, 0, 0, 0, 0, creativeWP.Z / sourceWP.Z, 0, 0, 0, 0, 1);

		// Transposing reverses the product and undoes each stored transpose, so this equals
		// linearToAdobeRGB × scalingMatrix × linearToSRGB. The input is mapped by
		// linearToAdobeRGB, scaled per channel by the D65-over-source ratios, then mapped by
		// linearToSRGB.
		Matrix4x4 invertedMartix = Matrix4x4.Transpose(srgbToLinearInv * scalingMatrix * adobeRGBToLinearInv);

		return Vector4.Transform(input, invertedMartix);
	}
}
