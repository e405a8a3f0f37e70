/// <summary>
/// Gathers static helpers that map bit depths, duplicate or pick bytes in buffers, and null-check a
/// layer.
/// </summary>
internal static class BitDepthHelpers
{
	internal static int ScaleByDepth(int bitDepth, int value)
	{
		int index = BitDepthIndex(bitDepth);
		// Multiplies by the depth's index from BitDepthIndex: depth 16 with value 5 gives 2*5 =
		// 10, and depth 1 always gives 0.
		int result = value * index;
		return result;
	}

	internal static int BitDepthIndex(int bitDepth)
	{
		int index;
		switch (bitDepth)
		{
			case 1:
				index = 0;
				break;
			case 8:
				index = 1;
				break;
			case 16:
				index = 2;
				break;
			case 24:
				index = 3;
				break;
			case 32:
				index = 4;
				break;
			default:
				throw new System.Exception(StringTable.DecodeString(2109658550));
		}
		return index;
	}

	internal unsafe static void ExpandBytes(byte[] data)
	{
		if (data.Length == 0)
		{
			return;
		}
		fixed (byte* start = data)
		{
			byte* last = start + data.Length - 1;
			// Copies each even-index byte onto the byte after it, in place, so [1,2,3,4] becomes
			// [1,1,3,3]. With an odd length, the last byte is left as it is.
			for (byte* current = start; current < last; current += 2)
			{
				current[1] = *current;
			}
		}
	}

	internal static ChunkedByteArray TakeEverySecond(ChunkedByteArray source)
	{
		// The result keeps the full source length, and only its first half, rounded up, is
		// written: for length 5, indices 0, 2 and 4 fill slots 0 to 2.
		ChunkedByteArray result = new ChunkedByteArray(source.GetLength());
		int target = 0;
		for (int index = 0; index < source.GetLength(); index += 2)
		{
			result[target] = source[index];
			target++;
		}
		return result;
	}

	internal static void ValidateLayer(Aspose.PSD.FileFormats.Psd.Layers.Layer layer)
	{
		if (layer == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109658584));
		}
	}
}
