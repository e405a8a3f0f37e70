using System;
using System.Linq;

/// <summary>
/// Converts ink samples to 3 bytes per pixel in two stages. First each channel byte is scaled by
/// the fourth byte. Then the red, green and blue results pass through fixed-point tables in aqxd.
/// </summary>
internal sealed class moi : RgbConverterBase
		{
		public moi()
			{
			}

		protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
			{
			int sourceIndex, lineStart, row;
			byte red, green, blue;
			row = 0;
			while (row < height)
				{
				lineStart = sourceOffset + bqpo * row;
				var targetIndex = targetOffset + row * targetStride;
				var column = 0;
				while (column < width)
					{
					// Pixels are bqpq.boal() bytes apart, but only the first four bytes of each
					// are read.
					sourceIndex = column * bqpq.boal() + lineStart;
					var cyan = 1 - source[sourceIndex++] / 255.0;
					var magenta = 1 - source[sourceIndex++] / 255.0;
					var yellow = 1 - source[sourceIndex++] / 255.0;
					var black = 1 - source[sourceIndex] / 255.0;
					// Because 1 - cyan is the byte over 255, red is the first byte times the
					// fourth byte over 255.
					red = (byte)Math.Max(0, Math.Min(255, 255 * (1 - cyan) * (1 - black)));
					green = (byte)Math.Max(0, Math.Min(255, 255 * (1 - magenta) * (1 - black)));
					blue = (byte)Math.Max(0, Math.Min(255, 255 * (1 - yellow) * (1 - black)));
					target[targetIndex++] = (byte)((aqxd[red] + aqxd[green + 256] + aqxd[blue + 512]) >> 16);
					target[targetIndex++] = (byte)((aqxd[red + 768] + aqxd[green + 1024] + aqxd[blue + 1280]) >> 16);
					target[targetIndex++] = (byte)((aqxd[red + 1280] + aqxd[green + 1536] + aqxd[blue + 1792]) >> 16);
					column++;
					}
				row++;
				}
			}
		}
