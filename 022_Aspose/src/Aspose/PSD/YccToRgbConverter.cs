/*
 * Converts rows of four-byte pixels, read as y, cb, cr and k, into three-byte pixels written blue,
 * green, red. Each color is computed from y and the chroma bytes, subtracted from 255, clamped to
 * 0..255 and scaled by k/255.
 */
namespace Aspose.PSD
{
	internal sealed class YccToRgbConverter : PixelConverterBase
	{
		public YccToRgbConverter()
		{
		}

		protected override void ConvertRow(byte[] source, int sourceOffset, int sourceCount, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
		{
			const byte max = byte.MaxValue;
			int rowStride = this.rowStride;
			byte min = 0;
			unsafe
			{
				// The arrays are pinned for pointer access, and nothing checks bounds inside.
				// Callers must size source and destination for height rows at their strides.
				fixed (byte* sourceBase = source)
				fixed (byte* destinationBase = destination)
				{
					byte* sourceRow = sourceBase;
					byte* destinationRow = destinationBase;
					sourceRow += sourceOffset;
					destinationRow += destinationOffset;
					for (int i = 0; i < height; i++)
					{
						int sourceIndex = 0;
						int destinationIndex = 0;
						for (int j = 0; j < width; j++)
						{
							byte y = sourceRow[sourceIndex++];
							byte cb = sourceRow[sourceIndex++];
							byte cr = sourceRow[sourceIndex++];
							byte k = sourceRow[sourceIndex++];
							// The constant terms fold in a chroma offset of 128, for example
							// 179.456 = 128 × 1.402. Example: y 0, cb 128, cr 128, k 255 gives 255
							// in every channel, and k 0 gives 0.
							double red = max - (y + cr * 1.402 - 179.456);
							double green = max - (y - 0.34414 * cb - 0.71414 * cr + 135.45984);
							double blue = max - (y + 1.7718 * cb - 226.816);
							double factor = k / 255.0;
							// Clamping happens before the k scaling, and the + 0.5 rounds on the
							// byte cast.
							destinationRow[destinationIndex++] = (byte)((blue < min ? min : (blue > max ? max : blue)) * factor + 0.5);
							destinationRow[destinationIndex++] = (byte)((green < min ? min : (green > max ? max : green)) * factor + 0.5);
							destinationRow[destinationIndex++] = (byte)((red < min ? min : (red > max ? max : red)) * factor + 0.5);
						}
						// Per-pixel indices restart each row, so the strides skip any bytes beyond
						// width × 4 in the source or width × 3 in the destination.
						sourceRow += rowStride;
						destinationRow += destinationStride;
					}
				}
			}
		}
	}
}
