/*
 * Classifies a TIFF directory into a kind value by testing, in order, its format, photometric
 * interpretation, compression and bits per sample, returning on the first branch that matches and
 * iUnknown otherwise.
 */
using System;
using System.Diagnostics.CodeAnalysis;

[SuppressMessage("ReSharper", "InconsistentNaming", Justification = "!")]
[SuppressMessage("ReSharper", "ArrangeThisQualifier", Justification = "!")]
internal static class ImageKindClassifier
{
    /// <summary>
    /// Classifies the kind of image described by a TIFF directory.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "!")]
    public static xL ClassifyImageKind(TiffDirectory o)
    {
        // A null directory throws before any getter is read.
        if (o == null)
        {
            // Check parameters
            throw new ArgumentNullException(ResourceStrings.GetString(-1405852372));
        }

        // Only a format value of 0 is classified; any other format skips every branch and yields
        // iUnknown.
        if (o.GetFormat() == 0)
        {
            PhotometricInterpretation photoInterpret = o.GetPhotometric();
            TiffCompression compression = o.GetCompression();
            ushort[] bitsPerSample = o.GetBitsPerSample();
            // This bilevel test runs first and requires exactly one 1-bit sample, so it cannot
            // overlap the 4/8-bit gray branch below.
            if (photoInterpret == 0 || photoInterpret == PhotometricInterpretation.MinIsBlack) // if WHITEISZERO || BLACKISZERO
            {
                if (compression == TiffCompression.None || compression == TiffCompression.Packbits || compression == TiffCompression.CcittRle)
                {
                    // The length is tested before indexing, so an empty bits-per-sample array
                    // fails the test instead of reading element 0.
                    if (bitsPerSample.Length == 1 && bitsPerSample[0] == 1) // if BITSPERSAMPLE == 1
                    {
                        return xL.iCCITT;
                    }
                }
            }

            if (photoInterpret == 0 || photoInterpret == PhotometricInterpretation.MinIsBlack) // if WHITEISZERO || BLACKISZERO
            {
                // Unlike the bilevel branch, CcittRle is not accepted here, so a 4- or 8-bit
                // CcittRle image falls through to iUnknown.
                if (compression == TiffCompression.None || compression == TiffCompression.Packbits) // if COMPRESSION_NONE || COMPRESSION_PACKBITS
                {
                    if (bitsPerSample.Length == 1) // if SAMPLESPERPIXEL == 1
                    {
                        if (bitsPerSample[0] == 4 || bitsPerSample[0] == 8) // if BITSPERSAMPLE == 4 || BITSPERSAMPLE == 8
                        {
                            // 4/8-bit Grayscale
                            return xL.iGray;
                        }
                    }
                }
            }

            if (photoInterpret == PhotometricInterpretation.Palette) // if PALETTE
            {
                // Palette images pass the same compression and sample-width tests as gray ones and
                // differ only in the photometric value.
                if (compression == TiffCompression.None || compression == TiffCompression.Packbits) // if COMPRESSION_NONE || COMPRESSION_PACKBITS
                {
                    if (bitsPerSample.Length == 1) // if SAMPLESPERPIXEL == 1
                    {
                        if (bitsPerSample[0] == 4 || bitsPerSample[0] == 8) // if BITSPERSAMPLE == 4 || BITSPERSAMPLE == 8
                        {
                            // 4/8-bit Palette
                            return xL.iPalette;
                        }
                    }
                }
            }

            if (photoInterpret == PhotometricInterpretation.Rgb) // if RGB
            {
                if (compression == TiffCompression.None || compression == TiffCompression.Packbits) // if COMPRESSION_NONE || COMPRESSION_PACKBITS
                {
                    // Extra samples are allowed, so bits {8,8,8,8} with 4 samples and no color map
                    // gives iRgb, while bits {8,8,8} with a color map present gives iUnknown.
                    if (bitsPerSample.Length >= 3 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && o.GetSamplesPerPixel() >= 3 && o.GetColorMap() == null) // if BITSPERSAMPLE == 8,8,8 && SAMPLESPERPIXEL >= 3
                    {
                        // 24-bit Color
                        return xL.iRgb;
                    }
                }
            }
        }

        // No this image type
        return xL.iUnknown;
    }
}
