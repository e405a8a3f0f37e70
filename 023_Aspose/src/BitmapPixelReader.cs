/*
 * Converts the pixels of a GDI+ bitmap, either the whole image or a rectangle of it, into 32-bit
 * ARGB integers in an array the caller supplies. The whole-image overload passes the full bounds
 * to the rectangle overload. That overload locks the entire bitmap read-only and builds an ARGB
 * palette for indexed formats. It then decodes rows by the bitmap's pixel format and unlocks in a
 * finally block. Output is row-major relative to the rectangle: pixel (x, y) lands at (y - Top) *
 * Width + (x - Left).
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

static class BitmapPixelReader
{
	//
	// Summary:
	//     Copies argb values from the specified Bitmap to specified place of the array with
	//     length has to be equal Image.Width * Image.Height.
	//
	// Parameters:
	//   bmp:
	//     Bitmap.
	//
	//   argb:
	//     Array to copy data to.
	internal static void ReadArgbPixels(Bitmap bmp, int[] argb)
	{
		ReadArgbPixels(bmp, argb, new Rectangle(0, 0, bmp.Width, bmp.Height));
	}

	//
	// Summary:
	//     Copies argb values from the specified area of the Bitmap to specified place of the
	//     array with length has to be equal r.Width * r.Height.
	//
	// Parameters:
	//   bmp:
	//     Bitmap.
	//
	//   argb:
	//     Array to copy data to.
	//
	//   r:
	//     Area to copy data from.
	internal static void ReadArgbPixels(Bitmap bmp, int[] argb, Rectangle r)
	{
		// The whole bitmap is locked, not just r, so every offset below is in full-image
		// coordinates: y * Stride plus the byte position of x.
		Rectangle rectangle = new Rectangle(0, 0, bmp.Width, bmp.Height);
		BitmapData bitmapData = bmp.LockBits(rectangle, ImageLockMode.ReadOnly, bmp.PixelFormat);
		int[] palette = null;
		// Palette entries are converted once so that each indexed pixel becomes a single array
		// lookup; for other formats palette stays null and is not read.
		if ((bmp.PixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed)
		{
			Color[] entries = bmp.Palette.Entries;
			palette = new int[entries.Length];
			for (int j = 0; j < entries.Length; j++)
			{
				palette[j] = entries[j].ToArgb();
			}
		}
		try
		{
			switch (bmp.PixelFormat)
			{
				case PixelFormat.Format1bppIndexed:
					{
						// Eight pixels are packed per byte, most significant bit first, and read
						// through little-endian 32-bit words: byteShift picks the byte within the
						// word and bit picks the bit within that byte. Example: Left 10 gives
						// startByte 1, startBit 5 and byteShift 8, so the first pixel is bit 13 of
						// the word at offset 0.
						int firstWordOffset = r.Left / 32 * 4;
						int startByte = r.Left / 8;
						int startBit = 7 - r.Left % 8;
						int endByte = r.Right / 8;
						int endBit = 7 - r.Right % 8;
						for (int y = r.Top; y < r.Bottom; y++)
						{
							int rowOffset = y * bitmapData.Stride;
							int word = Marshal.ReadInt32(bitmapData.Scan0, firstWordOffset + rowOffset);
							int byteIndex = startByte;
							int bit = startBit;
							int byteShift = byteIndex % 4 * 8;
							int index = (y - r.Top) * r.Width;
							// Stops when the (byte, bit) position reaches the one computed for
							// r.Right, so Width pixels are read; with Left 10 and Right 12, bits 5
							// and 4 of byte 1 are taken.
							while (byteIndex != endByte || bit != endBit)
							{
								int paletteIndex = word >> byteShift + bit;
								paletteIndex &= 1;
								argb[index++] = palette[paletteIndex];
								bit--;
								if (bit < 0)
								{
									bit = 7;
									byteIndex++;
									byteShift = byteIndex % 4 * 8;
									// A new word is fetched only when the byte index crosses a
									// 4-byte boundary and more pixels remain; byteIndex is then a
									// multiple of 4, so the read is aligned like the first one.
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
						// Same scheme with two pixels per byte, high nibble first: shift 4 for
						// even x, 0 for odd x.
						int firstWordOffset = r.Left / 8 * 4;
						int startByte = r.Left / 2;
						int startShift = 4 - r.Left % 2 * 4;
						int endByte = r.Right / 2;
						int endShift = 4 - r.Right % 2 * 4;
						for (int y = r.Top; y < r.Bottom; y++)
						{
							int rowOffset = y * bitmapData.Stride;
							int word = Marshal.ReadInt32(bitmapData.Scan0, firstWordOffset + rowOffset);
							int byteIndex = startByte;
							int nibbleShift = startShift;
							int byteShift = byteIndex % 4 * 8;
							int index = (y - r.Top) * r.Width;
							while (byteIndex != endByte || nibbleShift != endShift)
							{
								int paletteIndex = word >> byteShift + nibbleShift;
								paletteIndex &= 15;
								argb[index++] = palette[paletteIndex];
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
						for (int y = r.Top; y < r.Bottom; y++)
						{
							int rowStart = (y - r.Top) * r.Width;
							int rowOffset = y * bitmapData.Stride;
							int index = rowStart;
							for (int x = r.Left; x < r.Right; x++)
							{
								byte b = Marshal.ReadByte(bitmapData.Scan0, x + rowOffset);
								argb[index++] = palette[b];
							}
						}

						break;
					}
				case PixelFormat.Format16bppArgb1555:
					{
						for (int y = r.Top; y < r.Bottom; y++)
						{
							int rowStart = (y - r.Top) * r.Width;
							int rowOffset = y * bitmapData.Stride;
							int index = rowStart;
							for (int x = r.Left; x < r.Right; x++)
							{
								short value = Marshal.ReadInt16(bitmapData.Scan0, x * 2 + rowOffset);
								// -16777216 is 0xFF000000, full alpha; a clear top bit gives alpha
								// 0, though the RGB bits are still filled in.
								int color = -16777216;
								if ((value & 0x8000) == 0)
								{
									color = 0;
								}

								// Five-bit channels are scaled by 255/31 and rounded: 31 maps to
								// 255, and 16 maps to 132 (131.6 + 0.5).
								int red = (int)(((double)((value >> 10) & 0x1F) * 8.225806451612902) + 0.5);
								int green = (int)(((double)((value >> 5) & 0x1F) * 8.225806451612902) + 0.5);
								int blue = (int)(((double)(value & 0x1F) * 8.225806451612902) + 0.5);
								color |= (red << 16) | (green << 8) | blue;
								argb[index++] = color;
							}
						}

						break;
					}
				case PixelFormat.Format16bppGrayScale:
					{
						for (int y = r.Top; y < r.Bottom; y++)
						{
							int rowStart = (y - r.Top) * r.Width;
							int rowOffset = y * bitmapData.Stride;
							int index = rowStart;
							for (int x = r.Left; x < r.Right; x++)
							{
								// The ushort cast keeps samples above 0x7FFF positive; dividing by
								// 257 maps 0..65535 onto 0..255, so 32768 gives 127.5 + 0.5, which
								// truncates to 128.
								int gray = (int)(((double)(ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 2 + rowOffset) / 257.0) + 0.5);
								int color = -16777216 | (gray << 16) | (gray << 8) | gray;
								argb[index++] = color;
							}
						}

						break;
					}
				case PixelFormat.Format16bppRgb555:
					{
						for (int y = r.Top; y < r.Bottom; y++)
						{
							int rowStart = (y - r.Top) * r.Width;
							int rowOffset = y * bitmapData.Stride;
							int index = rowStart;
							for (int x = r.Left; x < r.Right; x++)
							{
								short value = Marshal.ReadInt16(bitmapData.Scan0, x * 2 + rowOffset);
								int red = (int)(((double)((value >> 10) & 0x1F) * 8.225806451612902) + 0.5);
								int green = (int)(((double)((value >> 5) & 0x1F) * 8.225806451612902) + 0.5);
								int blue = (int)(((double)(value & 0x1F) * 8.225806451612902) + 0.5);
								int color = -16777216 | (red << 16) | (green << 8) | blue;
								argb[index++] = color;
							}
						}

						break;
					}
				case PixelFormat.Format16bppRgb565:
					{
						for (int y = r.Top; y < r.Bottom; y++)
						{
							int rowStart = (y - r.Top) * r.Width;
							int rowOffset = y * bitmapData.Stride;
							int index = rowStart;
							for (int x = r.Left; x < r.Right; x++)
							{
								short value = Marshal.ReadInt16(bitmapData.Scan0, x * 2 + rowOffset);
								int red = (int)(((double)((value >> 11) & 0x1F) * 8.225806451612902) + 0.5);
								// Green has six bits in this format, so it is scaled by 255/63; 63
								// maps to 255.
								int green = (int)(((double)((value >> 5) & 0x3F) * 4.047619047619048) + 0.5);
								int blue = (int)(((double)(value & 0x1F) * 8.225806451612902) + 0.5);
								int color = -16777216 | (red << 16) | (green << 8) | blue;
								argb[index++] = color;
							}
						}

						break;
					}
				case PixelFormat.Format24bppRgb:
					{
						// A 4-byte read of a 3-byte pixel picks up one extra byte. When Stride is
						// not a multiple of 3 it cannot equal Width * 3, so rows have padding and
						// that byte stays inside the buffer. Otherwise, if r reaches the bitmap's
						// bottom-right corner, the final pixel is read on its own, because its
						// extra byte could lie past the locked data.
						int lastRow = r.Bottom;
						bool readLastRowSeparately = false;
						if (bitmapData.Stride % 3 == 0 && lastRow == bmp.Height && r.Right == bmp.Width)
						{
							readLastRowSeparately = true;
							lastRow--;
						}

						for (int y = r.Top; y < lastRow; y++)
						{
							int rowStart = (y - r.Top) * r.Width;
							int rowOffset = y * bitmapData.Stride;
							int index = rowStart;
							for (int x = r.Left; x < r.Right; x++)
							{
								// A little-endian read of blue, green, red and the following byte
								// puts that byte in the top position; the OR with 0xFF000000
								// replaces it with full alpha.
								int color = Marshal.ReadInt32(bitmapData.Scan0, x * 3 + rowOffset) | -16777216;
								argb[index++] = color;
							}
						}

						if (!readLastRowSeparately)
						{
							break;
						}

						int lastRowStart = (lastRow - r.Top) * r.Width;
						int lastRowOffset = lastRow * bitmapData.Stride;
						int lastIndex = lastRowStart;
						// Every pixel of the last row except the final one uses the word read; the
						// final pixel is assembled from its three bytes, which are stored blue,
						// green, red.
						int lastPixel = r.Right - 1;
						for (int x = r.Left; x < lastPixel; x++)
						{
							int color = Marshal.ReadInt32(bitmapData.Scan0, x * 3 + lastRowOffset) | -16777216;
							argb[lastIndex++] = color;
						}

						lastPixel *= 3;
						byte red = Marshal.ReadByte(bitmapData.Scan0, lastPixel + lastRowOffset + 2);
						byte green = Marshal.ReadByte(bitmapData.Scan0, lastPixel + lastRowOffset + 1);
						byte blue = Marshal.ReadByte(bitmapData.Scan0, lastPixel + lastRowOffset);

						int lastColor = -16777216 | (red << 16) | (green << 8) | blue;
						argb[lastIndex] = lastColor;
						break;
					}
				case PixelFormat.Format32bppRgb:
					{
						for (int y = r.Top; y < r.Bottom; y++)
						{
							int rowStart = (y - r.Top) * r.Width;
							int rowOffset = y * bitmapData.Stride;
							int index = rowStart;
							for (int x = r.Left; x < r.Right; x++)
							{
								// The unused fourth byte is forced to 0xFF so the pixel comes out
								// opaque.
								int color = Marshal.ReadInt32(bitmapData.Scan0, x * 4 + rowOffset);
								color |= -16777216;
								argb[index++] = color;
							}
						}

						break;
					}
				case PixelFormat.Format32bppArgb:
				case PixelFormat.Format32bppPArgb:
					{
						for (int y = r.Top; y < r.Bottom; y++)
						{
							int rowStart = (y - r.Top) * r.Width;
							int rowOffset = y * bitmapData.Stride;
							int index = rowStart;
							for (int x = r.Left; x < r.Right; x++)
							{
								// The stored byte order already reads as ARGB in a little-endian
								// int, so the values of both formats are copied unchanged.
								int color = Marshal.ReadInt32(bitmapData.Scan0, x * 4 + rowOffset);
								argb[index++] = color;
							}
						}

						break;
					}
				case PixelFormat.Format48bppRgb:
					{
						for (int y = r.Top; y < r.Bottom; y++)
						{
							int rowStart = (y - r.Top) * r.Width;
							int rowOffset = y * bitmapData.Stride;
							int index = rowStart;
							for (int x = r.Left; x < r.Right; x++)
							{
								// The 16-bit channels are stored blue, green, red at byte offsets
								// 0, 2 and 4, and each is reduced to 8 bits by dividing by 257
								// with rounding.
								int red = (int)(((double)(ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 6 + rowOffset + 4) / 257.0) + 0.5);
								int green = (int)(((double)(ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 6 + rowOffset + 2) / 257.0) + 0.5);
								int blue = (int)(((double)(ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 6 + rowOffset) / 257.0) + 0.5);
								int color = -16777216 | (red << 16) | (green << 8) | blue;
								argb[index++] = color;
							}
						}

						break;
					}
				case PixelFormat.Format64bppArgb:
				case PixelFormat.Format64bppPArgb:

					for (int y = r.Top; y < r.Bottom; y++)
					{
						int rowStart = (y - r.Top) * r.Width;
						int rowOffset = y * bitmapData.Stride;
						int index = rowStart;
						for (int x = r.Left; x < r.Right; x++)
						{
							// Same reduction as the 48-bit case, with alpha taken from byte offset
							// 6.
							int alpha = (int)(((double)(ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 8 + rowOffset + 6) / 257.0) + 0.5);
							int red = (int)(((double)(ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 8 + rowOffset + 4) / 257.0) + 0.5);
							int green = (int)(((double)(ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 8 + rowOffset + 2) / 257.0) + 0.5);
							int blue = (int)(((double)(ushort)Marshal.ReadInt16(bitmapData.Scan0, x * 8 + rowOffset) / 257.0) + 0.5);
							int color = (alpha << 24) | (red << 16) | (green << 8) | blue;
							argb[index++] = color;
						}
					}

					break;
			}
		}
		finally
		{
			// Runs even if decoding throws, so the bitmap is not left locked.
			bmp.UnlockBits(bitmapData);
		}
	}
}
