using System;

/// <summary>
///     Packs pixels into a 1-bit buffer by a brightness threshold.
/// </summary>
internal sealed class MonochromeBitPacker : IPixelBlitter
{
	/// <summary>
	///     1bit bitmask with bit 0 at the beginning
	/// </summary>
	private static readonly byte[] setMasks;

	/// <summary>
	///     Inverted 1bit bitmask with bit 0 at the beginning
	/// </summary>
	private static readonly byte[] clearMasks;

	/// <summary>
	///     Initializes static members of the <see cref="MonochromeBitPacker" /> class.
	/// </summary>
	static MonochromeBitPacker()
	{
		MonochromeBitPacker.setMasks = new byte[8];
		MonochromeBitPacker.clearMasks = new byte[8];
		for (var i = 0; i < 8; i++)
		{
			// Bit 0 is the most significant bit of each byte: index 0 gives 0x80 and index 7 gives
			// 0x01.
			var sh = 7 - (i % 8);
			MonochromeBitPacker.setMasks[i] = (byte)(1 << sh);
			MonochromeBitPacker.clearMasks[i] = (byte)~MonochromeBitPacker.setMasks[i];
		}
	}

	/// <summary>
	/// Packs a region of pixels into the buffer.
	/// </summary>
	/// <param name="bufferLineStride">The buffer line stride.</param>
	/// <param name="pixels">pixels buffer</param>
	/// <param name="pixelIndex">the start pixel to process</param>
	/// <param name="pixelCount">the number of pixels to be processed</param>
	/// <param name="buffer">The destination buffer</param> 
	/// <param name="bufferIndex">the start index into buffer to process</param>
	/// <param name="bufferbit">the start bit of index into buffer to process</param>
	public void BlitPixels(int bufferLineStride, int[] pixels, int pixelIndex, int pixelCount, byte[] buffer, int bufferIndex, int bufferbit)
	{
		while (pixelCount > 0)
		{
			// Each pass fills at most the rest of the current byte. Example: bufferbit 5 with 10
			// pixels gives end 8, so three pixels go here and the next pass starts at bit 0.
			var end = Math.Min(8 - bufferbit, pixelCount) + bufferbit;

			var buff = buffer[bufferIndex];
			for (var i = bufferbit; i < end; i++)
			{
				var argb = pixels[pixelIndex++];
				var a = (byte)((argb >> 24) & 0xFF);
				var r = (byte)((argb >> 16) & 0xFF);
				var g = (byte)((argb >> 8) & 0xFF);
				var b = (byte)((argb >> 0) & 0xFF);

				// A pixel counts as bright only when all four channels are above 127; bright
				// pixels clear their bit and everything else sets it.
				if (r > 127 && g > 127 && b > 127 && a > 127)
				{
					buff &= MonochromeBitPacker.clearMasks[i];
				}
				else
				{
					buff |= MonochromeBitPacker.setMasks[i];
				}
			}

			var mod = end - bufferbit;
			bufferbit = 0;
			pixelCount -= mod;

			buffer[bufferIndex] = buff;
			// The byte index moves on only when a byte is full, so a partial last byte is kept for
			// the next call.
			if ((end % 8) == 0) bufferIndex++;
		}
	}
}
