/*
 * Checks a RotateFlip value against the sixteen combinations of rotation (none, 90, 180 or 270)
 * and flip (none, X, Y or XY) listed in the switch. A listed value is returned unchanged, and any
 * other value raises NotSupportedException. Code that calls Normalize can rely on the result being
 * one of those listed combinations.
 */
using System;

/// <summary>
/// Provides normalization of <see cref="RotateFlip"/> values.
/// </summary>
internal static class RotateFlipNormalizer
{
    /// <summary>
    /// Returns the supported <see cref="RotateFlip"/> value that matches the given one.
    /// </summary>
    /// <param name="value">The <see cref="RotateFlip"/> value to convert.</param>
    /// <exception cref="NotSupportedException">The value is not a known rotate-flip value.</exception>
    public static RotateFlip Normalize(RotateFlip value)
    {
        // The switch works as an allow-list: each case returns its own label, so a valid input
        // comes back identical. For example, Rotate90FlipX yields Rotate90FlipX.
        switch (value)
        {
            case RotateFlip.Rotate180FlipNone:
            {
                return RotateFlip.Rotate180FlipNone;
            }

            case RotateFlip.Rotate180FlipX:
            {
                return RotateFlip.Rotate180FlipX;
            }

            case RotateFlip.Rotate180FlipXY:
            {
                return RotateFlip.Rotate180FlipXY;
            }

            case RotateFlip.Rotate180FlipY:
            {
                return RotateFlip.Rotate180FlipY;
            }

            case RotateFlip.Rotate270FlipNone:
            {
                return RotateFlip.Rotate270FlipNone;
            }

            case RotateFlip.Rotate270FlipX:
            {
                return RotateFlip.Rotate270FlipX;
            }

            case RotateFlip.Rotate270FlipXY:
            {
                return RotateFlip.Rotate270FlipXY;
            }

            case RotateFlip.Rotate270FlipY:
            {
                return RotateFlip.Rotate270FlipY;
            }

            case RotateFlip.Rotate90FlipNone:
            {
                return RotateFlip.Rotate90FlipNone;
            }

            case RotateFlip.Rotate90FlipX:
            {
                return RotateFlip.Rotate90FlipX;
            }

            case RotateFlip.Rotate90FlipXY:
            {
                return RotateFlip.Rotate90FlipXY;
            }

            case RotateFlip.Rotate90FlipY:
            {
                return RotateFlip.Rotate90FlipY;
            }

            // The identity transform, with no rotation and no flip, is accepted like any other
            // listed combination and is returned as is.
            case RotateFlip.RotateNoneFlipNone:
            {
                return RotateFlip.RotateNoneFlipNone;
            }

            case RotateFlip.RotateNoneFlipX:
            {
                return RotateFlip.RotateNoneFlipX;
            }

            case RotateFlip.RotateNoneFlipXY:
            {
                return RotateFlip.RotateNoneFlipXY;
            }

            case RotateFlip.RotateNoneFlipY:
            {
                return RotateFlip.RotateNoneFlipY;
            }
        }

        // Reached only when no case matched, such as an integer cast to RotateFlip that is not one
        // of the listed members; no value is returned then.
        throw new NotSupportedException();
    }
}
