/*
 * Checks that a photometric interpretation, its list of bits per sample and its compression form
 * an allowed combination. The constructor rejects any options whose meb() mode is not zero.
 * ValidatePhotometric runs its checks for each interpretation in a fixed order, so the first check
 * that fails decides the error code. In lenient mode it returns false instead of throwing
 * DetailedException.
 */
#nullable disable

#nullable enable
    internal sealed class PhotometricValidator : PG, RG
    {
      /// <summary>
      /// Any nonzero mode throws here, so no instance is ever built for those options.
      /// </summary>
      public PhotometricValidator(CompressionOptions options)
        : base(options)
      {
        CompressionMode2 mode = options.meb();
        if (mode != 0)
          throw new DetailedException(string.Format(ResourceCache.Lookup(596791390), (object) mode));
      }

      /// <summary>
      /// photometric, compression and the sample widths are read from the base fields v, t and cyn.
      /// </summary>
      public override bool ValidatePhotometric(bool lenient)
      {
        Photometric photometric = this.v;
        CompressionType compression = this.t;
        ushort[] bitsPerSample = cyn;
        bool valid = true;
        switch (photometric)
        {
          // Grayscale needs exactly one sample. A 1-bit sample allows None, Packbits or CcittRle;
          // a 4-bit or 8-bit sample allows only None or Packbits; any other width fails. Example:
          // one 8-bit sample with CcittRle fails the compression check.
          case Photometric.MinIsWhite:
          case Photometric.MinIsBlack:
            if (bitsPerSample.Length != 1)
            {
              // With lenient set, a failure only sets valid to false; the switch still breaks
              // normally and the method returns that value.
              if (lenient)
                valid = false;
              else
                throw new DetailedException(ResourceCache.Lookup(596792222), ErrorCode2.PhotometricSppMismatch);
            }
            else if ((int) bitsPerSample[0] == 1)
            {
              if (compression != CompressionType.None && compression != CompressionType.Packbits && compression != CompressionType.CcittRle)
              {
                if (lenient)
                  valid = false;
                else
                  throw new DetailedException(string.Format(ResourceCache.Lookup(596792103), (object) compression, (object) CompressionType.None, (object) CompressionType.CcittRle, (object) CompressionType.Packbits), ErrorCode2.PhotometricCompressionMismatch);
              }
            }
            else if ((int) bitsPerSample[0] == 4 || (int) bitsPerSample[0] == 8)
            {
              if (compression != CompressionType.None && compression != CompressionType.Packbits)
              {
                if (lenient)
                  valid = false;
                else
                  throw new DetailedException(string.Format(ResourceCache.Lookup(596792055), (object) compression, (object) CompressionType.None, (object) CompressionType.Packbits), ErrorCode2.PhotometricCompressionMismatch);
              }
            }
            else
            {
              if (lenient)
                valid = false;
              else
                throw new DetailedException(string.Format(ResourceCache.Lookup(596791898), (object) photometric, (object) 4, (object) 8), ErrorCode2.PhotometricBitsPerSampleMismatch);
            }
            break;
          // Palette also needs exactly one sample, of 4 or 8 bits, compressed with None or
          // Packbits only.
          case Photometric.Palette:
            if (bitsPerSample.Length != 1)
            {
              if (lenient)
                valid = false;
              else
                throw new DetailedException(ResourceCache.Lookup(596792706), ErrorCode2.PhotometricSppMismatch);
            }
            else if ((int) bitsPerSample[0] != 4 && (int) bitsPerSample[0] != 8)
            {
              if (lenient)
                valid = false;
              else
                throw new DetailedException(string.Format(ResourceCache.Lookup(596792608), (object) photometric, (object) 4, (object) 8), ErrorCode2.PhotometricBitsPerSampleMismatch);
            }
            else if (compression != CompressionType.None && compression != CompressionType.Packbits)
            {
              if (lenient)
                valid = false;
              else
                throw new DetailedException(string.Format(ResourceCache.Lookup(596792482), (object) compression, (object) CompressionType.None, (object) CompressionType.Packbits), ErrorCode2.PhotometricCompressionMismatch);
            }
            break;
          // At least three samples are required, and only the first three must be 8 bits, so {8,
          // 8, 8, 8} passes. Compression must again be None or Packbits.
          case Photometric.Rgb:
            if (bitsPerSample.Length < 3)
            {
              if (lenient)
                valid = false;
              else
                throw new DetailedException(ResourceCache.Lookup(596792320), ErrorCode2.PhotometricSppMismatch);
            }
            else if ((int) bitsPerSample[0] != 8 || (int) bitsPerSample[1] != 8 || (int) bitsPerSample[2] != 8)
            {
              if (lenient)
                valid = false;
              else
                throw new DetailedException(string.Format(ResourceCache.Lookup(596793255), (object) this.v, (object) 8), ErrorCode2.PhotometricBitsPerSampleMismatch);
            }
            else if (compression != CompressionType.None && compression != CompressionType.Packbits)
            {
              if (lenient)
                valid = false;
              else
                throw new DetailedException(string.Format(ResourceCache.Lookup(596793123), (object) compression, (object) CompressionType.None, (object) CompressionType.Packbits), ErrorCode2.PhotometricCompressionMismatch);
            }
            break;
          // Every other interpretation fails. The error uses the Baseline6OptionsMismatch code and
          // reports the compression and the sample list.
          default:
            if (lenient)
              valid = false;
            else
              throw new DetailedException(string.Format(ResourceCache.Lookup(596792963), (object) photometric, (object) compression, (object) PG.d(bitsPerSample)), ErrorCode2.Baseline6OptionsMismatch);
            break;
        }
        return valid;
      }
    }
