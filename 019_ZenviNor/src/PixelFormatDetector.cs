/*
 * Maps Baseline TIFF options to an imaging mode by testing photometric interpretation, compression
 * and bits per sample in a fixed order. Any combination that matches no rule, and every
 * non-Baseline standard, yields Unknown.
 */
using System;
using ZenviNor.FileFormats.Tiff.Enums;

internal static class PixelFormatDetector
{
	public static TiffImagingMode DetectPixelFormat(TiffImageOptions options)
	{
		// Null options throw at once rather than falling through to Unknown.
		if (options == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923763337));
		}
		if (options.GetFileStandard() == TiffFileStandards.Baseline)
		{
			TiffPhotometrics tiffPhotometrics = options.GetPhotometric();
			TiffCompressions tiffCompressions = options.GetCompression();
			ushort[] bitsPerSample = options.GetBitsPerSample();
			// A single 1-bit sample with MinIsWhite or MinIsBlack is black and white; CcittRle is
			// accepted only here.
			if (tiffPhotometrics == TiffPhotometrics.MinIsWhite || tiffPhotometrics == TiffPhotometrics.MinIsBlack)
			{
				if (tiffCompressions == TiffCompressions.None || tiffCompressions == TiffCompressions.Packbits || tiffCompressions == TiffCompressions.CcittRle)
				{
					if (bitsPerSample.Length == 1 && bitsPerSample[0] == 1)
					{
						return TiffImagingMode.BlackAndWhite;
					}
				}
			}
			// Grayscale requires one 4- or 8-bit sample and None or Packbits. For example,
			// MinIsBlack with CcittRle and bits {8} matches neither rule and ends as Unknown.
			if (tiffPhotometrics == TiffPhotometrics.MinIsWhite || tiffPhotometrics == TiffPhotometrics.MinIsBlack)
			{
				if (tiffCompressions == TiffCompressions.None || tiffCompressions == TiffCompressions.Packbits)
				{
					if (bitsPerSample.Length == 1 && (bitsPerSample[0] == 4 || bitsPerSample[0] == 8))
					{
						return TiffImagingMode.Grayscale;
					}
				}
			}
			if (tiffPhotometrics == TiffPhotometrics.Palette)
			{
				if (tiffCompressions == TiffCompressions.None || tiffCompressions == TiffCompressions.Packbits)
				{
					if (bitsPerSample.Length == 1 && (bitsPerSample[0] == 4 || bitsPerSample[0] == 8))
					{
						return TiffImagingMode.Indexed;
					}
				}
			}
			if (tiffPhotometrics == TiffPhotometrics.Rgb)
			{
				if (tiffCompressions == TiffCompressions.None || tiffCompressions == TiffCompressions.Packbits)
				{
					// RGB needs at least three 8-bit samples, at least three samples per pixel and
					// no colour map. Bits {8,8,8,8} therefore still qualify.
					if (bitsPerSample.Length >= 3 && bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && options.GetSamplesPerPixel() >= 3 && options.GetColorMap() == null)
					{
						return TiffImagingMode.Lrgb24bit;
					}
				}
			}
		}
		// Reached when no rule returned or when the standard is not Baseline.
		return TiffImagingMode.Unknown;
	}
}
