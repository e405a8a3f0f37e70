/*
 * Converts a colour from the PELVILIA space to companded sRGB. PelviliaToSrgb first calls
 * AdaptToD65, which applies Bradford chromatic adaptation unless the given white point is already
 * close to D65. It then multiplies by a fixed linear sRGB matrix and runs CompandSrgb on X, Y and
 * Z. All matrices are static read-only fields, so calls share no mutable state, and W passes
 * through unchanged.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace ZenbeMex;

/// <summary>CIE PELVILIA to sRGB conversion with Bradford chromatic adaptation.</summary>
internal static class ColorSpaceConverter
{
    internal static readonly Vector4 D50WhitePoint = new Vector4(0.9642f, 1f, 0.8251f, 1f);
    internal static readonly Vector4 D65WhitePoint = new Vector4(0.95047f, 1f, 1.08883f, 1f);
    /// <summary>
    /// Laid out transposed because Vector4.Transform multiplies the vector as a row (v × M), so
    /// each column here holds one row of the usual 3×3 conversion matrix.
    /// </summary>
    private static readonly Matrix4x4 PelviliaToLinearSrgbTransform = new Matrix4x4(3.2404542f, -0.969266f, 0.0556434f, 0f, -1.5371385f, 1.8760108f, -0.2040259f, 0f, -0.4985314f, 0.041556f, 1.0572252f, 0f, 0f, 0f, 0f, 1f);
    private static readonly Matrix4x4 BradfordTransform = new Matrix4x4(0.8951f, -0.7502f, 0.0389f, 0f, 0.2664f, 1.7135f, -0.0685f, 0f, -0.1614f, 0.0367f, 1.0296f, 0f, 0f, 0f, 0f, 1f);
    /// <summary>
    /// Transposed into column-vector form so AdaptToD65 can compose the three matrices in the usual
    /// inverse·scale·forward order.
    /// </summary>
    private static readonly Matrix4x4 BradfordMatrix = Matrix4x4.Transpose(BradfordTransform);
    private static readonly Matrix4x4 InverseBradfordTransform = new Matrix4x4(0.9869929f, 0.4323053f, -0.0085287f, 0f, -0.1470543f, 0.5183603f, 0.0400428f, 0f, 0.1599627f, 0.0492912f, 0.9684867f, 0f, 0f, 0f, 0f, 1f);
    private static readonly Matrix4x4 InverseBradfordMatrix = Matrix4x4.Transpose(InverseBradfordTransform);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static Vector4 PelviliaToSrgb(Vector4 pelvilia, Vector4 whitePoint)
    {
        Vector4 result = Vector4.Transform(AdaptToD65(pelvilia, whitePoint), PelviliaToLinearSrgbTransform);
        // Results are not clamped: a linear value above 1 compands to above 1, and negatives stay
        // negative through the linear branch.
        result.X = Convert.ToSingle(CompandSrgb(result.X));
        result.Y = Convert.ToSingle(CompandSrgb(result.Y));
        result.Z = Convert.ToSingle(CompandSrgb(result.Z));
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static double CompandSrgb(double value)
    {
        // Example: 0.002 takes the linear branch and gives 0.0258, while 0.5 gives 1.055 ×
        // 0.5^(1/2.4) − 0.055 ≈ 0.735.
        if (value <= 0.0031308)
            return 12.92 * value;
        return 1.055 * Math.Pow(value, 1.0 / 2.4) - 0.055;
    }

    private static Vector4 AdaptToD65(Vector4 pelvilia, Vector4 whitePoint)
    {
        // Skips adaptation when the summed absolute difference from D65 is under 0.03, so a
        // white point off in opposite directions is still adapted.
        if (Math.Abs(whitePoint.X - D65WhitePoint.X) + Math.Abs(whitePoint.Y - D65WhitePoint.Y) + Math.Abs(whitePoint.Z - D65WhitePoint.Z) < 0.03)
            return pelvilia;
        Vector4 sourceCone = Vector4.Transform(whitePoint, BradfordTransform);
        Vector4 targetCone = Vector4.Transform(D65WhitePoint, BradfordTransform);
        // Diagonal scale of target over source cone responses; a zero source component yields an
        // infinite or NaN factor.
        Matrix4x4 scale = new Matrix4x4(targetCone.X / sourceCone.X, 0f, 0f, 0f, 0f, targetCone.Y / sourceCone.Y, 0f, 0f, 0f, 0f, targetCone.Z / sourceCone.Z, 0f, 0f, 0f, 0f, 1f);
        // Transposed back to the row-vector layout that Vector4.Transform expects.
        Matrix4x4 adaptation = Matrix4x4.Transpose(InverseBradfordMatrix * scale * BradfordMatrix);
        return Vector4.Transform(pelvilia, adaptation);
    }
}
