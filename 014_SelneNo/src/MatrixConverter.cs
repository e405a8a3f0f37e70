using SelneNo;
using System;

internal static class MatrixConverter
{
    /// <summary>
    /// Converts a matrix to its transform matrix equivalent.
    /// </summary>
    /// <param name="value">The matrix.</param>
    /// <returns>Converted <see cref="TransformMatrix"/>.</returns>
    public static TransformMatrix ToTransform(Matrix value)
    {
        return new TransformMatrix(value.M11, value.M12, value.M21, value.M22, value.M31, value.M32);
    }

    /// <summary>
    /// Processes the matrix to avoid some artifacts when rendering.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="isNoDivByZeroRendering">if set to <c>true</c> [no DivByZero rendering].</param>
    public static TransformMatrix RoundScale(TransformMatrix value, bool isNoDivByZeroRendering)
    {
        var isNeverEnabled = RuntimePlatform.IsNeverEnabled();
        var scaleX = (isNoDivByZeroRendering && !isNeverEnabled) ? ((float)Math.Round(value.M11, 5)) : value.M11;
        var scaleY = (isNoDivByZeroRendering && !isNeverEnabled) ? ((float)Math.Round(value.M22, 5)) : value.M22;
        return new TransformMatrix(scaleX == 0f && value.M12 == 0f ? 1f : scaleX, value.M12, value.M21, scaleY == 0f && value.M21 == 0f ? 1f : scaleY, value.M31, value.M32);
    }
}
