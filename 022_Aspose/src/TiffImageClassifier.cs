/*
 * Sorts TiffOptions into an image kind of ceg. Only the Baseline file standard is examined:
 * photometric, compression and bits per sample are tested in order for bilevel, grayscale, palette
 * and RGB. Anything else, including every non-baseline option set, gives ceg.Unknown.
 */
using System;

using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;

/// <summary>
/// Detects the baseline TIFF image kind described by TIFF options.
/// </summary>
internal static class TiffImageClassifier
{
    /// <summary>
    /// Resolves the baseline image kind of the options.
    /// </summary>
    /// <param name="options">The TIFF options.</param>
    /// <returns>The image kind.</returns>
    public static ceg ResolveImageKind(TiffOptions options)
    {
        if (options == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109701031));
        }

        if (options.FileStandard == TiffFileStandards.Baseline)
        {
            TiffPhotometrics photometric = options.Photometric;
            TiffCompressions compression = options.Compression;
            ushort[] bitsPerSample = options.BitsPerSample;

            bool isGrayscale = photometric == TiffPhotometrics.MinIsWhite || photometric == TiffPhotometrics.MinIsBlack;
            bool isPlainOrPackbits = compression == TiffCompressions.None || compression == TiffCompressions.Packbits;

            // Only this 1-bit case also accepts CcittRle compression. BitsPerSample is read only
            // after the photometric and compression checks pass.
            if (isGrayscale
                && (isPlainOrPackbits || compression == TiffCompressions.CcittRle)
                && bitsPerSample.Length == 1
                && bitsPerSample[0] == 1)
            {
                return ceg.Bilevel;
            }

            // Gray images here need one sample of 4 or 8 bits.
            if (isGrayscale
                && isPlainOrPackbits
                && bitsPerSample.Length == 1
                && (bitsPerSample[0] == 4 || bitsPerSample[0] == 8))
            {
                return ceg.Grayscale;
            }

            if (photometric == TiffPhotometrics.Palette
                && isPlainOrPackbits
                && bitsPerSample.Length == 1
                && (bitsPerSample[0] == 4 || bitsPerSample[0] == 8))
            {
                return ceg.Palette;
            }

            // RGB needs the first three samples at 8 bits, at least three samples per pixel and no
            // color map. Extra samples, as in {8,8,8,8} with 4 samples per pixel, still qualify.
            if (photometric == TiffPhotometrics.Rgb
                && isPlainOrPackbits
                && bitsPerSample.Length >= 3
                && bitsPerSample[0] == 8
                && bitsPerSample[1] == 8
                && bitsPerSample[2] == 8
                && options.SamplesPerPixel >= 3
                && options.ColorMap == null)
            {
                return ceg.Rgb;
            }
        }

        return ceg.Unknown;
    }
}
