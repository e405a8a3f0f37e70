/// <summary>
/// Sorts TIFF options into a baseline mode. Only the Baseline file standard is examined, with
/// checks run in the order bilevel, grayscale, palette, RGB; the first match wins. Anything else
/// gives Default.
/// </summary>
internal static class TiffFormatResolver
    {
        public static TiffStandardMode ResolveTiffType(SelneNo.ImageOptions.TiffOptions options)
        {
            // Null options throw at once, before any field is read.
            if (options == null)
            {
                throw new System.ArgumentNullException(StringTable.GetString(1522754864));
            }

            if (options.FileStandard == SelneNo.FileFormats.Tiff.Enums.TiffFileStandards.Baseline)
            {
                var photometric = options.Photometric;
                var compression = options.Compression;
                var bitsPerSample = options.BitsPerSample;

                if (photometric == SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsWhite ||
                    photometric == SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsBlack)
                {
                    if (compression == SelneNo.FileFormats.Tiff.Enums.TiffCompressions.None ||
                        compression == SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Packbits ||
                        compression == SelneNo.FileFormats.Tiff.Enums.TiffCompressions.CcittRle)
                    {
                        // Bilevel needs exactly one sample of 1 bit. For example, MinIsBlack with
                        // Packbits and {1} gives Bilevel.
                        if (bitsPerSample.Length == 1 && bitsPerSample[0] == 1)
                        {
                            return TiffStandardMode.Bilevel;
                        }
                    }
                }

                if (photometric == SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsWhite || 
                    photometric == SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsBlack) {
                    // Grayscale needs one sample of 4 or 8 bits and excludes CcittRle. So
                    // MinIsWhite with CcittRle and {8} falls through to Default.
                    if ((compression == SelneNo.FileFormats.Tiff.Enums.TiffCompressions.None ||
                         compression == SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Packbits) && 
                         bitsPerSample.Length == 1 && (bitsPerSample[0] == 4 || bitsPerSample[0] == 8))
                    {
                        return TiffStandardMode.Grayscale;
                    }
                }

                if (photometric == SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.Palette &&
                    (compression == SelneNo.FileFormats.Tiff.Enums.TiffCompressions.None ||
                     compression == SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Packbits) && 
                     bitsPerSample.Length == 1 && (bitsPerSample[0] == 4 || bitsPerSample[0] == 8))
                {
                    return TiffStandardMode.Palette;
                }

                // RGB needs at least three samples whose first three are 8 bits, SamplesPerPixel
                // of at least 3, and no color map. Any further samples are not checked, so
                // {8,8,8,8} with SamplesPerPixel 4 gives Rgb.
                if (photometric == SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.Rgb &&
                    (compression == SelneNo.FileFormats.Tiff.Enums.TiffCompressions.None ||
                     compression == SelneNo.FileFormats.Tiff.Enums.TiffCompressions.Packbits) && 
                     bitsPerSample.Length >= 3 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 &&
                    options.SamplesPerPixel >= 3 && options.ColorMap == null)
                {
                    return TiffStandardMode.Rgb;
                }
            }

            // Reached for every non-Baseline standard and for any Baseline combination that none
            // of the checks above accept.
            return TiffStandardMode.Default;
        }
    }
