/*
 * Nested writers of TiffPixelPacker turn rows of 32-bit ARGB ints into packed sample bytes. Each
 * writer handles one layout: palette indices at 1, 4, 8 or 16 bits, plain or table-converted RGB,
 * 16-bit-per-sample RGB(A), premultiplied or background-blended RGB, and horizontal-difference
 * variants. Every writer overrides PackPixels for int arrays and PackPixelSpan for PixelSpan with
 * the same per-pixel logic. Each method appends bytes to the base's buffer clym at offset clyn and
 * stores the new offset back. Sub-byte writers also keep the bit cursor clyo, and difference
 * writers keep the last sample values in fields, so a row split over several calls continues where
 * it stopped.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

[Marker(MarkerKind.oj)]
internal abstract partial class TiffPixelPacker : PixelEncoderBase
{
    [Marker(MarkerKind.oj)]
    private sealed partial class ShiftedPalette16Writer : TiffRowWriterBase
    {
        /// <summary>
        /// Packs each pixel as a palette index placed in the top bits of a 16-bit big-endian
        /// sample. The palette is kept in clxp and wrapped in a PaletteMatcher (clxq) used for
        /// every lookup.
        /// </summary>
        public ShiftedPalette16Writer(TiffOptions options, int width, int height, int samplesCount, IColorPalette palette, WriteContext stream) : base(options, width, height, samplesCount, 16, stream)
		{
			// A null palette throws ArgumentNullException, so every writer made through this
			// constructor has a matcher.
			if (palette == null)
			{
				throw new ArgumentNullException("palette");
			}
			this.clxp = palette;
			this.clxq = new PaletteMatcher(palette);
		}

		/// <summary>
		/// This parameterless constructor sets no fields, so palette and matcher stay null.
		/// </summary>
		[ProtectedCtor]
		protected ShiftedPalette16Writer()
		{
		}

		/// <summary>
		/// Copies fields into locals for the loop and writes clyn back once at the end; the buffer
		/// needs room for 2 * length bytes from clyn.
		/// </summary>
		protected override void PackPixels(int[] src, int index, int length)
		{
			PaletteMatcher matcher = this.clxq;
			byte[] buffer = this.clym;
			int position = this.clyn;
			// indexBits comes from clyx applied to the palette size, and shift moves the index up
			// so that an index of indexBits bits fills the top of the 16-bit sample while the low
			// bits stay zero.
			int indexBits = TiffPixelPacker.TiffRowWriterBase.clyx(matcher.EntriesCount);
			int shift = 16 - indexBits;
			for (int i = 0; i < length; i++)
			{
				int rgb = src[index++];
				// Worked: with indexBits 4, shift is 12; index 5 gives 5 << 12 = 20480, written as
				// bytes 80 then 0. The & 65535 drops any bits shifted past bit 15.
				int value = matcher.GetNearestColorIndex(rgb) << shift & 65535;
				buffer[position++] = (byte)((value & 65280) >> 8);
				buffer[position++] = (byte)(value & 255);
			}
			// Storing the advanced offset lets the next call append after these bytes.
			this.clyn = position;
		}

		/// <summary>
		/// Same packing as PackPixels, reading pixels through the PixelSpan indexer; a layout
		/// change must be made in both methods.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			PaletteMatcher matcher = this.clxq;
			byte[] buffer = this.clym;
			int position = this.clyn;
			int indexBits = TiffPixelPacker.TiffRowWriterBase.clyx(matcher.EntriesCount);
			int shift = 16 - indexBits;
			for (int i = 0; i < length; i++)
			{
				int rgb = src[index++];
				int value = matcher.GetNearestColorIndex(rgb) << shift & 65535;
				buffer[position++] = (byte)((value & 65280) >> 8);
				buffer[position++] = (byte)(value & 255);
			}
			this.clyn = position;
		}
    }

    [Marker(MarkerKind.oj)]
    private sealed partial class InterleavedArgbWriter : TiffRowWriterBase
    {
        /// <summary>
        /// Writes 4 bytes per pixel in R, G, B, A order, then steps the write offset by clxr (the
        /// bytesPerPixel argument), so any bytes of a stride past the fourth are not written here.
        /// bitsPerSample goes to the base unchanged.
        /// </summary>
        public InterleavedArgbWriter(TiffOptions options, int width, int height, int samplesCount, int bytesPerPixel, int bitsPerSample, WriteContext stream) : base(options, width, height, samplesCount, bitsPerSample, stream)
		{
			this.clxr = bytesPerPixel;
		}

		[ProtectedCtor]
		protected InterleavedArgbWriter()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				// The casts keep the low 8 bits of each shift, splitting 0xAARRGGBB into its
				// channels; for example, 0x80FF4000 gives alpha 128, red 255, green 64 and blue 0.
				byte alpha = (byte)(pixel >> 24);
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				// Alpha moves from the top byte of the int to the last byte of the output.
				buffer[position] = red;
				buffer[position + 1] = green;
				buffer[position + 2] = blue;
				buffer[position + 3] = alpha;
				position += this.clxr;
			}
			this.clyn = position;
		}

		/// <summary>
		/// Same as PackPixels, over a PixelSpan.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				byte alpha = (byte)(pixel >> 24);
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				buffer[position] = red;
				buffer[position + 1] = green;
				buffer[position + 2] = blue;
				buffer[position + 3] = alpha;
				position += this.clxr;
			}
			this.clyn = position;
		}
    }

    [Marker(MarkerKind.oj)]
    private sealed partial class AlphaPalette32Writer : TiffRowWriterBase
    {
        /// <summary>
        /// Writes 32 bits per pixel: a 16-bit palette index shifted as in ShiftedPalette16Writer,
        /// then the pixel's alpha byte, then a constant 255.
        /// </summary>
        public AlphaPalette32Writer(TiffOptions options, int width, int height, int samplesCount, IColorPalette palette, WriteContext stream) : base(options, width, height, samplesCount, 32, stream)
		{
			this.clxs = new PaletteMatcher(palette);
		}

		[ProtectedCtor]
		protected AlphaPalette32Writer()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			PaletteMatcher matcher = this.clxs;
			byte[] buffer = this.clym;
			int position = this.clyn;
			int indexBits = TiffPixelPacker.TiffRowWriterBase.clyx(matcher.EntriesCount);
			int shift = 16 - indexBits;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				// OR-ing with -16777216 sets the top 8 bits, so the matcher sees the color as
				// fully opaque and the original alpha never reaches it; alpha is stored separately
				// below.
				int value = matcher.GetNearestColorIndex(-16777216 | pixel) << shift & 65535;
				// pixel >> 24 is an arithmetic shift on negative ints, so the & 255 is needed to
				// keep alpha in 0..255.
				int alpha = pixel >> 24 & 255;
				buffer[position++] = (byte)((value & 65280) >> 8);
				buffer[position++] = (byte)(value & 255);
				// The third byte is alpha and the fourth is fixed at 255, giving a 4-byte stride.
				buffer[position++] = (byte)alpha;
				buffer[position++] = 255;
			}
			this.clyn = position;
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			PaletteMatcher matcher = this.clxs;
			byte[] buffer = this.clym;
			int position = this.clyn;
			int indexBits = TiffPixelPacker.TiffRowWriterBase.clyx(matcher.EntriesCount);
			int shift = 16 - indexBits;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				int value = matcher.GetNearestColorIndex(-16777216 | pixel) << shift & 65535;
				int alpha = pixel >> 24 & 255;
				buffer[position++] = (byte)((value & 65280) >> 8);
				buffer[position++] = (byte)(value & 255);
				buffer[position++] = (byte)alpha;
				buffer[position++] = 255;
			}
			this.clyn = position;
		}
    }

    [Marker(MarkerKind.oj)]
    private sealed partial class DitheredRgbWriter : LookupRowWriter
    {
        /// <summary>
        /// Converts each pixel through the base's lookup tables, as LookupRgbWriter does. It then
        /// writes each of the three results as a byte difference from the previous pixel's result.
        /// clyl is set to the width and decides, after each call, whether the running previous
        /// values are kept or cleared.
        /// </summary>
        public DitheredRgbWriter(int width, int height, int samplesCount, TiffOptions options, WriteContext stream) : base(width, height, 1, samplesCount, options, stream)
		{
			this.clyl = width;
		}

		[ProtectedCtor]
		protected DitheredRgbWriter()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			// dgza holds nine 256-entry tables, and each output sums three entries, one per input
			// channel. The array therefore needs at least 2304 entries, since the highest index is
			// 2048 + 255.
			int[] lookup = this.dgza;
			byte[] buffer = this.clym;
			int position = this.clyn;
			byte previousFirst = this.clxt;
			byte previousSecond = this.clxu;
			byte previousThird = this.clxv;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				// The sum is shifted right 16 to get the integer channel, so entries carry 16
				// fractional bits. The blocks used are 0/256/512 for first, 1536/1792/2048 for
				// second and 768/1024/1280 for third, so second reads the last three tables, not
				// the middle ones.
				int first = lookup[red] + lookup[(int)green + 256] + lookup[(int)blue + 512] >> 16;
				int second = lookup[red + 1536] + lookup[(int)green + 1792] + lookup[(int)blue + 2048] >> 16;
				int third = lookup[red + 768] + lookup[(int)green + 1024] + lookup[(int)blue + 1280] >> 16;
				// Clamping to 0..255 keeps the later byte cast from wrapping; a sum giving 270
				// becomes 255, and -3 becomes 0.
				if (first < 0)
				{
					first = 0;
				}
				else if (first > 255)
				{
					first = 255;
				}
				if (second < 0)
				{
					second = 0;
				}
				else if (second > 255)
				{
					second = 255;
				}
				if (third < 0)
				{
					third = 0;
				}
				else if (third > 255)
				{
					third = 255;
				}
				// Differences wrap modulo 256: a value of 10 after 250 is written as (byte)(10 -
				// 250) = 16, and adding 16 to 250 modulo 256 gives back 10.
				buffer[position++] = (byte)((byte)first - previousFirst);
				buffer[position++] = (byte)((byte)second - previousSecond);
				buffer[position++] = (byte)((byte)third - previousThird);
				previousFirst = (byte)first;
				previousSecond = (byte)second;
				previousThird = (byte)third;
			}
			this.clyn = position;
			// When this call covered exactly clyl pixels, the previous values are zeroed and the
			// next call starts a fresh difference chain. Any other length keeps them, so the next
			// call continues the differences.
			if (this.clyl - (long)length != 0L)
			{
				this.clxt = previousFirst;
				this.clxu = previousSecond;
				this.clxv = previousThird;
				return;
			}
			this.clxt = 0;
			this.clxu = 0;
			this.clxv = 0;
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input, including the carry-or-reset of the previous
		/// values.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			int[] lookup = this.dgza;
			byte[] buffer = this.clym;
			int position = this.clyn;
			byte previousFirst = this.clxt;
			byte previousSecond = this.clxu;
			byte previousThird = this.clxv;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				int first = lookup[red] + lookup[(int)green + 256] + lookup[(int)blue + 512] >> 16;
				int second = lookup[red + 1536] + lookup[(int)green + 1792] + lookup[(int)blue + 2048] >> 16;
				int third = lookup[red + 768] + lookup[(int)green + 1024] + lookup[(int)blue + 1280] >> 16;
				if (first < 0)
				{
					first = 0;
				}
				else if (first > 255)
				{
					first = 255;
				}
				if (second < 0)
				{
					second = 0;
				}
				else if (second > 255)
				{
					second = 255;
				}
				if (third < 0)
				{
					third = 0;
				}
				else if (third > 255)
				{
					third = 255;
				}
				buffer[position++] = (byte)((byte)first - previousFirst);
				buffer[position++] = (byte)((byte)second - previousSecond);
				buffer[position++] = (byte)((byte)third - previousThird);
				previousFirst = (byte)first;
				previousSecond = (byte)second;
				previousThird = (byte)third;
			}
			this.clyn = position;
			if (this.clyl - (long)length != 0L)
			{
				this.clxt = previousFirst;
				this.clxu = previousSecond;
				this.clxv = previousThird;
				return;
			}
			this.clxt = 0;
			this.clxu = 0;
			this.clxv = 0;
		}
    }

    [Marker(MarkerKind.oj)]
    private sealed partial class Palette8Writer : TiffRowWriterBase
    {
        /// <summary>
        /// Maps each pixel to one byte holding its nearest palette index; a null palette throws
        /// ArgumentNullException.
        /// </summary>
        public Palette8Writer(TiffOptions options, int width, int height, int samplesCount, IColorPalette palette, WriteContext stream) : base(options, width, height, samplesCount, 8, stream)
		{
			if (palette == null)
			{
				throw new ArgumentNullException("palette");
			}
			this.clxw = palette;
			this.clxx = new PaletteMatcher(palette);
		}

		[ProtectedCtor]
		protected Palette8Writer()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			PaletteMatcher matcher = this.clxx;
			byte[] buffer = this.clym;
			int position = this.clyn;
			for (int i = 0; i < length; i++)
			{
				// The byte cast keeps only the low 8 bits of the index, so index 300 would be
				// stored as 44.
				byte colorIndex = (byte)matcher.GetNearestColorIndex(src[index++]);
				buffer[position++] = colorIndex;
			}
			this.clyn = position;
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			PaletteMatcher matcher = this.clxx;
			byte[] buffer = this.clym;
			int position = this.clyn;
			for (int i = 0; i < length; i++)
			{
				byte colorIndex = (byte)matcher.GetNearestColorIndex(src[index++]);
				buffer[position++] = colorIndex;
			}
			this.clyn = position;
		}
    }

    /// <summary>
    /// Writes the three clamped lookup results as plain bytes, 3 per pixel, with no differences and
    /// no state between calls; the base receives 24 bits per pixel.
    /// </summary>
    [Marker(MarkerKind.oj)]
    private sealed class LookupRgbWriter : LookupRowWriter
    {
        public LookupRgbWriter(int width, int height, int samplesCount, TiffOptions options, WriteContext stream) : base(width, height, samplesCount, 24, options, stream)
		{
		}

		[ProtectedCtor]
		protected LookupRgbWriter()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			int[] lookup = this.dgza;
			byte[] buffer = this.clym;
			int position = this.clyn;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				int red = (byte)(pixel >> 16);
				int green = (byte)(pixel >> 8);
				int blue = (byte)pixel;
				// Same table layout as DitheredRgbWriter: each output sums three table entries, is
				// shifted right 16 and is clamped below.
				int first = lookup[red] + lookup[green + 256] + lookup[blue + 512] >> 16;
				int second = lookup[red + 1536] + lookup[green + 1792] + lookup[blue + 2048] >> 16;
				int third = lookup[red + 768] + lookup[green + 1024] + lookup[blue + 1280] >> 16;
				if (first < 0)
				{
					first = 0;
				}
				else if (first > 255)
				{
					first = 255;
				}
				if (second < 0)
				{
					second = 0;
				}
				else if (second > 255)
				{
					second = 255;
				}
				if (third < 0)
				{
					third = 0;
				}
				else if (third > 255)
				{
					third = 255;
				}
				// Output order is first, second, third, where second comes from the tables at 1536
				// and above.
				buffer[position++] = (byte)first;
				buffer[position++] = (byte)second;
				buffer[position++] = (byte)third;
			}
			this.clyn = position;
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			int[] lookup = this.dgza;
			byte[] buffer = this.clym;
			int position = this.clyn;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				int red = (byte)(pixel >> 16);
				int green = (byte)(pixel >> 8);
				int blue = (byte)pixel;
				int first = lookup[red] + lookup[green + 256] + lookup[blue + 512] >> 16;
				int second = lookup[red + 1536] + lookup[green + 1792] + lookup[blue + 2048] >> 16;
				int third = lookup[red + 768] + lookup[green + 1024] + lookup[blue + 1280] >> 16;
				if (first < 0)
				{
					first = 0;
				}
				else if (first > 255)
				{
					first = 255;
				}
				if (second < 0)
				{
					second = 0;
				}
				else if (second > 255)
				{
					second = 255;
				}
				if (third < 0)
				{
					third = 0;
				}
				else if (third > 255)
				{
					third = 255;
				}
				buffer[position++] = (byte)first;
				buffer[position++] = (byte)second;
				buffer[position++] = (byte)third;
			}
			this.clyn = position;
		}
    }

    [Marker(MarkerKind.oj)]
    private sealed partial class PredictorRgb48Writer : TiffRowWriterBase
    {
        /// <summary>
        /// Writes 6 bytes per pixel as three 16-bit samples; the first byte of each holds the 8-bit
        /// channel difference and the second is zero. Previous values persist in clxy, clxz and
        /// clya between calls.
        /// </summary>
        public PredictorRgb48Writer(TiffOptions options, int width, int height, int samplesCount, WriteContext stream) : base(options, width, height, samplesCount, 48, stream)
		{
		}

		[ProtectedCtor]
		protected PredictorRgb48Writer()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			int previousRed = this.clxy;
			int previousGreen = this.clxz;
			int previousBlue = this.clya;
			// remaining counts down from clyl once per pixel within this call. When it reaches a
			// multiple of clyk, the previous values are cleared so the next pixel differs from
			// zero. Example: with clyl 6 and clyk 3, resets happen after the 3rd pixel (remaining
			// 3) and after the 6th (remaining 0).
			long remaining = this.clyl;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				int red = (pixel >> 16) & 255;
				int green = (pixel >> 8) & 255;
				int blue = pixel & 255;
				// Negative differences wrap in the byte cast: red 10 after 40 gives -30, stored as
				// 226.
				int delta = red - previousRed;
				buffer[position] = (byte)delta;
				// The second byte of each sample is always zero.
				buffer[position + 1] = 0;
				delta = green - previousGreen;
				buffer[position + 2] = (byte)delta;
				buffer[position + 3] = 0;
				delta = blue - previousBlue;
				buffer[position + 4] = (byte)delta;
				buffer[position + 5] = 0;
				position += 6;
				remaining -= 1L;
				if (remaining % this.clyk == 0L)
				{
					previousRed = 0;
					previousGreen = 0;
					previousBlue = 0;
				}
				else
				{
					previousRed = red;
					previousGreen = green;
					previousBlue = blue;
				}
			}
			// Saving the previous values keeps the difference chain going across calls.
			this.clyn = position;
			this.clxy = previousRed;
			this.clxz = previousGreen;
			this.clya = previousBlue;
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			int previousRed = this.clxy;
			int previousGreen = this.clxz;
			int previousBlue = this.clya;
			long remaining = this.clyl;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				int red = (pixel >> 16) & 255;
				int green = (pixel >> 8) & 255;
				int blue = pixel & 255;
				int delta = red - previousRed;
				buffer[position] = (byte)delta;
				buffer[position + 1] = 0;
				delta = green - previousGreen;
				buffer[position + 2] = (byte)delta;
				buffer[position + 3] = 0;
				delta = blue - previousBlue;
				buffer[position + 4] = (byte)delta;
				buffer[position + 5] = 0;
				position += 6;
				remaining -= 1L;
				if (remaining % this.clyk == 0L)
				{
					previousRed = 0;
					previousGreen = 0;
					previousBlue = 0;
				}
				else
				{
					previousRed = red;
					previousGreen = green;
					previousBlue = blue;
				}
			}
			this.clyn = position;
			this.clxy = previousRed;
			this.clxz = previousGreen;
			this.clya = previousBlue;
		}
    }

    /// <summary>
    /// Writes 3 bytes per pixel, each the byte difference of a channel from the previous pixel's
    /// channel. Previous values are kept in clzi, clzj and clzk between calls.
    /// </summary>
    [Marker(MarkerKind.oj)]
    private sealed class DeltaRgbWriter : PredictiveRowWriterBase
    {
        public DeltaRgbWriter(TiffOptions options, int width, int height, WriteContext stream) : base(options, width, height, 24, stream)
		{
		}

		[ProtectedCtor]
		protected DeltaRgbWriter()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			byte previousRed = this.clzi;
			byte previousGreen = this.clzj;
			byte previousBlue = this.clzk;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				// byte minus byte is computed as int and wrapped by the cast; 5 - 200 = -195 is
				// stored as 61.
				buffer[position] = (byte)(red - previousRed);
				buffer[position + 1] = (byte)(green - previousGreen);
				buffer[position + 2] = (byte)(blue - previousBlue);
				position += 3;
				previousRed = red;
				previousGreen = green;
				previousBlue = blue;
			}
			// The state fields are stored before clzm receives this call's pixel count.
			this.clyn = position;
			this.clzi = previousRed;
			this.clzj = previousGreen;
			this.clzk = previousBlue;
			this.clzm(length);
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			byte previousRed = this.clzi;
			byte previousGreen = this.clzj;
			byte previousBlue = this.clzk;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				buffer[position] = (byte)(red - previousRed);
				buffer[position + 1] = (byte)(green - previousGreen);
				buffer[position + 2] = (byte)(blue - previousBlue);
				position += 3;
				previousRed = red;
				previousGreen = green;
				previousBlue = blue;
			}
			this.clyn = position;
			this.clzi = previousRed;
			this.clzj = previousGreen;
			this.clzk = previousBlue;
			this.clzm(length);
		}
    }

    [Marker(MarkerKind.oj)]
    private sealed partial class Rgba64Writer : TiffRowWriterBase
    {
        /// <summary>
        /// Writes four 16-bit samples per pixel (R, G, B, A), with the 8-bit value in the first
        /// byte and zero in the second. clyc records whether clyp.AlphaStorage is Associated; when
        /// it is, the color channels are premultiplied by alpha.
        /// </summary>
        public Rgba64Writer(TiffOptions options, int width, int height, int samplesCount, int bytesPerPixel, int bitsPerSample, WriteContext stream) : base(options, width, height, samplesCount, bitsPerSample, stream)
		{
			this.clyb = bytesPerPixel;
			this.clyc = (this.clyp.AlphaStorage == TiffAlphaStorage.Associated);
		}

		[ProtectedCtor]
		protected Rgba64Writer()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			// The offset advances by clyb * 2 bytes per pixel, and the 8 bytes written sit at the
			// start of each stride.
			int step = this.clyb * 2;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				int alpha = (pixel >> 24) & 255;
				int red = (pixel >> 16) & 255;
				int green = (pixel >> 8) & 255;
				int blue = pixel & 255;
				if (this.clyc)
				{
					// Integer premultiply truncates: red 200 with alpha 128 gives 25600 / 255 =
					// 100. Alpha 0 gives 0, and alpha 255 leaves the value unchanged.
					red = red * alpha / 255;
					green = green * alpha / 255;
					blue = blue * alpha / 255;
				}
				buffer[position] = (byte)red;
				buffer[position + 1] = 0;
				buffer[position + 2] = (byte)green;
				buffer[position + 3] = 0;
				buffer[position + 4] = (byte)blue;
				buffer[position + 5] = 0;
				buffer[position + 6] = (byte)alpha;
				buffer[position + 7] = 0;
				position += step;
			}
			this.clyn = position;
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			int step = this.clyb * 2;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				int alpha = (pixel >> 24) & 255;
				int red = (pixel >> 16) & 255;
				int green = (pixel >> 8) & 255;
				int blue = pixel & 255;
				if (this.clyc)
				{
					red = red * alpha / 255;
					green = green * alpha / 255;
					blue = blue * alpha / 255;
				}
				buffer[position] = (byte)red;
				buffer[position + 1] = 0;
				buffer[position + 2] = (byte)green;
				buffer[position + 3] = 0;
				buffer[position + 4] = (byte)blue;
				buffer[position + 5] = 0;
				buffer[position + 6] = (byte)alpha;
				buffer[position + 7] = 0;
				position += step;
			}
			this.clyn = position;
		}
    }

    [Marker(MarkerKind.oj)]
    private sealed partial class DeltaRgba64Writer : TiffRowWriterBase
    {
        /// <summary>
        /// Combines Rgba64Writer's layout and optional premultiply with per-channel differences;
        /// previous values live in clyf, clyg, clyh and clye. This constructor takes bitsPerSample
        /// before bytesPerPixel, the reverse of Rgba64Writer's order.
        /// </summary>
        public DeltaRgba64Writer(TiffOptions options, int width, int height, int samplesCount, int bitsPerSample, int bytesPerPixel, WriteContext stream) : base(options, width, height, samplesCount, bitsPerSample, stream)
		{
			this.clyd = bytesPerPixel;
			this.clyi = (this.clyp.AlphaStorage == TiffAlphaStorage.Associated);
		}

		[ProtectedCtor]
		protected DeltaRgba64Writer()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			int step = this.clyd * 2;
			byte previousRed = this.clyf;
			byte previousGreen = this.clyg;
			byte previousBlue = this.clyh;
			byte previousAlpha = this.clye;
			long remaining = this.clyl;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				int alpha = (pixel >> 24) & 255;
				int red = (pixel >> 16) & 255;
				int green = (pixel >> 8) & 255;
				int blue = pixel & 255;
				// Premultiplying happens before differencing, so differences are taken between
				// premultiplied values.
				if (this.clyi)
				{
					red = red * alpha / 255;
					green = green * alpha / 255;
					blue = blue * alpha / 255;
				}
				// Each difference is wrapped to a byte in the first byte of its sample, and the
				// second byte is zero.
				buffer[position] = (byte)(red - (int)previousRed);
				buffer[position + 1] = 0;
				buffer[position + 2] = (byte)(green - (int)previousGreen);
				buffer[position + 3] = 0;
				buffer[position + 4] = (byte)(blue - (int)previousBlue);
				buffer[position + 5] = 0;
				buffer[position + 6] = (byte)(alpha - (int)previousAlpha);
				buffer[position + 7] = 0;
				position += step;
				// Same countdown reset as PredictorRgb48Writer: remaining starts at clyl in each
				// call, and the previous values clear whenever it reaches a multiple of clyk.
				remaining -= 1L;
				if (remaining % this.clyk == 0L)
				{
					previousAlpha = 0;
					previousRed = 0;
					previousGreen = 0;
					previousBlue = 0;
				}
				else
				{
					// The stored previous values are the premultiplied ones, matching what was
					// differenced.
					previousAlpha = (byte)alpha;
					previousRed = (byte)red;
					previousGreen = (byte)green;
					previousBlue = (byte)blue;
				}
			}
			this.clyn = position;
			this.clyf = previousRed;
			this.clyg = previousGreen;
			this.clyh = previousBlue;
			this.clye = previousAlpha;
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			int step = this.clyd * 2;
			byte previousRed = this.clyf;
			byte previousGreen = this.clyg;
			byte previousBlue = this.clyh;
			byte previousAlpha = this.clye;
			long remaining = this.clyl;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				int alpha = (pixel >> 24) & 255;
				int red = (pixel >> 16) & 255;
				int green = (pixel >> 8) & 255;
				int blue = pixel & 255;
				if (this.clyi)
				{
					red = red * alpha / 255;
					green = green * alpha / 255;
					blue = blue * alpha / 255;
				}
				buffer[position] = (byte)(red - (int)previousRed);
				buffer[position + 1] = 0;
				buffer[position + 2] = (byte)(green - (int)previousGreen);
				buffer[position + 3] = 0;
				buffer[position + 4] = (byte)(blue - (int)previousBlue);
				buffer[position + 5] = 0;
				buffer[position + 6] = (byte)(alpha - (int)previousAlpha);
				buffer[position + 7] = 0;
				position += step;
				remaining -= 1L;
				if (remaining % this.clyk == 0L)
				{
					previousAlpha = 0;
					previousRed = 0;
					previousGreen = 0;
					previousBlue = 0;
				}
				else
				{
					previousAlpha = (byte)alpha;
					previousRed = (byte)red;
					previousGreen = (byte)green;
					previousBlue = (byte)blue;
				}
			}
			this.clyn = position;
			this.clyf = previousRed;
			this.clyg = previousGreen;
			this.clyh = previousBlue;
			this.clye = previousAlpha;
		}
    }

    [Marker(MarkerKind.oj)]
    private sealed partial class DeltaRgba32Writer : PredictiveRowWriterBase
    {
        /// <summary>
        /// Writes 4 difference bytes per pixel in R, G, B, A order, stepping by clze. Previous
        /// values carry over in clzi through clzl, and clzm receives the pixel count after they are
        /// saved.
        /// </summary>
        public DeltaRgba32Writer(TiffOptions options, int width, int height, int bitsPerSample, int bytesPerPixel, WriteContext stream) : base(options, width, height, bitsPerSample, stream)
		{
			this.clze = bytesPerPixel;
		}

		[ProtectedCtor]
		protected DeltaRgba32Writer()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			byte previousRed = this.clzi;
			byte previousGreen = this.clzj;
			byte previousBlue = this.clzk;
			byte previousAlpha = this.clzl;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				byte alpha = (byte)(pixel >> 24);
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				// Each byte wraps modulo 256: alpha 255 after 0 stores 255, and alpha 0 after 255
				// stores 1.
				buffer[position] = (byte)(red - previousRed);
				buffer[position + 1] = (byte)(green - previousGreen);
				buffer[position + 2] = (byte)(blue - previousBlue);
				buffer[position + 3] = (byte)(alpha - previousAlpha);
				position += this.clze;
				previousAlpha = alpha;
				previousRed = red;
				previousGreen = green;
				previousBlue = blue;
			}
			this.clyn = position;
			this.clzi = previousRed;
			this.clzj = previousGreen;
			this.clzk = previousBlue;
			this.clzl = previousAlpha;
			this.clzm(length);
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			byte previousRed = this.clzi;
			byte previousGreen = this.clzj;
			byte previousBlue = this.clzk;
			byte previousAlpha = this.clzl;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				byte alpha = (byte)(pixel >> 24);
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				buffer[position] = (byte)(red - previousRed);
				buffer[position + 1] = (byte)(green - previousGreen);
				buffer[position + 2] = (byte)(blue - previousBlue);
				buffer[position + 3] = (byte)(alpha - previousAlpha);
				position += this.clze;
				previousAlpha = alpha;
				previousRed = red;
				previousGreen = green;
				previousBlue = blue;
			}
			this.clyn = position;
			this.clzi = previousRed;
			this.clzj = previousGreen;
			this.clzk = previousBlue;
			this.clzl = previousAlpha;
			this.clzm(length);
		}
    }

    [Marker(MarkerKind.oj)]
    private sealed partial class DeltaPalette16Writer : TiffRowWriterBase
    {
        /// <summary>
        /// Writes 16-bit samples holding the difference between consecutive palette indices,
        /// shifted into the top bits as in ShiftedPalette16Writer; the previous index lives in
        /// clzh.
        /// </summary>
        public DeltaPalette16Writer(TiffOptions options, int width, int height, int samplesCount, IColorPalette palette, WriteContext stream) : base(options, width, height, samplesCount, 16, stream)
		{
			if (palette == null)
			{
				throw new ArgumentNullException("palette");
			}
			this.clzf = palette;
			this.clzg = new PaletteMatcher(palette);
		}

		[ProtectedCtor]
		protected DeltaPalette16Writer()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			PaletteMatcher matcher = this.clzg;
			byte[] buffer = this.clym;
			int position = this.clyn;
			int previousIndex = this.clzh;
			int indexBits = TiffPixelPacker.TiffRowWriterBase.clyx(matcher.EntriesCount);
			int shift = 16 - indexBits;
			long remaining = this.clyl;
			for (int i = 0; i < length; i++)
			{
				int rgb = src[index++];
				int nearestColorIndex = matcher.GetNearestColorIndex(rgb);
				// Subtraction binds tighter than <<, so the difference is shifted and then masked
				// to 16 bits. Example with shift 12: index 2 after 5 gives -3 << 12 = -12288, and
				// & 65535 gives 53248, written as bytes 208 and 0.
				int value = nearestColorIndex - previousIndex << shift & 65535;
				buffer[position++] = (byte)((value & 65280) >> 8);
				buffer[position++] = (byte)(value & 255);
				// Same countdown reset as the other difference writers, based on clyl and clyk.
				remaining -= 1L;
				if (remaining % this.clyk == 0L)
				{
					previousIndex = 0;
				}
				else
				{
					previousIndex = nearestColorIndex;
				}
			}
			this.clyn = position;
			this.clzh = previousIndex;
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			PaletteMatcher matcher = this.clzg;
			byte[] buffer = this.clym;
			int position = this.clyn;
			int previousIndex = this.clzh;
			int indexBits = TiffPixelPacker.TiffRowWriterBase.clyx(matcher.EntriesCount);
			int shift = 16 - indexBits;
			long remaining = this.clyl;
			for (int i = 0; i < length; i++)
			{
				int rgb = src[index++];
				int nearestColorIndex = matcher.GetNearestColorIndex(rgb);
				int value = nearestColorIndex - previousIndex << shift & 65535;
				buffer[position++] = (byte)((value & 65280) >> 8);
				buffer[position++] = (byte)(value & 255);
				remaining -= 1L;
				if (remaining % this.clyk == 0L)
				{
					previousIndex = 0;
				}
				else
				{
					previousIndex = nearestColorIndex;
				}
			}
			this.clyn = position;
			this.clzh = previousIndex;
		}
    }

    [Marker(MarkerKind.oj)]
    private sealed partial class Palette1BitWriter : TiffRowWriterBase
    {
        /// <summary>
        /// Packs one bit per pixel, most significant bit first: a bit is set when the matcher's
        /// cjou delegate returns 1 and cleared for any other index. clyo is the bit cursor, 7 down
        /// to 0, within the byte at clyn; it is kept between calls so the next call continues in
        /// the same byte.
        /// </summary>
        public Palette1BitWriter(TiffOptions options, int width, int height, int samplesCount, IColorPalette palette, WriteContext stream) : base(options, width, height, samplesCount, 1, stream)
		{
			if (palette == null)
			{
				throw new ArgumentNullException("palette");
			}
			this.clzn = palette;
			this.clzo = new PaletteMatcher(palette);
		}

		[ProtectedCtor]
		protected Palette1BitWriter()
		{
		}

		protected override unsafe void PackPixels(int[] src, int index, int length)
		{
			// The loop state lives in a BitPackState object so the callback passed to
			// PixelConverter.bvhf can read and advance it. Position and bit cursor are copied back
			// from it after bvhf returns.
			TiffPixelPacker.Palette1BitWriter.BitPackState state = new TiffPixelPacker.Palette1BitWriter.BitPackState();
			state.clzq = length;
			state.clzt = index;
			PaletteMatcher matcher = this.clzo;
			state.clzw = matcher.cjou;
			state.clzr = this.clym;
			state.clzs = this.clyn;
			state.clzp = this.clyo;
			// The cache maps each color to its index for this call only, so each distinct color
			// reaches the delegate once per call.
			state.clzu = new Dictionary<int, int>();
			// Only src and the callback are passed; length and start index reach PackBitRow
			// through clzq and clzt.
			PixelConverter.bvhf(src, (int[])null, new PixelConverter.ScanlineCallback(state.PackBitRow));
			this.clyn = state.clzs;
			this.clyo = state.clzp;
		}

		/// <summary>
		/// Does the same bit packing without the callback; each pass of the loop fills at most what
		/// is left of the current byte.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			ColorIndexFunc colorDelegate = this.clzo.cjou;
			byte[] buffer = this.clym;
			int position = this.clyn;
			int bitPosition = this.clyo;
			Dictionary<int, int> computedColors = new Dictionary<int, int>();
			while (length > 0)
			{
				// bits is the number of free bit slots left in the current byte, capped by the
				// pixels remaining. Example: bitPosition 7 and length 10 fill bits 7..0 of one
				// byte and move to the next byte. They then fill bits 7 and 6 and leave the cursor
				// at 5.
				var bits = Math.Min(bitPosition + 1, length);
				// The current byte is read first so bits outside this pass keep their earlier
				// values.
				byte current = buffer[position];
				for (int i = 0; i < bits; i++)
				{
					int color = src[index++];
					int colorIndex;
					if (!computedColors.TryGetValue(color, out colorIndex))
					{
						colorIndex = colorDelegate(color);
						computedColors.Add(color, colorIndex);
					}
					var bitOffset = (byte)(1 << bitPosition);
					// Only index 1 sets the bit; index 0 and any other index clear it.
					current = (colorIndex == 1) ? (byte)(current | bitOffset) : (byte)(current & (~bitOffset));
					bitPosition--;
				}
				buffer[position] = current;
				length -= bits;
				// After the eighth bit the cursor wraps to 7 and the offset moves to the next
				// byte; otherwise the byte stays partly filled for the next call.
				if (bitPosition < 0)
				{
					bitPosition = 7;
					position++;
				}
			}
			this.clyn = position;
			this.clyo = bitPosition;
		}

		internal sealed partial class BitPackState
		{
			/// <summary>
			/// Carries PackBitRow's loop state: clzq is pixels left, clzt the read index, clzr the
			/// buffer, clzs the byte offset and clzp the bit cursor. clzu is the color cache, clzv
			/// the last index and clzw the color-to-index delegate.
			/// </summary>
			public BitPackState()
			{
			}

			/// <summary>
			/// Does the same packing as PackPixelSpan, reading pixels through the pointer at offset
			/// clzt; the secondary pointer is not read.
			/// </summary>
			internal unsafe void PackBitRow(int* pixels, int* secondary)
			{
				while (this.clzq > 0)
				{
					int count = Math.Min(this.clzp + 1, this.clzq);
					byte current = this.clzr[this.clzs];
					for (int i = 0; i < count; i++)
					{
						int color = pixels[this.clzt];
						this.clzt++;
						// TryGetValue writes straight into the clzv field and sets it to 0 on a
						// miss, after which the delegate result replaces it before use.
						if (!this.clzu.TryGetValue(color, out this.clzv))
						{
							this.clzv = this.clzw(color);
							this.clzu.Add(color, this.clzv);
						}
						byte bitOffset = (byte)(1 << this.clzp);
						if (this.clzv == 1)
						{
							current |= bitOffset;
						}
						else
						{
							current &= (byte)~bitOffset;
						}
						this.clzp--;
					}
					this.clzr[this.clzs] = current;
					this.clzq -= count;
					// As in PackPixelSpan, a fully used byte moves the offset on and resets the
					// cursor to 7.
					if (this.clzp < 0)
					{
						this.clzp = 7;
						this.clzs++;
					}
				}
			}
		}
    }

    [Marker(MarkerKind.oj)]
    private sealed partial class Palette16Writer : TiffRowWriterBase
    {
        /// <summary>
        /// Writes each nearest palette index unshifted as a 16-bit big-endian sample; index 300
        /// becomes bytes 1 and 44.
        /// </summary>
        public Palette16Writer(TiffOptions options, int width, int height, int samplesCount, IColorPalette palette, WriteContext stream) : base(options, width, height, samplesCount, 16, stream)
		{
			if (palette == null)
			{
				throw new ArgumentNullException("palette");
			}
			this.cmaf = palette;
			this.cmag = new PaletteMatcher(palette);
		}

		[ProtectedCtor]
		protected Palette16Writer()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			PaletteMatcher matcher = this.cmag;
			byte[] buffer = this.clym;
			int position = this.clyn;
			for (int i = 0; i < length; i++)
			{
				int nearestColorIndex = matcher.GetNearestColorIndex(src[index++]);
				// Masking with 65280 and shifting right 8 gives the high byte; bits above 15 are
				// dropped.
				buffer[position++] = (byte)((nearestColorIndex & 65280) >> 8);
				buffer[position++] = (byte)(nearestColorIndex & 255);
			}
			this.clyn = position;
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			PaletteMatcher matcher = this.cmag;
			byte[] buffer = this.clym;
			int position = this.clyn;
			for (int i = 0; i < length; i++)
			{
				int nearestColorIndex = matcher.GetNearestColorIndex(src[index++]);
				buffer[position++] = (byte)((nearestColorIndex & 65280) >> 8);
				buffer[position++] = (byte)(nearestColorIndex & 255);
			}
			this.clyn = position;
		}
    }

    /// <summary>
    /// Premultiplies each color by its alpha in floating point and writes 3 bytes per pixel; the
    /// alpha value itself is not written.
    /// </summary>
    [Marker(MarkerKind.oj)]
    private sealed class PremultipliedRgbWriter : TiffRowWriterBase
    {
        public PremultipliedRgbWriter(TiffOptions options, int width, int height, int samplesCount, WriteContext stream) : base(options, width, height, samplesCount, 24, stream)
		{
		}

		[ProtectedCtor]
		protected PremultipliedRgbWriter()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				// alpha is a fraction from 0 to 1, and casting the product to byte truncates: 200
				// with alpha 128 gives 200 * 0.50196 = 100.39, stored as 100.
				float alpha = (pixel >> 24 & 255) / 255f;
				byte red = (byte)((float)(pixel >> 16 & 255) * alpha);
				byte green = (byte)((float)(pixel >> 8 & 255) * alpha);
				byte blue = (byte)((float)(pixel & 255) * alpha);
				buffer[position++] = red;
				buffer[position++] = green;
				buffer[position++] = blue;
			}
			this.clyn = position;
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				float alpha = (pixel >> 24 & 255) / 255f;
				byte red = (byte)((float)(pixel >> 16 & 255) * alpha);
				byte green = (byte)((float)(pixel >> 8 & 255) * alpha);
				byte blue = (byte)((float)(pixel & 255) * alpha);
				buffer[position++] = red;
				buffer[position++] = green;
				buffer[position++] = blue;
			}
			this.clyn = position;
		}
    }

    [Marker(MarkerKind.oj)]
    private sealed partial class Palette4BitWriter : TiffRowWriterBase
    {
        /// <summary>
        /// Packs two 4-bit palette indices per byte, high nibble first. clyo is the bit cursor, 7
        /// at the high nibble and 3 at the low one, and it is kept between calls.
        /// </summary>
        public Palette4BitWriter(TiffOptions options, int width, int height, int samplesCount, IColorPalette palette, WriteContext stream) : base(options, width, height, samplesCount, 4, stream)
		{
			if (palette == null)
			{
				throw new ArgumentNullException("palette");
			}
			this.cmah = palette;
			this.cmai = new PaletteMatcher(palette);
		}

		[ProtectedCtor]
		protected Palette4BitWriter()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			PaletteMatcher matcher = this.cmai;
			byte[] buffer = this.clym;
			int position = this.clyn;
			int bitPosition = this.clyo;
			while (length > 0)
			{
				// (bitPosition + 1) >> 2 gives the free nibbles in the current byte: 2 at cursor 7
				// and 1 at cursor 3.
				int count = Math.Min(bitPosition + 1 >> 2, length);
				byte current = this.clym[position];
				for (int i = 0; i < count; i++)
				{
					int nearestColorIndex = matcher.GetNearestColorIndex(src[index++]);
					// shift is 4 for the high nibble and 0 for the low one. The mask clears that
					// nibble before the index is OR-ed in, so the other nibble keeps its value.
					int shift = bitPosition - 3;
					current &= (byte)(~(15 << shift));
					current |= (byte)(nearestColorIndex << shift);
					bitPosition -= 4;
				}
				buffer[position] = current;
				length -= count;
				// After the low nibble the cursor drops to -1, wraps to 7, and the offset moves to
				// the next byte.
				if (bitPosition < 0)
				{
					bitPosition = 7;
					position++;
				}
			}
			this.clyn = position;
			this.clyo = bitPosition;
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			PaletteMatcher matcher = this.cmai;
			byte[] buffer = this.clym;
			int position = this.clyn;
			int bitPosition = this.clyo;
			while (length > 0)
			{
				int count = Math.Min(bitPosition + 1 >> 2, length);
				byte current = this.clym[position];
				for (int i = 0; i < count; i++)
				{
					int nearestColorIndex = matcher.GetNearestColorIndex(src[index++]);
					int shift = bitPosition - 3;
					current &= (byte)(~(15 << shift));
					current |= (byte)(nearestColorIndex << shift);
					bitPosition -= 4;
				}
				buffer[position] = current;
				length -= count;
				if (bitPosition < 0)
				{
					bitPosition = 7;
					position++;
				}
			}
			this.clyn = position;
			this.clyo = bitPosition;
		}
    }

    /// <summary>
    /// Writes RGB as three 16-bit samples, each holding the 8-bit channel in its first byte and
    /// zero in its second. That makes 6 bytes per pixel, with no state between calls.
    /// </summary>
    [Marker(MarkerKind.oj)]
    private sealed class Rgb48Writer : TiffRowWriterBase
    {
        public Rgb48Writer(TiffOptions options, int width, int height, int samplesCount, WriteContext stream) : base(options, width, height, samplesCount, 48, stream)
		{
		}

		[ProtectedCtor]
		protected Rgb48Writer()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				int red = pixel >> 16 & 255;
				int green = pixel >> 8 & 255;
				int blue = pixel & 255;
				buffer[position] = (byte)red;
				buffer[position + 1] = 0;
				buffer[position + 2] = (byte)green;
				buffer[position + 3] = 0;
				buffer[position + 4] = (byte)blue;
				buffer[position + 5] = 0;
				position += 6;
			}
			this.clyn = position;
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			byte[] buffer = this.clym;
			int position = this.clyn;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				int red = pixel >> 16 & 255;
				int green = pixel >> 8 & 255;
				int blue = pixel & 255;
				buffer[position] = (byte)red;
				buffer[position + 1] = 0;
				buffer[position + 2] = (byte)green;
				buffer[position + 3] = 0;
				buffer[position + 4] = (byte)blue;
				buffer[position + 5] = 0;
				position += 6;
			}
			this.clyn = position;
		}
    }

    /// <summary>
    /// Blends each pixel by its alpha over the color from clyp.dmco() and passes the blend through
    /// the lookup tables. The clamped results go into the 6-byte layout of Rgb48Writer.
    /// </summary>
    [Marker(MarkerKind.oj)]
    private sealed class BackgroundBlendRgbWriter : LookupRowWriter
    {
        public BackgroundBlendRgbWriter(int width, int height, int samplesCount, TiffOptions options, WriteContext stream) : base(width, height, samplesCount, 48, options, stream)
		{
		}

		[ProtectedCtor]
		protected BackgroundBlendRgbWriter()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			int[] lookup = this.dgza;
			byte[] buffer = this.clym;
			int position = this.clyn;
			int r = this.clyp.dmco().R;
			int g = this.clyp.dmco().G;
			int b = this.clyp.dmco().B;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				int alpha = pixel >> 24 & 255;
				int r2 = pixel >> 16 & 255;
				int g2 = pixel >> 8 & 255;
				int b2 = pixel & 255;
				// The integer blend truncates: channel 200, alpha 128 and background 255 give
				// (25600 + 32385) / 255 = 227. Alpha 255 keeps the pixel, and alpha 0 gives the
				// background.
				r2 = (r2 * alpha + r * (255 - alpha)) / 255;
				g2 = (g2 * alpha + g * (255 - alpha)) / 255;
				b2 = (b2 * alpha + b * (255 - alpha)) / 255;
				// Same table sums and output order as LookupRgbWriter.
				int first = lookup[r2] + lookup[g2 + 256] + lookup[b2 + 512] >> 16;
				int second = lookup[r2 + 1536] + lookup[g2 + 1792] + lookup[b2 + 2048] >> 16;
				int third = lookup[r2 + 768] + lookup[g2 + 1024] + lookup[b2 + 1280] >> 16;
				if (first < 0)
				{
					first = 0;
				}
				else if (first > 255)
				{
					first = 255;
				}
				if (second < 0)
				{
					second = 0;
				}
				else if (second > 255)
				{
					second = 255;
				}
				if (third < 0)
				{
					third = 0;
				}
				else if (third > 255)
				{
					third = 255;
				}
				buffer[position] = (byte)first;
				buffer[position + 1] = 0;
				buffer[position + 2] = (byte)second;
				buffer[position + 3] = 0;
				buffer[position + 4] = (byte)third;
				buffer[position + 5] = 0;
				position += 6;
			}
			this.clyn = position;
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			int[] lookup = this.dgza;
			byte[] buffer = this.clym;
			int position = this.clyn;
			int r = this.clyp.dmco().R;
			int g = this.clyp.dmco().G;
			int b = this.clyp.dmco().B;
			for (int i = 0; i < length; i++)
			{
				int pixel = src[index++];
				int alpha = pixel >> 24 & 255;
				int r2 = pixel >> 16 & 255;
				int g2 = pixel >> 8 & 255;
				int b2 = pixel & 255;
				r2 = (r2 * alpha + r * (255 - alpha)) / 255;
				g2 = (g2 * alpha + g * (255 - alpha)) / 255;
				b2 = (b2 * alpha + b * (255 - alpha)) / 255;
				int first = lookup[r2] + lookup[g2 + 256] + lookup[b2 + 512] >> 16;
				int second = lookup[r2 + 1536] + lookup[g2 + 1792] + lookup[b2 + 2048] >> 16;
				int third = lookup[r2 + 768] + lookup[g2 + 1024] + lookup[b2 + 1280] >> 16;
				if (first < 0)
				{
					first = 0;
				}
				else if (first > 255)
				{
					first = 255;
				}
				if (second < 0)
				{
					second = 0;
				}
				else if (second > 255)
				{
					second = 255;
				}
				if (third < 0)
				{
					third = 0;
				}
				else if (third > 255)
				{
					third = 255;
				}
				buffer[position] = (byte)first;
				buffer[position + 1] = 0;
				buffer[position + 2] = (byte)second;
				buffer[position + 3] = 0;
				buffer[position + 4] = (byte)third;
				buffer[position + 5] = 0;
				position += 6;
			}
			this.clyn = position;
		}
    }

    [Marker(MarkerKind.oj)]
    private sealed partial class DeltaPalette1BitWriter : TiffRowWriterBase
    {
        /// <summary>
        /// Writes one byte per pixel holding the difference of its palette index from the previous
        /// one. The base gets 1 sample of 8 bits, and the previous index lives in cmak.
        /// </summary>
        public DeltaPalette1BitWriter(TiffOptions options, int width, int height, IColorPalette palette, WriteContext stream) : base(options, width, height, 1, 8, stream)
		{
			if (palette == null)
			{
				throw new ArgumentNullException("palette");
			}
			this.cmaj = palette;
			this.cmal = new PaletteMatcher(palette);
		}

		[ProtectedCtor]
		protected DeltaPalette1BitWriter()
		{
		}

		protected override void PackPixels(int[] src, int index, int length)
		{
			PaletteMatcher matcher = this.cmal;
			byte[] buffer = this.clym;
			int position = this.clyn;
			byte previousIndex = this.cmak;
			for (int i = 0; i < length; i++)
			{
				byte colorIndex = (byte)matcher.GetNearestColorIndex(src[index++]);
				// The difference wraps modulo 256: index 3 after 7 is stored as 252.
				buffer[position++] = (byte)(colorIndex - previousIndex);
				previousIndex = colorIndex;
			}
			this.clyn = position;
			// As in DitheredRgbWriter, a call covering exactly clyl pixels clears the previous
			// index, and calls of other lengths keep it for the next call.
			if (this.clyl - (long)length != 0L)
			{
				this.cmak = previousIndex;
				return;
			}
			this.cmak = 0;
		}

		/// <summary>
		/// Mirrors PackPixels for PixelSpan input, including the carry-or-reset of cmak.
		/// </summary>
		protected override void PackPixelSpan(PixelSpan src, int index, int length)
		{
			PaletteMatcher matcher = this.cmal;
			byte[] buffer = this.clym;
			int position = this.clyn;
			byte previousIndex = this.cmak;
			for (int i = 0; i < length; i++)
			{
				byte colorIndex = (byte)matcher.GetNearestColorIndex(src[index++]);
				buffer[position++] = (byte)(colorIndex - previousIndex);
				previousIndex = colorIndex;
			}
			this.clyn = position;
			if (this.clyl - (long)length != 0L)
			{
				this.cmak = previousIndex;
				return;
			}
			this.cmak = 0;
		}
    }
}
