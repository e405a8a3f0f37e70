/*
 * Turns packed samples into floats by mapping each code linearly from zero to its maximum onto a
 * per-component range, where ranges holds all minimums followed by all maximums. UnpackSamples
 * handles any bit width through a bit buffer and hands 8-bit three-component data to
 * ExpandTripletRows. Both return false instead of throwing when decoding fails.
 */
using System;

internal static class PixelDecoder
{
	internal static readonly float[] FirstTable;

	internal static readonly float[] SecondTable;

	internal static readonly float[] ThirdTable;

	internal static bool UnpackSamples(int count, int components, int bitsPerSample, float[] ranges, byte[] data, ref float[] output)
	{
		try
		{
			float[] steps = new float[128];
			int offset = 0;
			BitBuffer3 bits = new BitBuffer3();
			if (bitsPerSample == 8 && components == 3)
			{
				return ExpandTripletRows(count, data, ref output, ranges);
			}
			float[] values;
			if (output == null)
			{
				values = new float[count * components];
				output = values;
			}
			else
			{
				values = output;
			}
			// For 8 bits maxCode is 255; a code equal to it decodes straight to the component's
			// maximum.
			uint maxCode = (uint)(1L << bitsPerSample) - 1u;
			float inverse = 1f / (float)maxCode;
			for (int k = 0; k < components; k++)
			{
				// Step per code: with range 0 to 1 and 8 bits, code 51 gives 51 * (1/255) = 0.2.
				steps[k] = (ranges[components + k] - ranges[k]) * inverse;
			}
			// Rounds the bit total up to whole 32-bit words, in bytes: 3 components, 10 samples
			// and 5 bits make 150 bits, giving 20 bytes.
			int byteCount = (components * count * bitsPerSample + 31) / 32 * 4;
			bits.LoadWords(byteCount, data);
			while (count-- != 0)
			{
				for (int k = 0; k < components; k++)
				{
					uint code = (uint)bits.ReadBits(bitsPerSample);
					if (code != maxCode)
					{
						values[offset + k] = (float)code * steps[k] + ranges[k];
					}
					else
					{
						values[offset + k] = ranges[k + components];
					}
				}
				offset += components;
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	internal static bool ExpandTripletRows(int count, byte[] data, ref float[] output, float[] ranges)
	{
		try
		{
			float[] minimums = new float[3];
			float[] scales = new float[3];
			float[] values = new float[count * 3];
			byte[] source = data;
			int target = 0;
			int index = 0;
			// The output is always replaced here, whereas UnpackSamples reuses a non-null array.
			output = values;
			float inverse = 1f / unchecked((1 << 8) - 1);
			minimums[0] = ranges[0];
			minimums[1] = ranges[1];
			minimums[2] = ranges[2];
			scales[0] = (ranges[3] - minimums[0]) * inverse;
			scales[1] = (ranges[4] - minimums[1]) * inverse;
			scales[2] = (ranges[5] - minimums[2]) * inverse;
			while (count-- != 0)
			{
				if (source[index] == byte.MaxValue)
				{
					values[target] = ranges[3];
				}
				else
				{
					values[target] = source[index] * scales[0] + minimums[0];
				}
				if (source[index + 1] == byte.MaxValue)
				{
					values[target + 1] = ranges[4];
				}
				else
				{
					values[target + 1] = source[index + 1] * scales[1] + minimums[1];
				}
				if (source[index + 2] == byte.MaxValue)
				{
					values[target + 2] = ranges[5];
				}
				else
				{
					values[target + 2] = source[index + 2] * scales[2] + minimums[2];
				}
				target += 3;
				index += 3;
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}
}
