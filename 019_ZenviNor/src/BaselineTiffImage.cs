/*
 * Validates TIFF write options against the baseline rules for photometric interpretation, samples
 * per pixel, bits per sample and compression. The constructor refuses any file standard other than
 * Baseline, and HasFlag checks the combination stored by the base class. With silent set, a failed
 * rule makes HasFlag return false; otherwise it throws a TiffImageException carrying a
 * TiffOptionsError code that names the kind of mismatch.
 */
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.ImageOptions;

internal sealed class BaselineTiffImage : PhotometricBase, IFlagProvider
{
  public BaselineTiffImage(TiffImageOptions options) : base(options)
  {
    TiffFileStandards standard = options.GetFileStandard();
    // Only Baseline passes; any other standard makes construction throw after the base constructor
    // has already run.
    if (standard != TiffFileStandards.Baseline)
    {
      throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923753902), standard));
    }
  }

  /// <summary>
  /// Returns true when the combination is allowed. In silent mode the first failed count or depth
  /// check sets false and leaves the outer switch, so the remaining checks of that case are
  /// skipped.
  /// </summary>
  public override bool HasFlag(bool silent)
  {
    TiffPhotometrics photometricValue = this.photometric;
    TiffCompressions compressionValue = this.compression;
    ushort[] bits = this.bitsPerSample;
    bool result = true;
    switch (this.photometric)
    {
      // Grayscale needs exactly one sample; 1-bit allows None, Packbits or CcittRle, while 4 or 8
      // bits allow only None or Packbits. For example {1} with CcittRle passes, but {4} with
      // CcittRle fails.
      case TiffPhotometrics.MinIsWhite:
      case TiffPhotometrics.MinIsBlack:
      {
        if (this.bitsPerSample.Length != 1)
        {
          if (silent)
          {
            result = false;
            // This break sits inside the switch section, so it exits the whole photometric switch
            // rather than only the if.
            break;
          }
          else
          {
            throw new TiffImageException(ResourceStrings2.GetString(-923753966), TiffOptionsError.PhotometricSppMismatch);
          }
        }
        if (bits[0] == 1)
        {
          switch (compressionValue)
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
                throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923753543), compressionValue, TiffCompressions.None, TiffCompressions.CcittRle, TiffCompressions.Packbits), TiffOptionsError.PhotometricCompressionMismatch);
              }
              break;
          }
        }
        else if (bits[0] == 4 || bits[0] == 8)
        {
          switch (compressionValue)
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
                throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923753239), compressionValue, TiffCompressions.None, TiffCompressions.Packbits), TiffOptionsError.PhotometricCompressionMismatch);
              }
              break;
          }
        }
        else if (silent)
        {
          result = false;
        }
        else
        {
          throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923753378), photometricValue, 4, 8), TiffOptionsError.PhotometricBitsPerSampleMismatch);
        }
        break;
      }
      // Palette images need one sample of 4 or 8 bits and None or Packbits compression.
      case TiffPhotometrics.Palette:
      {
        if (this.bitsPerSample.Length != 1)
        {
          if (silent)
          {
            result = false;
            break;
          }
          else
          {
            throw new TiffImageException(ResourceStrings2.GetString(-923752986), TiffOptionsError.PhotometricSppMismatch);
          }
        }
        if (bits[0] != 4 && bits[0] != 8)
        {
          if (silent)
          {
            result = false;
            break;
          }
          else
          {
            throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923753084), photometricValue, 4, 8), TiffOptionsError.PhotometricBitsPerSampleMismatch);
          }
        }
        switch (compressionValue)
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
              throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923753210), compressionValue, TiffCompressions.None, TiffCompressions.Packbits), TiffOptionsError.PhotometricCompressionMismatch);
            }
            break;
        }
        break;
      }
      // RGB needs at least three samples whose first three depths are all 8; samples past the
      // third are not checked, so {8,8,8,8} passes this step.
      case TiffPhotometrics.Rgb:
      {
        if (bits.Length < 3)
        {
          if (silent)
          {
            result = false;
            break;
          }
          else
          {
            throw new TiffImageException(ResourceStrings2.GetString(-923752860), TiffOptionsError.PhotometricSppMismatch);
          }
        }
        if (bits[0] != 8 || bits[1] != 8 || bits[2] != 8)
        {
          if (silent)
          {
            result = false;
            break;
          }
          else
          {
            throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923752903), this.photometric, 8), TiffOptionsError.PhotometricBitsPerSampleMismatch);
          }
        }
        switch (compressionValue)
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
              throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923752571), compressionValue, TiffCompressions.None, TiffCompressions.Packbits), TiffOptionsError.PhotometricCompressionMismatch);
            }
            break;
        }
        break;
      }
      // Every other photometric interpretation is outside these rules and fails, reported under
      // the Baseline6OptionsMismatch code.
      default:
      {
        if (silent)
        {
          result = false;
        }
        else
        {
          throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923748123), photometricValue, compressionValue, PhotometricBase.FormatUshortArray(bits)), TiffOptionsError.Baseline6OptionsMismatch);
        }
        break;
      }
    }
    return result;
  }
}
