/*
 * Checks TIFF save options against a restricted baseline profile. The constructor accepts only the
 * Baseline file standard. SetFlag then checks the photometric interpretation against samples per
 * pixel, bits per sample and compression. MinIsWhite/MinIsBlack, Palette and 8-8-8 Rgb are the
 * only accepted cases, each with its own compressions. Every mismatch either throws a
 * TiffImageException with a specific TiffOptionsError or, when noThrow is set, makes the method
 * return false.
 */
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal sealed class TiffSaveValidator2 : TiffSaveValidator, IFlagSetter
{
   public TiffSaveValidator2(SelneNo.ImageOptions.TiffOptions options) : base(options)
   {
      SelneNo.FileFormats.Tiff.Enums.TiffFileStandards fileStandard = options.FileStandard;
      // Any FileStandard other than Baseline is rejected as soon as the validator is built.
      if (fileStandard != SelneNo.FileFormats.Tiff.Enums.TiffFileStandards.Baseline)
      {
         throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException(string.Format(StringTable.GetString(1522786054), fileStandard));
      }
   }

   /// <summary>
   /// With noThrow false, the first mismatch throws. With it true, mismatches only clear isValid,
   /// which is returned at the end.
   /// </summary>
   public override bool SetFlag(bool noThrow)
   {
      SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics photometric = this.Photometric;
      TiffCompressions compression = this.Compression;
      ushort[] bitsPerSample = this.BitsPerSample;
      bool isValid = true;
      switch (this.Photometric)
      {
         case TiffPhotometrics.MinIsWhite:
         case TiffPhotometrics.MinIsBlack:
            // Grayscale needs exactly one sample.
            if (BitsPerSample.Length != 1)
            {
               if (noThrow)
               {
                  isValid = false;
               }
               else
               {
                  throw new TiffImageException(StringTable.GetString(1522786246), SelneNo.ImageOptions.TiffOptionsError.PhotometricSppMismatch);
               }
            }
            else if (bitsPerSample[0] == 1)
            {
               // One-bit grayscale also accepts CcittRle, which falls through the check below
               // without error.
               switch (compression)
               {
                  case TiffCompressions.None:
                  case TiffCompressions.Packbits: break;
                  default:
                     {
                         if (compression != TiffCompressions.CcittRle)
                         {
                         if (noThrow)
                         {
                             isValid = false;
                         }
                         else
                         {
                             throw new TiffImageException(string.Format(StringTable.GetString(1522785897), new object[] { compression, TiffCompressions.None, TiffCompressions.CcittRle, TiffCompressions.Packbits }), SelneNo.ImageOptions.TiffOptionsError.PhotometricCompressionMismatch);
                         }
                         }
break;
                     }
               }
            }
            else if (bitsPerSample[0] == 4 || bitsPerSample[0] == 8)
            {
               // Four- and eight-bit grayscale accept only None and Packbits.
               switch (compression)
               {
                  case TiffCompressions.None:
                  case TiffCompressions.Packbits: break;
                  default:
                     {
                         if (noThrow)
                         {
                             isValid = false;
                         }
                         else
                         {
                             throw new TiffImageException(string.Format(StringTable.GetString(1522785977), compression, TiffCompressions.None, TiffCompressions.Packbits), SelneNo.ImageOptions.TiffOptionsError.PhotometricCompressionMismatch);
                         }
break;
                     }
               }
            }
            else if (noThrow)
            {
               // Grayscale at any depth other than 1, 4 or 8 is rejected.
               isValid = false;
            }
            else
            {
               throw new TiffImageException(string.Format(StringTable.GetString(1522784514), photometric, 4, 8), SelneNo.ImageOptions.TiffOptionsError.PhotometricBitsPerSampleMismatch);
            } break;
         case SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.Palette:
            // Palette images need a single sample of 4 or 8 bits and no compression other than
            // None or Packbits.
            if (this.BitsPerSample.Length != 1)
            {
               if (noThrow)
               {
                  isValid = false;
               }
               else
               {
                  throw new TiffImageException(StringTable.GetString(1522784714), SelneNo.ImageOptions.TiffOptionsError.PhotometricSppMismatch);
               }
            }
            else if (bitsPerSample[0] != 4 && bitsPerSample[0] != 8)
            {
               if (noThrow)
               {
                  isValid = false;
               }
               else
               {
                  throw new TiffImageException(string.Format(StringTable.GetString(1522784340), photometric, 4, 8), SelneNo.ImageOptions.TiffOptionsError.PhotometricBitsPerSampleMismatch);
               }
            }
            else
            {
               switch (compression)
               {
                  case TiffCompressions.None:
                  case TiffCompressions.Packbits: break;
                  default:
                     {
                         if (noThrow)
                         {
                             isValid = false;
                         }
                         else
                         {
                             throw new TiffImageException(string.Format(StringTable.GetString(1522784490), compression, TiffCompressions.None, TiffCompressions.Packbits), SelneNo.ImageOptions.TiffOptionsError.PhotometricCompressionMismatch);
                         }
break;
                     }
               }
            } break;
         case SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.Rgb:
            // Rgb needs at least three samples, and the first three must be 8 bits each. Any
            // samples past the third are not checked.
            if (bitsPerSample.Length < 3)
            {
               if (noThrow)
               {
                  isValid = false;
               }
               else
               {
                  throw new TiffImageException(StringTable.GetString(1522785076), SelneNo.ImageOptions.TiffOptionsError.PhotometricSppMismatch);
               }
            }
            else if (bitsPerSample[0] != 8 || bitsPerSample[1] != 8 || bitsPerSample[2] != 8)
            {
               if (noThrow)
               {
                  isValid = false;
               }
               else
               {
                  throw new TiffImageException(string.Format(StringTable.GetString(1522785257), this.Photometric, 8), SelneNo.ImageOptions.TiffOptionsError.PhotometricBitsPerSampleMismatch);
               }
            }
            else
            {
               switch (compression)
               {
                  case TiffCompressions.None:
                  case TiffCompressions.Packbits: break;
                  default:
                     {
                         if (noThrow)
                         {
                             isValid = false;
                         }
                         else
                         {
                             throw new TiffImageException(string.Format(StringTable.GetString(1522784853), compression, TiffCompressions.None, TiffCompressions.Packbits), SelneNo.ImageOptions.TiffOptionsError.PhotometricCompressionMismatch);
                         }
break;
                     }
               }
            } break;
         // Every other photometric interpretation is rejected. The message includes the formatted
         // bits-per-sample values.
         default:
            if (noThrow)
            {
               isValid = false;
            }
            else
            {
               throw new TiffImageException(string.Format(StringTable.GetString(1522784949), photometric, compression, TiffSaveValidator.FormatValues(bitsPerSample)), SelneNo.ImageOptions.TiffOptionsError.Baseline6OptionsMismatch);
            } break;
      }
      // This is false only on the noThrow path, because every other mismatch has already thrown.
      return isValid;
   }
}
