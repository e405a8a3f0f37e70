/*
 * Converts the pixels of a bitmap, or of a rectangle inside it, into packed 32-bit ARGB integers
 * written row by row into a caller-supplied array. ReadPixels passes the full bounds to
 * ReadPixelsInRegion. That method locks the whole bitmap read-only and builds an ARGB table for
 * indexed formats. It then picks a decoding loop by pixel format, and each loop scales every
 * channel to 8 bits.
 */
using System.Runtime.InteropServices;
using Aspose.Drawing;
using Aspose.Drawing.Imaging;

internal static class BitmapPixelReader
{
	internal static void ReadPixels(Bitmap bitmap, int[] pixels)
	{
		ReadPixelsInRegion(bitmap, pixels, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
	}

	/// <summary>
	/// Output position for pixel (x, y) is (y - region.Top) * region.Width + (x - region.Left), so
	/// pixels needs at least region.Width * region.Height entries; nothing clips the region against
	/// the bitmap bounds.
	/// </summary>
	internal static void ReadPixelsInRegion(Bitmap bitmap, int[] pixels, Rectangle region)
	{
		// The whole bitmap is locked whatever the region, so every source offset is y * Stride
		// plus the byte position of the absolute x.
		Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
		BitmapData bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadOnly, bitmap.PixelFormat);
		int[] palette = null;
		// Indexed formats store palette indices; converting the palette to ARGB once makes each
		// pixel a single array lookup.
		if ((bitmap.PixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed)
		{
			Color[] entries = bitmap.Palette.Entries;
			palette = new int[entries.Length];
			for (int i = 0; i < entries.Length; i++)
			{
				palette[i] = entries[i].ToArgb();
			}
		}
		try
		{
			// Pixel formats without a case below write nothing into pixels.
			switch (bitmap.PixelFormat)
			{
			case PixelFormat.Format1bppIndexed:
			{
				// Bits are fetched one 32-bit int at a time, starting at the int that holds
				// region.Left; within a byte the leftmost pixel is bit 7. Example: Left = 10 gives
				// firstWordOffset 0, firstByte 1, firstBit 5.
				int firstWordOffset = region.Left / 32 * 4;
				int firstByte = region.Left / 8;
				int firstBit = 7 - region.Left % 8;
				// The end position is that of region.Right itself, one past the last pixel, so the
				// loop yields exactly Width values per row.
				int endByte = region.Right / 8;
				int endBit = 7 - region.Right % 8;
				for (int y = region.Top; y < region.Bottom; y++)
				{
					int rowOffset = y * bitmapData.Stride;
					int word = Marshal.ReadInt32(bitmapData.Scan0, firstWordOffset + rowOffset);
					int byteIndex = firstByte;
					int bit = firstBit;
					// Byte k of the loaded int sits at shift (k % 4) * 8, which matches memory
					// order on a little-endian machine.
					int byteShift = byteIndex % 4 * 8;
					int index = (y - region.Top) * region.Width;
					while (byteIndex != endByte || bit != endBit)
					{
						// Addition binds tighter than >>, so this shifts by byteShift + bit; in
						// the example above 8 + 5 = 13 selects bit 5 of byte 1.
						int value = word >> byteShift + bit;
						value &= 1;
						pixels[index++] = palette[value];
						bit--;
						if (bit < 0)
						{
							bit = 7;
							byteIndex++;
							byteShift = byteIndex % 4 * 8;
							// A new int is read only on entering the next 4-byte group and only
							// while the end position is not yet reached, so the int after the
							// final pixel is never loaded.
							if (byteShift == 0 && (bit != endBit || byteIndex != endByte))
							{
								word = Marshal.ReadInt32(bitmapData.Scan0, byteIndex + rowOffset);
							}
						}
					}
				}
				break;
			}
			case PixelFormat.Format4bppIndexed:
			{
				// Same walk as the 1bpp case with two pixels per byte: the left pixel is the high
				// nibble (shift 4), the right one the low nibble (shift 0). Left = 5 gives
				// firstByte 2 and firstShift 0.
				int firstWordOffset = region.Left / 8 * 4;
				int firstByte = region.Left / 2;
				int firstShift = 4 - region.Left % 2 * 4;
				int endByte = region.Right / 2;
				int endShift = 4 - region.Right % 2 * 4;
				for (int y = region.Top; y < region.Bottom; y++)
				{
					int rowOffset = y * bitmapData.Stride;
					int word = Marshal.ReadInt32(bitmapData.Scan0, firstWordOffset + rowOffset);
					int byteIndex = firstByte;
					int nibbleShift = firstShift;
					int byteShift = byteIndex % 4 * 8;
					int index = (y - region.Top) * region.Width;
					while (byteIndex != endByte || nibbleShift != endShift)
					{
						int value = word >> byteShift + nibbleShift;
						value &= 0xF;
						pixels[index++] = palette[value];
						nibbleShift -= 4;
						if (nibbleShift < 0)
						{
							nibbleShift = 4;
							byteIndex++;
							byteShift = byteIndex % 4 * 8;
							if (byteShift == 0 && (nibbleShift != endShift || byteIndex != endByte))
							{
								word = Marshal.ReadInt32(bitmapData.Scan0, byteIndex + rowOffset);
							}
						}
					}
				}
				break;
			}
			case PixelFormat.Format8bppIndexed:
			{
				for (int y = region.Top; y < region.Bottom; y++)
				{
					int index = (y - region.Top) * region.Width;
					int rowOffset = y * bitmapData.Stride;
					for (int x = region.Left; x < region.Right; x++)
					{
						byte value = Marshal.ReadByte(bitmapData.Scan0, x + rowOffset);
						pixels[index++] = palette[value];
					}
				}
				break;
			}
			case PixelFormat.Format16bppArgb1555:
			{
				for (int y = region.Top; y < region.Bottom; y++)
				{
					int index = (y - region.Top) * region.Width;
					int rowOffset = y * bitmapData.Stride;
					for (int x = region.Left; x < region.Right; x++)
					{
						short value = Marshal.ReadInt16(bitmapData.Scan0, x * 2 + rowOffset);
						// -16777216 is 0xFF000000, full alpha; a clear top bit makes the pixel
						// fully transparent instead.
						int argb = -16777216;
						if ((value & 0x8000) == 0)
						{
							argb = 0;
						}
						// 8.2258… is 255 / 31, which stretches a 5-bit channel to 0–255; adding
						// 0.5 rounds, so 31 becomes 255 and 16 becomes 132.
						int red = (int)(((value >> 10) & 0x1F) * 8.225806451612902 + 0.5);
						int green = (int)(((value >> 5) & 0x1F) * 8.225806451612902 + 0.5);
						int blue = (int)((value & 0x1F) * 8.225806451612902 + 0.5);
						argb |= (red << 16) | (green << 8) | blue;
						pixels[index++] = argb;
					}
				}
				break;
			}
			case PixelFormat.Format16bppGrayScale:
			{
				for (int y = region.Top; y < region.Bottom; y++)
				{
					int index = (y - region.Top) * region.Width;
					int rowOffset = y * bitmapData.Stride;
					for (int x = region.Left; x < region.Right; x++)
					{
						// The ushort cast keeps values above 32767 positive; dividing by 257 maps
						// 0–65535 onto 0–255, so 65535 gives 255.
						int gray = (int)((ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 2 + rowOffset) / 257.0 + 0.5);
						int argb = -16777216 | (gray << 16) | (gray << 8) | gray;
						pixels[index++] = argb;
					}
				}
				break;
			}
			case PixelFormat.Format16bppRgb555:
			{
				for (int y = region.Top; y < region.Bottom; y++)
				{
					int index = (y - region.Top) * region.Width;
					int rowOffset = y * bitmapData.Stride;
					for (int x = region.Left; x < region.Right; x++)
					{
						short value = Marshal.ReadInt16(bitmapData.Scan0, x * 2 + rowOffset);
						int red = (int)(((value >> 10) & 0x1F) * 8.225806451612902 + 0.5);
						int green = (int)(((value >> 5) & 0x1F) * 8.225806451612902 + 0.5);
						int blue = (int)((value & 0x1F) * 8.225806451612902 + 0.5);
						int argb = -16777216 | (red << 16) | (green << 8) | blue;
						pixels[index++] = argb;
					}
				}
				break;
			}
			case PixelFormat.Format16bppRgb565:
			{
				for (int y = region.Top; y < region.Bottom; y++)
				{
					int index = (y - region.Top) * region.Width;
					int rowOffset = y * bitmapData.Stride;
					for (int x = region.Left; x < region.Right; x++)
					{
						short value = Marshal.ReadInt16(bitmapData.Scan0, x * 2 + rowOffset);
						int red = (int)(((value >> 11) & 0x1F) * 8.225806451612902 + 0.5);
						// Green has six bits here, so it scales by 255 / 63 instead.
						int green = (int)(((value >> 5) & 0x3F) * 4.047619047619048 + 0.5);
						int blue = (int)((value & 0x1F) * 8.225806451612902 + 0.5);
						int argb = -16777216 | (red << 16) | (green << 8) | blue;
						pixels[index++] = argb;
					}
				}
				break;
			}
			case PixelFormat.Format24bppRgb:
			{
				// Each pixel is read as a 4-byte int whose top byte belongs to the next pixel and
				// is then overwritten by the alpha mask. When Stride divides by 3 and the region
				// reaches the bitmap's bottom-right corner, that extra byte of the very last pixel
				// could lie past the locked buffer. For that case the last row is handled
				// separately.
				bool noRowPadding = bitmapData.Stride % 3 == 0;
				int bottom = region.Bottom;
				bool readLastRowSeparately = false;
				if (noRowPadding && bottom == bitmap.Height && region.Right == bitmap.Width)
				{
					readLastRowSeparately = true;
					bottom--;
				}
				for (int y = region.Top; y < bottom; y++)
				{
					int index = (y - region.Top) * region.Width;
					int rowOffset = y * bitmapData.Stride;
					for (int x = region.Left; x < region.Right; x++)
					{
						int argb = Marshal.ReadInt32(bitmapData.Scan0, x * 3 + rowOffset) | -16777216;
						pixels[index++] = argb;
					}
				}
				if (readLastRowSeparately)
				{
					int index = (bottom - region.Top) * region.Width;
					int rowOffset = bottom * bitmapData.Stride;
					int lastX = region.Right - 1;
					for (int x = region.Left; x < lastX; x++)
					{
						int argb = Marshal.ReadInt32(bitmapData.Scan0, x * 3 + rowOffset) | -16777216;
						pixels[index++] = argb;
					}
					lastX *= 3;
					// The final pixel is assembled from its three bytes, stored in blue, green,
					// red order.
					byte red = Marshal.ReadByte(bitmapData.Scan0, lastX + rowOffset + 2);
					byte green = Marshal.ReadByte(bitmapData.Scan0, lastX + rowOffset + 1);
					byte blue = Marshal.ReadByte(bitmapData.Scan0, lastX + rowOffset);
					int lastArgb = -16777216 | (red << 16) | (green << 8) | blue;
					pixels[index] = lastArgb;
				}
				break;
			}
			case PixelFormat.Format32bppRgb:
			{
				for (int y = region.Top; y < region.Bottom; y++)
				{
					int index = (y - region.Top) * region.Width;
					int rowOffset = y * bitmapData.Stride;
					for (int x = region.Left; x < region.Right; x++)
					{
						int argb = Marshal.ReadInt32(bitmapData.Scan0, x * 4 + rowOffset);
						// The unused fourth byte is replaced with full alpha.
						argb |= -16777216;
						pixels[index++] = argb;
					}
				}
				break;
			}
			// Both formats are copied unchanged, so premultiplied values stay premultiplied.
			case PixelFormat.Format32bppArgb:
			case PixelFormat.Format32bppPArgb:
			{
				for (int y = region.Top; y < region.Bottom; y++)
				{
					int index = (y - region.Top) * region.Width;
					int rowOffset = y * bitmapData.Stride;
					for (int x = region.Left; x < region.Right; x++)
					{
						int argb = Marshal.ReadInt32(bitmapData.Scan0, x * 4 + rowOffset);
						pixels[index++] = argb;
					}
				}
				break;
			}
			case PixelFormat.Format48bppRgb:
			{
				for (int y = region.Top; y < region.Bottom; y++)
				{
					int index = (y - region.Top) * region.Width;
					int rowOffset = y * bitmapData.Stride;
					for (int x = region.Left; x < region.Right; x++)
					{
						// Channels are 16-bit words stored blue, green, red at offsets 0, 2 and 4,
						// each reduced to 8 bits as in the grayscale case.
						int red = (int)((ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 6 + rowOffset + 4) / 257.0 + 0.5);
						int green = (int)((ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 6 + rowOffset + 2) / 257.0 + 0.5);
						int blue = (int)((ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 6 + rowOffset) / 257.0 + 0.5);
						int argb = -16777216 | (red << 16) | (green << 8) | blue;
						pixels[index++] = argb;
					}
				}
				break;
			}
			case PixelFormat.Format64bppArgb:
			case PixelFormat.Format64bppPArgb:
			{
				for (int y = region.Top; y < region.Bottom; y++)
				{
					int index = (y - region.Top) * region.Width;
					int rowOffset = y * bitmapData.Stride;
					for (int x = region.Left; x < region.Right; x++)
					{
						// Alpha is the word at offset 6; it is scaled like the colours and is not
						// forced opaque.
						int alpha = (int)((ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 8 + rowOffset + 6) / 257.0 + 0.5);
						int red = (int)((ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 8 + rowOffset + 4) / 257.0 + 0.5);
						int green = (int)((ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 8 + rowOffset + 2) / 257.0 + 0.5);
						int blue = (int)((ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 8 + rowOffset) / 257.0 + 0.5);
						int argb = alpha << 24 | red << 16 | green << 8 | blue;
						pixels[index++] = argb;
					}
				}
				break;
			}
			}
		}
		finally
		{
			// Releases the lock taken at the start; being in finally, it runs even when a read
			// throws.
			bitmap.UnlockBits(bitmapData);
		}
	}
}
