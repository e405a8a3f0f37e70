/// <summary>
/// Checks photometric interpretation v against the enz bit depths and compression t; the
/// constructor first rejects any nonzero memory policy. MinIsWhite and MinIsBlack need one entry of
/// 1, 4 or 8 bits: 1 bit allows None, Packbits or CcittRle, and 4 or 8 bits allow None or Packbits.
/// Palette needs one entry of 4 or 8 bits with None or Packbits. Rgb needs at least three entries
/// whose first three are 8, with None or Packbits. Any other interpretation fails. The first failed
/// rule returns false when the flag is true and otherwise throws TiffException with a matching
/// ErrorCode. base.Validate is never called.
/// </summary>
internal sealed class PhotometricValidator : PhotometricBase, IPhotometricValidator {
    public PhotometricValidator(TiffDirectory tif) : base(tif) {
        MemoryPolicy bits = tif.GetMemoryPolicy();
        if (bits != 0) throw new TiffException(string.Format(ResourceDecoder.GetString(-1300552597), bits));
    }

    public override bool Validate(bool exceptionThrownIfComplainsFound) {
        PhotometricInterpretation photometric = this.v;
        CompressionType compression = this.t;
        ushort[] bitsPerChannels = enz;

        bool result = true;
        switch (this.v) {
            case PhotometricInterpretation.MinIsWhite:
            case PhotometricInterpretation.MinIsBlack:
                if (enz.Length != 1) {
                    if (exceptionThrownIfComplainsFound) {
                        result = false;
                        break;
                    } else {
                        throw new TiffException(ResourceDecoder.GetString(-1300552533), ErrorCode.PhotometricSppMismatch);
                    }
                }

                if (bitsPerChannels[0] == 1 && compression != CompressionType.None && compression != CompressionType.Packbits &&
                    compression != CompressionType.CcittRle) {
                    if (exceptionThrownIfComplainsFound) {
                        result = false;
                        break;
                    } else {
                        throw new TiffException(
                            string.Format(ResourceDecoder.GetString(-1300552510), compression, CompressionType.None, CompressionType.CcittRle, CompressionType.Packbits),
                            ErrorCode.PhotometricCompressionMismatch);
                    }
                }

                if ((bitsPerChannels[0] == 4 || bitsPerChannels[0] == 8) && compression != CompressionType.None &&
                    compression != CompressionType.Packbits) {
                    if (exceptionThrownIfComplainsFound) {
                        result = false;
                        break;
                    } else {
                        throw new TiffException(string.Format(ResourceDecoder.GetString(-1300552814), compression, CompressionType.None, CompressionType.Packbits),
                            ErrorCode.PhotometricCompressionMismatch);
                    }
                }

                if ((bitsPerChannels[0] != 1) && (bitsPerChannels[0] != 4 && bitsPerChannels[0] != 8)) {
                    if (exceptionThrownIfComplainsFound) {
                        result = false;
                        break;
                    } else {
                        throw new TiffException(string.Format(ResourceDecoder.GetString(-1300553113), photometric, 4, 8),
                            ErrorCode.PhotometricBitsPerSampleMismatch);
                    }
                }

                break;
            case PhotometricInterpretation.Palette:
                if (enz.Length != 1) {
                    if (exceptionThrownIfComplainsFound) {
                        result = false;
                        break;
                    } else {
                        throw new TiffException(ResourceDecoder.GetString(-1300553057), ErrorCode.PhotometricSppMismatch);
                    }
                }

                if ((bitsPerChannels[0] != 4) && (bitsPerChannels[0] != 8)) {
                    if (exceptionThrownIfComplainsFound) {
                        result = false;
                        break;
                    } else {
                        throw new TiffException(string.Format(ResourceDecoder.GetString(-1300553415), photometric, 4, 8),
                            ErrorCode.PhotometricBitsPerSampleMismatch);
                    }
                }

                if (compression != CompressionType.None && compression != CompressionType.Packbits) {
                    if (exceptionThrownIfComplainsFound) {
                        result = false;
                        break;
                    } else {
                        throw new TiffException(string.Format(ResourceDecoder.GetString(-1300553281), compression, CompressionType.None, CompressionType.Packbits),
                            ErrorCode.PhotometricCompressionMismatch);
                    }
                }

                break;
            case PhotometricInterpretation.Rgb:
                if (bitsPerChannels.Length < 3) {
                    if (exceptionThrownIfComplainsFound) {
                        result = false;
                        break;
                    } else {
                        throw new TiffException(ResourceDecoder.GetString(-1300553703), ErrorCode.PhotometricSppMismatch);
                    }
                }

                if (bitsPerChannels[0] != 8 || bitsPerChannels[1] != 8 || bitsPerChannels[2] != 8) {
                    if (exceptionThrownIfComplainsFound) {
                        result = false;
                        break;
                    } else {
                        throw new TiffException(string.Format(ResourceDecoder.GetString(-1300553662), this.v, 8),
                            ErrorCode.PhotometricBitsPerSampleMismatch);
                    }
                }

                if (compression != CompressionType.None && compression != CompressionType.Packbits) {
                    if (exceptionThrownIfComplainsFound) {
                        result = false;
                        break;
                    } else {
                        throw new TiffException(string.Format(ResourceDecoder.GetString(-1300549826), compression, CompressionType.None, CompressionType.Packbits),
                            ErrorCode.PhotometricCompressionMismatch);
                    }
                }

                break;

            default:
                if (exceptionThrownIfComplainsFound) {
                    result = false;
                    break;
                } else {
                    throw new TiffException(string.Format(ResourceDecoder.GetString(-1300549730), photometric, compression, PhotometricBase.d(bitsPerChannels)),
                        ErrorCode.Baseline6OptionsMismatch);
                }
        }

        return result;
    }
}
