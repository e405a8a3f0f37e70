/*
 * Checks that baseline TIFF options use an allowed mix of photometric interpretation, bits per
 * sample and compression. The constructor rejects any non-baseline owner, so Check only ever sees
 * baseline options. Check runs one case per photometric value, tests sample count first, then bit
 * depth, then compression, and stops at the first failure. The silent flag chooses the failure
 * mode: true returns false, false throws a TiffImageException tagged with a TiffOptionsError code
 * naming the kind of mismatch.
 */
using SelneNo.ImageOptions;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;

/// <summary>
/// Validates the photometric, compression and bits per sample options of baseline TIFF files.
/// </summary>
/// <seealso cref="TiffOptionsValidator" />
internal sealed class TiffPhotometricValidator2 : TiffOptionsValidator, IFlagQuery
{
    /// <summary>
    /// Throws at construction if FileStandard is anything other than Baseline, so an instance can't
    /// exist for other standards.
    /// </summary>
    public TiffPhotometricValidator2(TiffOptions owner) : base(owner)
    {
        if (owner.FileStandard != TiffFileStandards.Baseline)
        {
            throw new TiffImageException(string.Format(StringDecoder.DecodeString(312932356), owner.FileStandard));
        }
    }

    public override bool Check(bool silent)
    {
        // Values are read into locals once so the tests and the exception messages use the same
        // snapshot.
        TiffPhotometrics photometric = this.Photometric;
        TiffCompressions compression = this.Compression;
        ushort[] bitsPerSample = this.BitsPerSample;
        var result = true;
        switch (this.Photometric)
        {
            case TiffPhotometrics.MinIsWhite:
            case TiffPhotometrics.MinIsBlack:
            {
                // Gray images need exactly one sample per pixel; BitsPerSample {8, 8} fails here
                // with PhotometricSppMismatch.
                if (this.BitsPerSample.Length != 1)
                {
                    if (silent)
                    {
                        result = false;
                    }
                    else
                    {
                        throw new TiffImageException(
                            StringDecoder.DecodeString(312933316),
                            TiffOptionsError.PhotometricSppMismatch);
                    }

                    // Leaves the photometric case so bit depth isn't tested against a wrong sample
                    // count; in silent mode result is already false.
                    break;
                }

                // One-bit gray is the only case that also accepts CcittRle alongside None and
                // Packbits.
                if (bitsPerSample[0] == 1)
                {
                    switch (compression)
                    {
                        case TiffCompressions.None:
                        case TiffCompressions.Packbits:
                        case TiffCompressions.CcittRle:
                            break;
                        default:
                            if (silent)
                            {
                                result = false;
                            }
                            else
                            {
                                throw new TiffImageException(
                                    string.Format(
                                        StringDecoder.DecodeString(312933309), compression,
                                        TiffCompressions.None, TiffCompressions.CcittRle, TiffCompressions.Packbits),
                                    TiffOptionsError.PhotometricCompressionMismatch);
                            }

                            break;
                    }
                }
                else if (bitsPerSample[0] == 4 || bitsPerSample[0] == 8)
                {
                    switch (compression)
                    {
                        case TiffCompressions.None:
                        case TiffCompressions.Packbits:
                            break;
                        default:
                            if (silent)
                            {
                                result = false;
                            }
                            else
                            {
                                throw new TiffImageException(
                                    string.Format(
                                        StringDecoder.DecodeString(312933101), compression,
                                        TiffCompressions.None, TiffCompressions.Packbits),
                                    TiffOptionsError.PhotometricCompressionMismatch);
                            }

                            break;
                    }
                }
                else
                {
                    // Any other gray depth, such as 2 or 16 bits, fails with
                    // PhotometricBitsPerSampleMismatch.
                    if (silent)
                    {
                        result = false;
                    }
                    else
                    {
                        throw new TiffImageException(
                            string.Format(
                                StringDecoder.DecodeString(312932864), photometric, 4, 8),
                            TiffOptionsError.PhotometricBitsPerSampleMismatch);
                    }
                }

                break;
            }
            case TiffPhotometrics.Palette:
            {
                // Palette images also need exactly one sample per pixel.
                if (this.BitsPerSample.Length != 1)
                {
                    if (silent)
                    {
                        result = false;
                    }
                    else
                    {
                        throw new TiffImageException(
                            StringDecoder.DecodeString(312933848),
                            TiffOptionsError.PhotometricSppMismatch);
                    }

                    break;
                }

                // Palette accepts only 4 or 8 bits, so a one-bit palette image fails here even
                // though one-bit gray is accepted.
                if (bitsPerSample[0] != 4 && bitsPerSample[0] != 8)
                {
                    if (silent)
                    {
                        result = false;
                    }
                    else
                    {
                        throw new TiffImageException(
                            string.Format(
                                StringDecoder.DecodeString(312933814), photometric, 4, 8),
                            TiffOptionsError.PhotometricBitsPerSampleMismatch);
                    }

                    // Stops before the compression test so only the first mismatch is reported.
                    break;
                }

                // Palette images allow only None or Packbits.
                switch (compression)
                {
                    case TiffCompressions.None:
                    case TiffCompressions.Packbits:
                        break;
                    default:
                        if (silent)
                        {
                            result = false;
                        }
                        else
                        {
                            throw new TiffImageException(
                                string.Format(
                                    StringDecoder.DecodeString(312933688), compression, TiffCompressions.None,
                                    TiffCompressions.Packbits),
                                TiffOptionsError.PhotometricCompressionMismatch);
                        }

                        break;
                }

                break;
            }
            case TiffPhotometrics.Rgb:
            {
                // RGB needs at least three samples; this also keeps the index 2 read below in
                // range. Entries beyond the third are not examined.
                if (bitsPerSample.Length < 3)
                {
                    if (silent)
                    {
                        result = false;
                    }
                    else
                    {
                        throw new TiffImageException(
                            StringDecoder.DecodeString(312933462),
                            TiffOptionsError.PhotometricSppMismatch);
                    }

                    break;
                }

                // Each of the first three samples must be 8 bits; {8, 8, 16} fails with
                // PhotometricBitsPerSampleMismatch.
                if (bitsPerSample[0] != 8 || bitsPerSample[1] != 8 || bitsPerSample[2] != 8)
                {
                    if (silent)
                    {
                        result = false;
                    }
                    else
                    {
                        throw new TiffImageException(
                            string.Format(
                                StringDecoder.DecodeString(312933437), this.Photometric, 8),
                            TiffOptionsError.PhotometricBitsPerSampleMismatch);
                    }

                    break;
                }

                // RGB allows only None or Packbits compression.
                switch (compression)
                {
                    case TiffCompressions.None:
                    case TiffCompressions.Packbits:
                        break;
                    default:
                        if (silent)
                        {
                            result = false;
                        }
                        else
                        {
                            throw new TiffImageException(
                                string.Format(
                                    StringDecoder.DecodeString(312934329), compression, TiffCompressions.None,
                                    TiffCompressions.Packbits),
                                TiffOptionsError.PhotometricCompressionMismatch);
                        }

                        break;
                }

                break;
            }
            // Any photometric value not handled above is rejected whatever its compression and bit
            // depth; the message includes the samples formatted by FormatSamples.
            default:
                if (silent)
                {
                    result = false;
                }
                else
                {
                    throw new TiffImageException(
                        string.Format(
                            StringDecoder.DecodeString(312934105), photometric, compression,
                            TiffOptionsValidator.FormatSamples(bitsPerSample)),
                        TiffOptionsError.Baseline6OptionsMismatch);
                }

                break;
        }
        
        // Stays true only if no case set it false; a non-silent failure never reaches this line
        // because it throws.
        return result;
    }
}
