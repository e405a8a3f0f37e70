/// <summary>
/// Builds a 256-entry gray lookup table, one entry per byte value, from packed bit fields of that
/// byte; it also copies rows of three-byte pixels with each pixel's byte order reversed.
/// </summary>
sealed class GrayscalePaletteBuilder : LookupTableBuilder {

		public GrayscalePaletteBuilder()
		{
		}

		protected override byte[][] BuildGrayscalePalette(int[] colors)
		{
			int i;
			int colorIndex;
			byte[][] palette = new byte[256][];
			int subStep;
			int mask = bssy * bsta;
			for (i = 0; i < 256; i++)
			{
				palette[i] = new byte[mask];
				colorIndex = 0;
				for (subStep = 0; subStep < bsta; subStep++)
				{
					// Shift binds looser than subtraction and & looser than shift, so this shifts
					// i right by 8 - (subStep+1)*borj, masks with bstb and uses the result as the
					// colors index.
					int alphaArrayIndex = i >> 8 - (subStep + 1) * borj & bstb;
					int color = colors[alphaArrayIndex];
					byte B = (byte)(color >> 16);
					byte G = (byte)(color >> 8);
					byte R = (byte)color;
					// Weights apply to bits 16–23, 8–15 and 0–7 of the color, and the gray byte is
					// stored three times.
					byte c = (byte)(0.2126 * B + 0.7152 * G + 0.0722 * R);
					palette[i][colorIndex++] = c;
					palette[i][colorIndex++] = c;
					palette[i][colorIndex++] = c;
				}
			}

			return palette;
		}
	}
sealed class BgrToRgbRowConverter : PixelRowConverter {

		public BgrToRgbRowConverter()
		{
		}

		protected override void ConvertBgrToRgbRows(
			byte[] argb32Rgba64Src, int srcOffset,
			int sourceTop, int width, int rowCount,
			byte[] bgr24Dst, int dstOffset, int scanline)
		{
			int y, x, yy, xx;

			int scansizeArgb32Src = borg;
			for (yy = 0; yy < rowCount; yy++)
			{
				// Source rows step by borg bytes and destination rows by scanline, so the two
				// strides may differ.
				int yyy = srcOffset + scansizeArgb32Src * yy;
				
				x = yy * scanline + dstOffset;
				y = yyy;
				for (xx = 0; xx < width; xx++)
				{
					byte B = argb32Rgba64Src[y++];
					byte G = argb32Rgba64Src[y++];
					byte R = argb32Rgba64Src[y++];

					bgr24Dst[x++] = R;
					bgr24Dst[x++] = G;
					bgr24Dst[x++] = B;
				}
			}
		}
	}
