/*
 * Turns samples from an IBufferProcessor into packed ARGB ints. Each sample's color channels are
 * divided by its alpha, rescaled to 0..255 and clamped. Row setup and whole-row byte handling are
 * delegated to the same processor.
 */
using System.Collections.Generic;

namespace Aspose.PSD
{
	internal sealed class PixelUnpacker : PackedBitReader
	{
		private readonly double maxSampleValue;

		private readonly IBufferProcessor processor;

		public PixelUnpacker(int width, int height, int bitsPerPixel, Rectangle bounds, IBufferProcessor processor)
			: base(width, height, bitsPerPixel, bounds)
		{
			this.processor = processor;
			maxSampleValue = (1 << processor.kdz()[3]) - 1;
		}

		protected sealed override void EmitRun(object destination, ref int destinationIndex, IList<byte> source, int sourceIndex, int row, int count)
		{
			int[] pixels = (int[])destination;
			for (int i = 0; i < count; i++)
			{
				byte[] sample = processor.Process(source, ref sourceIndex);
				byte alpha = sample[3];
				// A sample with zero alpha becomes 0 whatever its color, which also avoids
				// dividing by zero.
				if (alpha == 0)
				{
					pixels[destinationIndex++] = 0;
					continue;
				}
				// Example: alpha 128 and red 64 give 64 × 255/128 + 0.5 = 128 after truncation. A
				// channel above alpha exceeds 255 and is clamped.
				float scale = 255f / alpha;
				int red = (int)(sample[0] * scale + 0.5f);
				int green = (int)(sample[1] * scale + 0.5f);
				int blue = (int)(sample[2] * scale + 0.5f);
				if (red > 255)
				{
					red = 255;
				}
				if (green > 255)
				{
					green = 255;
				}
				if (blue > 255)
				{
					blue = 255;
				}
				// Alpha goes in the top byte, so alpha of 128 or more yields a negative int.
				int argb = ((int)alpha << 24) | (red << 16) | (green << 8) | blue;
				pixels[destinationIndex++] = argb;
			}
		}

		protected sealed override void BeginRow()
		{
			processor.kdz();
		}

		protected sealed override void EmitRowBytes(IList<byte> source, int offset, int length, int row)
		{
			processor.Process(source, offset, length, row);
		}
	}
}
