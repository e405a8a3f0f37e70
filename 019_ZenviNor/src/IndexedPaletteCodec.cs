/*
 * Converts packed pixel bytes into another layout. CmykToRgbConverter2 reads four CMYK bytes per
 * pixel and writes one grey byte. IndexedPaletteCodec repacks indexed pixels from atab bits per
 * pixel to BitsPerPixel bits per pixel. OnConfigured must run first: it sets fgxi and fgxj and
 * fills fgxh with a precomputed output byte for every source byte value and glob.
 * UnpackIndexedRows then does only table lookups, one per source byte and glob.
 */
using System;

using ZenviNor;

/// <summary>
/// 32 BPP CMYK to greyscale loader.
///</summary>
internal sealed class CmykToRgbConverter2 : PixelFormatConverter
{
	/// <summary>
	/// Each pixel takes four source bytes and yields one destination byte. Inverting to cyan and
	/// then using 1 - cyan cancels out, so red is the first byte times the fourth byte over 255.
	/// For example, bytes 255,0,0,255 give red 255, green 0, blue 0 and grey (byte)(0.2126*255) =
	/// 54.
	/// </summary>
	protected override void ConvertCmykToRgb(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		for (int row = 0; row < height; row++)
		{
			// Source rows are spaced by DestStride and destination rows by destinationStride, so
			// the two buffers may have different row padding.
			int sourceIndex = sourceOffset + this.DestStride * row;
			int targetIndex = row * destinationStride + destinationOffset;

			for (int column = 0; column < width; column++)
			{
				double cyan = 1.0 - (double)source[sourceIndex++] / 255.0,
						magenta = 1.0 - (double)source[sourceIndex++] / 255.0,
						yellow = 1.0 - (double)source[sourceIndex++] / 255.0,
						black = 1.0 - (double)source[sourceIndex++] / 255.0;
				// With byte inputs the product already lies within 0 to 255; the Max and Min only
				// guard that range.
				double red = Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - cyan) * (1.0 - black))); //R
				double green = Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - magenta) * (1.0 - black))); //G 
				double blue = Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - yellow) * (1.0 - black))); // B 

				// The weights sum to one, so grey stays within 0..255, and the cast truncates:
				// 54.21 becomes 54.
				destination[targetIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
			}
		}
	}
}

