/*
 * Two nested buffers hold a rectangle of pixels and copy sub-rectangles to and from a caller's
 * array. kni stores packed bytes, with bits per pixel taken from a PixelDataFormat; knj stores one
 * int per pixel. In each class the first override copies a region out of the buffer and the second
 * copies a region in, and bxbt() gives the buffer's rectangle. Nothing is clipped, so every region
 * must lie inside both rectangles.
 */
using System;
using System.Linq;

using ZenviNor;

internal sealed partial class knf
	{
	private sealed partial class kni : kng
		{
		public kni(Rectangle bounds, PixelDataFormat format)
			: base(bounds)
			{
			dataFormat = format;
			// Each row is rounded up to whole bytes. For example, 1 bit per pixel and width 10
			// give (10 + 7) / 8 = 2 bytes.
			var lineSize = (format.BitsPerPixel * bounds.Width + 7) / 8;
			stride = lineSize;
			buffer = new byte[bounds.Height * lineSize];
			}

		public PixelDataFormat GetDataFormat()
			{
			return this.dataFormat;
			}

		protected override void __n16a15091969c5022e9b14e50(byte[] data, Rectangle dataBounds, RawDataSettings settings, Rectangle region)
			{
			CopyBits(data, settings.LineSize, dataBounds, this.buffer, this.stride, this.bxbt(), region, this.dataFormat);
			}

		protected override void __ne05cebef4d09d910d2f8d505(byte[] data, int dataStride, Rectangle dataBounds, Rectangle region)
			{
			CopyBits(this.buffer, this.stride, this.bxbt(), data, dataStride, dataBounds, region, this.dataFormat);
			}

		/// <summary>
		/// Bytes are copied without shifting bits, so the region must start at the same bit
		/// position within a byte in both arrays. That position comes from region.Left times the
		/// bits per pixel.
		/// </summary>
		private static void CopyBits(byte[] to, int toStride, Rectangle toBounds, byte[] from, int fromStride, Rectangle fromBounds, Rectangle region, PixelDataFormat format)
			{
			long bits;
			int bitCount, bitsLeft, fromIndex, toLine, fromLine, toIndex;
			var bitsPerPixel = format.BitsPerPixel;

			var startBit = region.Left * bitsPerPixel;
			var lineBits = region.Width * bitsPerPixel;
			var toOffset = (region.Left - toBounds.Left) * bitsPerPixel / 8;
			toLine = (region.Top - toBounds.Top) * toStride + toOffset;
			var fromOffset = (region.Left - fromBounds.Left) * bitsPerPixel / 8;
			fromLine = (region.Top - fromBounds.Top) * fromStride + fromOffset;
			var line = region.Top;

			// For each scan line...
			for (; line < region.Bottom; line++)
				{
				fromIndex = fromLine;
				toIndex = toLine;

				// We start with no bits to copy.
				bitCount = 0;
				bits = 0;
				int bitShift = startBit % 8;
				bitsLeft = lineBits;

				// If we don't start at a byte boundary, we have to copy a partial byte.
				bool isPartial = bitShift != 0;
				// With bitShift 3, the target keeps its top 3 bits (mask 0xE0) and the low 5 bits
				// come from the source. The merged byte then sits in the top 8 bits of the 32-bit
				// window.
				if (isPartial)
					{
					byte existing = to[toIndex];
					int keepBits = 8 - bitShift;
					int mask = ~((1 << keepBits) - 1);
					bits = existing & mask; // Keep the target bits in front of the region.
					mask = ~mask;
					bits |= (uint)(from[fromIndex++] & mask); // Take the remaining bits from the source byte.
					bits <<= 24;
					bitCount = 8;
					bitsLeft -= 8 - bitShift;
					// A region narrower than the rest of the first byte leaves bitCount below 8.
					// The final merge then keeps the target bits that follow the region.
					if (bitsLeft < 0)
						{
						bitCount += bitsLeft;
						}
					}

				// Now copy the rest of the bytes.
				while (bitsLeft > 0)
					{
					// Each source byte goes just below the bitCount valid bits already held at the
					// top of the window.
					bits |= (uint)(from[fromIndex++] << (24 - bitCount));
					bitsLeft -= 8;
					bitCount += 8;

					if (bitsLeft < 0)
						{
						bitCount += bitsLeft;
						}

					// Write out the whole bytes.
					if (bitCount > 24 || bitsLeft <= 0)
						{
						while (bitCount >= 8)
							{
							to[toIndex++] = (byte)(bits >> 24);
							bits <<= 8;
							bitCount -= 8;
							}
						}
					}
				// A trailing partial byte keeps the target's low 8 - bitCount bits, so pixels
				// after the region are left unchanged.
				if (bitCount > 0)
					{
					int lowMask = (1 << (8 - bitCount)) - 1;
					byte kept = (byte)(to[toIndex] & lowMask);
					lowMask = ~lowMask;
					bits = (bits >> 24) & lowMask;
					bits |= kept;
					to[toIndex] = (byte)bits;
					}
				toLine += toStride;
				fromLine += fromStride;
				}
			}
		}

	private sealed partial class knj : kng
		{
		public knj(Rectangle bounds)
			: base(bounds)
			{
			this.pixels = new int[bounds.Width * bounds.Height];
			}

		protected override void __n16a15091969c5022e9b14e50(Rectangle bounds, int[] data, Rectangle region)
			{
			CopyPixels(this.pixels, bxbt(), data, bounds, region);
			}

		protected override void __ne05cebef4d09d910d2f8d505(Rectangle bounds, int[] data, Rectangle region)
			{
			CopyPixels(data, bounds, this.pixels, bxbt(), region);
			}

		/// <summary>
		/// Rows are exactly as wide as their bounds, so each line steps by Width. A zero-width
		/// region copies nothing.
		/// </summary>
		private static void CopyPixels(int[] from, Rectangle fromBounds, int[] to, Rectangle toBounds, Rectangle region)
			{
			int fromIndex, toIndex, line, width;
			int fromWidth = fromBounds.Width;
			int toWidth = toBounds.Width;
			width = region.Width;

			fromIndex = (region.Top - fromBounds.Top) * fromBounds.Width + (region.Left - fromBounds.Left);
			toIndex = (region.Top - toBounds.Top) * toBounds.Width + (region.Left - toBounds.Left);
			if (width > 0)
				{
				for (line = region.Top; line < region.Bottom; line++)
					{
					// Copy a line.
					Array.Copy(from, fromIndex, to, toIndex, width);
					// Update the pointers, making them point at the next line.
					fromIndex += fromWidth;
					toIndex += toWidth;
					}
				}
			}
		}
	}
