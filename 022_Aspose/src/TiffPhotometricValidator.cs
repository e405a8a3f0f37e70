/*
 * Checks TIFF save options against baseline rules for photometric, samples per pixel, bits per
 * sample and compression. The constructor rejects any file standard other than Baseline, and
 * ApplyFlag then tests the photometric, bitsPerSample and compression fields held by
 * TiffImageBase. Each rule either throws a TiffImageException carrying a TiffOptionsError code or,
 * when the caller passes true, makes ApplyFlag return false instead.
 */
#region Namespaces

using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;

#endregion

internal sealed class TiffPhotometricValidator : TiffImageBase, IFlagHolder
{
    public TiffPhotometricValidator(TiffOptions options) : base(options)
    {
        // The check runs after the base constructor, so an unsupported standard stops construction
        // with an exception and no instance is returned.
        TiffFileStandards fileStandard = options.FileStandard;

        if (fileStandard == TiffFileStandards.Baseline)
        {
            // TIFF 6.0 is the only save format currently supported.

            return;
        }

        throw new TiffImageException(string.Format(
            StringTable.DecodeString(2109681007),
            fileStandard));

    }

    /// <summary>
    /// Returns true when the combination is accepted; when a rule fails it returns false if
    /// showError is true and throws otherwise. For example, MinIsBlack with bitsPerSample {8} and
    /// CcittRle passes the sample-count and bit-depth checks but fails compression.
    /// </summary>
    public override bool ApplyFlag(bool showError)
    {
        TiffPhotometrics photometric = this.photometric;
        TiffCompressions compression = this.compression;

        ushort[] bitsPerSample = this.bitsPerSample;

        bool value = true;

        // Each break inside an if leaves the whole switch, so the first rule that fails decides
        // the result and later checks for that photometric are skipped.
        switch (this.photometric)
        {
            case TiffPhotometrics.MinIsWhite:
            case TiffPhotometrics.MinIsBlack:

                // Grayscale needs exactly one sample; an empty or multi-sample array fails here
                // before bitsPerSample[0] is read.
                if (this.bitsPerSample.Length != 1)
                {
                    if (showError)
                    {
                        value = false;
                        break;
                    }

                    // The error code separates sample-count failures (PhotometricSppMismatch) from
                    // bit-depth and compression failures, so callers can tell which rule was
                    // broken.
                    throw new TiffImageException(
                   StringTable.DecodeString(2109680815),
                   TiffOptionsError.PhotometricSppMismatch);
                }

                // One-bit grayscale is the only case that accepts CcittRle besides None and
                // Packbits.
                if (bitsPerSample[0] == 0x01)
                {
                    if (compression != TiffCompressions.None && compression != TiffCompressions.Packbits
                        && compression != TiffCompressions.CcittRle)
                    {
                        if (showError)
                        {
                            value = false;
                            break;
                        }

                        throw new TiffImageException(string.Format(
                                StringTable.DecodeString(2109680692),
                                compression,
                                TiffCompressions.None,
                                TiffCompressions.CcittRle,
                                TiffCompressions.Packbits),
                            TiffOptionsError.PhotometricCompressionMismatch);
                    }
                }
                else if (bitsPerSample[0] == 0x04 || bitsPerSample[0] == 0x08)
                {
                    // NOTE: 4-bit & 8-bit grayscale photometrics only support no compression or Packbits compression
                    if (compression != TiffCompressions.None && compression != TiffCompressions.Packbits)
                    {
                        if (showError)
                        {
                            value = false;
                            break;
                        }

                        throw new TiffImageException(string.Format(
                            StringTable.DecodeString(2109678532),
                            compression,
                            TiffCompressions.None,
                            TiffCompressions.Packbits),
                        TiffOptionsError.PhotometricCompressionMismatch);
                    }
                }
                else
                {
                    // Any grayscale depth other than 1, 4 or 8 bits, such as 2 or 16, is rejected.
                    if (showError)
                    {
                        value = false;
                        break;
                    }

                    throw new TiffImageException(string.Format(
                    StringTable.DecodeString(2109678227),
                    photometric,
                    4,
                    8),
                         TiffOptionsError.PhotometricBitsPerSampleMismatch);

                }

                break;

            case TiffPhotometrics.Palette:

                // Palette follows the same one-sample rule, then allows only 4 or 8 bits and then
                // only None or Packbits compression.
                if (this.bitsPerSample.Length != 1)
                {
                    if (showError)
                    {
                        value = false;
                        break;
                    }

                    throw new TiffImageException(
                     StringTable.DecodeString(2109678299),
                     TiffOptionsError.PhotometricSppMismatch);
                }

                if (bitsPerSample[0] != 0x04 && bitsPerSample[0] != 0x08)
                {
                    if (showError)
                    {
                        value = false;
                        break;
                    }

                    throw new TiffImageException(string.Format(
                    StringTable.DecodeString(2109678137),
                    photometric,
                    4,
                    8),
                         TiffOptionsError.PhotometricBitsPerSampleMismatch);

                }


                // NOTE: palette images only support no compression or Packbits compression
                if (compression != TiffCompressions.None && compression != TiffCompressions.Packbits)
                {
                    if (showError)
                    {
                        value = false;
                        break;
                    }

                    throw new TiffImageException(string.Format(
                        StringTable.DecodeString(2109678011),
                        compression,
                        TiffCompressions.None,
                        TiffCompressions.Packbits),
                    TiffOptionsError.PhotometricCompressionMismatch);
                }

                break;

            case TiffPhotometrics.Rgb:

                // RGB needs at least three samples; only the first three must be 8 bits, so {8, 8,
                // 8, 8} with Packbits passes and a fourth sample of any depth is not checked.
                if (bitsPerSample.Length < 3)
                {
                    if (showError)
                    {
                        value = false;
                        break;
                    }

                    throw new TiffImageException(
                    StringTable.DecodeString(2109677913),
                    TiffOptionsError.PhotometricSppMismatch);
                }

                // Each of the first three depths must equal 8; one differing value, as in {8, 16,
                // 8}, fails.
                if (bitsPerSample[0] != 0x08 || bitsPerSample[1] != 0x08 || bitsPerSample[2] != 0x08)
                {
                    if (showError)
                    {
                        value = false;
                        break;
                    }

                    throw new TiffImageException(string.Format(
                        StringTable.DecodeString(2109677748),
                        this.photometric,
                        8), TiffOptionsError.PhotometricBitsPerSampleMismatch);
                }

                if (compression != TiffCompressions.None && compression != TiffCompressions.Packbits)
                {
                    if (showError)
                    {
                        value = false;
                        break;
                    }

                    throw new TiffImageException(string.Format(
                        StringTable.DecodeString(2109677624),
                        compression,
                        TiffCompressions.None,
                        TiffCompressions.Packbits),
                    TiffOptionsError.PhotometricCompressionMismatch);
                }

                break;

            // Every other photometric value fails; the exception message is formatted with the
            // photometric, compression and FormatArray's rendering of bitsPerSample.
            default:
                if (showError)
                {
                    value = false;
                    break;
                }

                throw new TiffImageException(string.Format(
                    StringTable.DecodeString(2109679576),
                    photometric,
                    compression,
                    FormatArray(bitsPerSample)),
                TiffOptionsError.Baseline6OptionsMismatch);
        }
        // Reaching here with value still true means every check for the matched photometric
        // passed.
        return value;
    }
}
