/*
 * Stores pixels as ints in Rgb format with the top byte forced to 0xFF. It copies spans within one
 * row to and from unmanaged memory at three bytes per pixel, with the low byte first and the alpha
 * byte dropped.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class RgbBitmap : Bitmap3
	{
		public RgbBitmap(int width, int height)
			: base(width, height, PixelFormat3.Rgb)
		{
		}

		/// <summary>
		/// Stride equals width here. MakeOpaque changes the caller's array in place, so the caller
		/// sees the opaque values.
		/// </summary>
		public RgbBitmap(int width, int height, int[] pixels)
			: base(width, height, width, RgbBitmap.MakeOpaque(pixels), PixelFormat3.Rgb)
		{
		}

		public RgbBitmap(int width, int height, int stride, int[] pixels)
			: base(width, height, stride, RgbBitmap.MakeOpaque(pixels), PixelFormat3.Rgb)
		{
		}

		public override PixelBuffer2 CreateSubset(int width, int height, int stride, int[] pixels)
		{
			return new RgbBitmap(width, height, stride, pixels);
		}

		public override void CopyToBuffer(int x, int y, int count, nint buffer, int bufferOffset)
		{
			// x must lie in [0, OriginX()) and y in [0, OriginY()).
			bool flag = x >= base.OriginX() || x < 0;
			if (flag)
			{
				throw new ArgumentException(ResourceStrings.GetString(-1405732476));
			}
			bool flag2 = y >= base.OriginY() || y < 0;
			if (flag2)
			{
				throw new ArgumentException(ResourceStrings.GetString(-1405732468));
			}
			// The span must end within the row. With OriginX() of 100 and x of 90, a count of 10
			// passes and a count of 11 throws.
			bool flag3 = x + count > base.OriginX();
			if (flag3)
			{
				throw new ArgumentException(ResourceStrings.GetString(-1405786626));
			}
			// BU2iFd turns (x, y) into the starting index in the jkp() array.
			int start = this.BU2iFd(x, y);
			int pixel = 0;
			int position = 0;
			while (pixel < count)
			{
				int color = this.jkp()[start + pixel];
				// A pixel 0xFF112233 is written as the bytes 0x33, 0x22, 0x11. The buffer needs
				// count × 3 bytes starting at bufferOffset.
				Marshal.WriteByte(buffer, bufferOffset + position, (byte)color);
				Marshal.WriteByte(buffer, bufferOffset + position + 1, (byte)(color >> 8));
				Marshal.WriteByte(buffer, bufferOffset + position + 2, (byte)(color >> 16));
				pixel++;
				position += 3;
			}
		}

		public override void CopyFromBuffer(int x, int y, int count, nint buffer, int bufferOffset)
		{
			bool flag = x >= base.OriginX() || x < 0;
			if (flag)
			{
				throw new ArgumentException(ResourceStrings.GetString(-1405732476));
			}
			bool flag2 = y >= base.OriginY() || y < 0;
			if (flag2)
			{
				throw new ArgumentException(ResourceStrings.GetString(-1405732468));
			}
			bool flag3 = x + count > base.OriginX();
			if (flag3)
			{
				throw new ArgumentException(ResourceStrings.GetString(-1405786626));
			}
			int start = this.BU2iFd(x, y);
			int pixel = 0;
			int position = 0;
			while (pixel < count)
			{
				byte blue = Marshal.ReadByte(buffer, bufferOffset + position);
				byte green = Marshal.ReadByte(buffer, bufferOffset + position + 1);
				byte red = Marshal.ReadByte(buffer, bufferOffset + position + 2);
				// The reverse of CopyToBuffer: the bytes 0x33, 0x22, 0x11 become 0xFF112233, so
				// every stored pixel is opaque.
				int color = (int)(blue | (green << 8) | (red << 16) | 4278190080L);
				this.jkp()[start + pixel] = color;
				pixel++;
				position += 3;
			}
		}

		private static int[] MakeOpaque(int[] pixels)
		{
			for (int i = 0; i < pixels.Length; i++)
			{
				pixels[i] = RgbBitmap.MakeOpaque(pixels[i]);
			}
			return pixels;
		}

		private static int MakeOpaque(int color)
		{
			// The OR runs in long, and the cast back to int keeps the low 32 bits, giving 0xFF in
			// the top byte with the RGB bits unchanged.
			return (int)(color | 4278190080L);
		}
	}
