/// <summary>
/// Checks that a TIFF frame's photometric interpretation, bits per sample and compression fall
/// within a fixed baseline set. Any source that reports a JPEG process is rejected at construction.
/// Validate switches on the inherited photometric field, then checks sample count, depth and
/// compression in that order, so only the first failing check is reported. With silent set, a
/// failure yields false; otherwise it throws a DecodeException whose ErrorCode names the mismatched
/// pair.
/// </summary>
internal sealed class BaselineFrame : TiffImageValidator, IValidatable {
  public BaselineFrame(ImageSource source) : base(source) {
    // Any process other than None makes the frame non-baseline, so construction fails before
    // Validate can run; the process value is formatted into the message.
    JpegProcess process = source.GetJpegProcess();
    if (process != JpegProcess.None)
    {
        throw new DecodeException(string.Format(StringTable.Get(2013417860), process));
    }
  }
  public override bool Validate(bool silent) {
    Photometric mode = this.photometric;
    TiffCompression scheme = this.compression;

    ushort[] bits = bitsPerSample;

    // Starts true and is only ever cleared in silent mode, since every failure throws otherwise;
    // reaching the return means either all checks passed or silent was set.
    bool valid = true;
    switch (this.photometric)
    {
      case Photometric.MinIsWhite:

      case Photometric.MinIsBlack:

          // Grayscale needs exactly one sample, and the depth then picks the allowed compressions:
          // 1 bit accepts None, Packbits or CcittRle, while 4 or 8 bits accept only None or
          // Packbits. For example {8} with CcittRle fails as a compression mismatch, and {2} fails
          // on depth whatever the compression.
          if (bitsPerSample.Length != 1)
          {
              if (silent)
              {
                  valid = false;
              }
              else
              {
                  throw new DecodeException(StringTable.Get(2013417540), ErrorCode.PhotometricSppMismatch);
              }
          }
          else if (bits[0] == 1)
          {
              switch (scheme)
              {
                  // None shares the Packbits break, so it is accepted too.
                  case TiffCompression.None:

                  case TiffCompression.Packbits:
                      break;
                  case TiffCompression.CcittRle:
                      break;
                  default:
                      if (silent)
                      {
                          valid = false;
                      }
                      else
                      {
                          throw new DecodeException(string.Format(StringTable.Get(2013417709), scheme, TiffCompression.None, TiffCompression.CcittRle, TiffCompression.Packbits), ErrorCode.PhotometricCompressionMismatch);
                      }
                      break;
              }
          }
          else if (bits[0] == 4 || bits[0] == 8)
          {
              switch (scheme)
              {
                  case TiffCompression.None:

                  case TiffCompression.Packbits:
                      break;
                  default:
                      if (silent)
                      {
                          valid = false;
                      }
                      else
                      {
                          throw new DecodeException(string.Format(StringTable.Get(2013421373), scheme, TiffCompression.None, TiffCompression.Packbits), ErrorCode.PhotometricCompressionMismatch);
                      }
                      break;
              }
          }
          else
          {
              // Any depth other than 1, 4 or 8, such as 2 or 16, is rejected as a bits-per-sample
              // mismatch.
              if (silent)
              {
                  valid = false;
              }
              else
              {
                  throw new DecodeException(string.Format(StringTable.Get(2013421440), mode, 4, 8), ErrorCode.PhotometricBitsPerSampleMismatch);
              }
          }


          break;
      case Photometric.Palette:

          // Palette frames need one sample of 4 or 8 bits, and compression may only be None or
          // Packbits; unlike grayscale, 1-bit indexes are rejected.
          if (bitsPerSample.Length != 1)
          {
              if (silent)
              {
                  valid = false;
              }
              else
              {
                  throw new DecodeException(StringTable.Get(2013421128), ErrorCode.PhotometricSppMismatch);
              }
          }
          else if (bits[0] != 4 && bits[0] != 8)
          {
              if (silent)
              {
                  valid = false;
              }
              else
              {
                  throw new DecodeException(string.Format(StringTable.Get(2013421270), mode, 4, 8), ErrorCode.PhotometricBitsPerSampleMismatch);
              }
          }
          else
          {
              switch (scheme)
              {
                  case TiffCompression.None:

                  case TiffCompression.Packbits:
                      break;
                  default:
                      if (silent)
                      {
                          valid = false;
                      }
                      else
                      {
                          throw new DecodeException(string.Format(StringTable.Get(2013420904), scheme, TiffCompression.None, TiffCompression.Packbits), ErrorCode.PhotometricCompressionMismatch);
                      }
                      break;
              }
          }


          break;
      case Photometric.Rgb:

          // Only the first three samples are checked, so {8,8,8,8} passes, while {8,8} fails the
          // count and {16,16,16} fails the depth check.
          if (bits.Length < 3)
          {
              if (silent)
              {
                  valid = false;
              }
              else
              {
                  throw new DecodeException(StringTable.Get(2013420982), ErrorCode.PhotometricSppMismatch);
              }
          }
          else if (bits[0] != 8 || bits[1] != 8 || bits[2] != 8)
          {
              if (silent)
              {
                  valid = false;
              }
              else
              {
                  throw new DecodeException(string.Format(StringTable.Get(2013420653), this.photometric, 8), ErrorCode.PhotometricBitsPerSampleMismatch);
              }
          }
          else
          {
              // As with palette frames, RGB accepts only uncompressed or Packbits data.
              switch (scheme)
              {
                  case TiffCompression.None:

                  case TiffCompression.Packbits:
                      break;
                  default:
                      if (silent)
                      {
                          valid = false;
                      }
                      else
                      {
                          throw new DecodeException(string.Format(StringTable.Get(2013420777), scheme, TiffCompression.None, TiffCompression.Packbits), ErrorCode.PhotometricCompressionMismatch);
                      }
                      break;
              }
          }


          break;
      // Every photometric value not listed above is rejected whatever its depths or compression;
      // the message includes the mode, the compression and the formatted depths.
      default:

          if (silent)
          {
              valid = false;
          }
          else
          {
              throw new DecodeException(string.Format(StringTable.Get(2013420361), mode, scheme, TiffImageValidator.FormatArray(bits)), ErrorCode.Baseline6OptionsMismatch);
          }
          break;

    }
    return valid;
  }
}