/// <summary>
/// Indexed palette loader (with deferred palette resolution)
///</summary>
internal partial class IndexedPaletteCodec : PixelRowWriter
{
    /// <summary>
    /// Both palettes must be set even for NoDithering, which does not read them, because the null
    /// checks come before any branch.
    /// </summary>
    protected override void OnConfigured()
    {
        if (this.atae == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923323898));
        }
        if (this.ataf == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923323886));
        }
        int value, shift, targetShift, globIndex, globOffset, pixel, paletteIndex, colorIndex;
        byte packed;
        // Derived sizes for atab 1 and BitsPerPixel 4 are 2 source colours, 8 source pixels per
        // byte and mask 1, then 16 target colours, mask 15 and 2 target pixels per byte.
        int sourceColors = (int)(Math.Pow(2, this.atab));
        int sourcePixelsPerByte = 8 / this.atab;
        int sourceMask = sourceColors - 1;
        int targetColors = (int)(Math.Pow(2, this.BitsPerPixel));
        int targetMask = targetColors - 1;
        int targetPixelsPerByte = 8 / this.BitsPerPixel;
        // fgxi is how many target bytes one source byte expands into; in the example 8 / 2 = 4
        // bytes of 2 pixels each.
        this.fgxi = sourcePixelsPerByte / targetPixelsPerByte; // glob count
        int pixelsPerGlob = targetPixelsPerByte;
        // When a target byte holds more pixels than a source byte (for example an 8-bit source to
        // a 4-bit target, where 1 / 2 = 0), one source byte yields a single target byte. Only its
        // high bits are filled, with sourcePixelsPerByte pixels.
        if (this.fgxi == 0)
        {
            this.fgxi = 1;
            pixelsPerGlob = sourcePixelsPerByte;
        }
        // fgxj is the number of source bits consumed per glob, and UnpackIndexedRows uses it to
        // find which glob a bit offset starts in.
        this.fgxj = 8 / this.fgxi; // glob bits

        // The output byte for source byte value v and glob g is stored at v + 256 * g.
        int tableSize = 256 * this.fgxi; // 256 * glob count
        this.fgxh = new byte[tableSize];
        // With ordered dithering, each source pixel's palette colour is matched to the nearest
        // colour in the target palette.
        if (this.atag == ColorConverter3.OrderedDithering)
        {
            ColorPaletteAdapter adapter = new ColorPaletteAdapter(this.ataf);
            int[] sourceEntries = PixelRowWriter.ExpandPalette(this.atae, this.atab).Argb32Entries;
            for (value = 0; value < 256; value++)
            {
                // Pixels are read most significant first: with atab 2 and value 0xE4, shifts 6, 4,
                // 2 and 0 give indexes 3, 2, 1 and 0.
                shift = 8 - this.atab;
                globIndex = 0;
                globOffset = 0;
                while (globIndex < sourcePixelsPerByte)
                {
                    packed = 0;
                    targetShift = 8 - this.BitsPerPixel;
                    for (pixel = 0; pixel < pixelsPerGlob; pixel++)
                    {
                        paletteIndex = (value >> shift) & sourceMask;
                        int color = sourceEntries[paletteIndex];
                        colorIndex = adapter.GetNearestColorIndex(color);
                        // An index too wide for BitsPerPixel bits is replaced by atai, so it
                        // cannot spill into the neighbouring pixel's bits.
                        if (colorIndex > targetMask)
                        {
                            colorIndex = this.atai;
                        } // we lose some information about colors if this is not checked
                        packed |= (byte)(colorIndex << targetShift);
                        shift -= this.atab;
                        targetShift -= this.BitsPerPixel;
                    }
                    this.fgxh[value + globOffset] = packed;
                    globIndex += pixelsPerGlob;
                    globOffset += 256;
                }
            }
            return;
        } // if ( atag == ColorConverter3.OrderedDithering )
        // Without dithering the source index is kept as it is, and any index above targetMask
        // becomes atai.
        if (this.atag == ColorConverter3.NoDithering)
        {
            for (value = 0; value < 256; value++)
            {
                shift = 8 - this.atab;
                globIndex = 0;
                globOffset = 0;
                while (globIndex < sourcePixelsPerByte)
                {
                    packed = 0;
                    targetShift = 8 - this.BitsPerPixel;
                    for (pixel = 0; pixel < pixelsPerGlob; pixel++)
                    {
                        if ((colorIndex = (value >> shift) & sourceMask) > targetMask)
                        {
                            colorIndex = this.atai;
                        } // we lose some information about colors if this is not checked
                        packed |= (byte)(colorIndex << targetShift);
                        shift -= this.atab;
                        targetShift -= this.BitsPerPixel;
                    }
                    this.fgxh[value + globOffset] = packed;
                    globIndex += pixelsPerGlob;
                    globOffset += 256;
                }
            }
            return;
        }
        // Any other mode looks up the source palette index in a byte table from
        // ReadValidatedBytes.
        byte[] mapping = this.ReadValidatedBytes(this.atah, this.ataa, this.TargetFormat, sourceColors, targetColors);
        for (value = 0; value < 256; value++)
        {
            shift = 8 - this.atab;
            globIndex = 0;
            globOffset = 0;
            while (globIndex < sourcePixelsPerByte)
            {
                packed = 0;
                targetShift = 8 - this.BitsPerPixel;
                for (pixel = 0; pixel < pixelsPerGlob; pixel++)
                {
                    paletteIndex = ((value >> shift) & sourceMask);
                    int mapped = mapping[paletteIndex];
                    packed |= (byte)(mapped << targetShift);
                    shift -= this.atab;
                    targetShift -= this.BitsPerPixel;
                }
                this.fgxh[value + globOffset] = packed;
                globIndex += pixelsPerGlob;
                globOffset += 256;
            }
        }
    }

    /// <summary>
    /// Each row reads sourceByteCount bytes from sourceOffset + row * TargetStride and writes
    /// targetByteCount bytes. The first source byte starts at glob startGlob, so a row that begins
    /// mid-byte skips the globs before it, and later bytes start at glob 0.
    /// </summary>
    protected override void UnpackIndexedRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int row, tableOffset, written, glob, column, count;
        int rowBits = width * this.atab;
        // Take 1 bit per pixel, fgxi 4, fgxj 2, bitOffset 3 and width 5: rowBits is 5, one source
        // byte is read, firstTargetByte is 1, targetByteCount is 3 and startGlob is 1, so that
        // byte writes globs 1, 2 and 3.
        int lastByte = (bitOffset + rowBits - 1) / 8;
        int firstByte = bitOffset / 8;
        int sourceByteCount = lastByte - firstByte + 1;
        int firstTargetByte = bitOffset * this.fgxi / 8;
        int targetByteCount = ((rowBits + bitOffset) * this.fgxi - 1) / 8 - firstTargetByte + 1;
        int startGlob = bitOffset / this.fgxj % this.fgxi;
        for (row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + this.TargetStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            tableOffset = startGlob * 256;
            written = 0;
            glob = startGlob;
            for (column = 0; column < sourceByteCount; column++)
            {
                byte packedByte = source[sourceIndex++];
                count = Math.Min(this.fgxi, this.fgxi - glob);
                // The last source byte may cover fewer pixels, so the count is also capped by the
                // target bytes this row still needs.
                count = Math.Min(count, targetByteCount - written);
                for (int i = 0; i < count; i++)
                {
                    byte unpacked = this.fgxh[tableOffset + packedByte];
                    destination[targetIndex + written++] = unpacked;
                    tableOffset += 256;
                }
                // Only the first byte of a row can start mid-byte, so every following byte starts
                // at glob 0.
                tableOffset = 0;
                glob = 0;
            }
        }
    }
}
