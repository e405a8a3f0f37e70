/// <summary>
/// Byte-array helpers: TrimLeadingZeros drops leading zero bytes but keeps at least one ([0,0,0]
/// gives [0], [0,0,5] gives [5]) and returns the input itself when nothing is dropped; PadLeft
/// right-aligns data in a zero-filled buffer.
/// </summary>
internal sealed class ByteArrayHelpers
{
	public static byte[] TrimLeadingZeros(byte[] sourceData)
	{
		int index = 0;
		while (sourceData[index++] == 0 && index < sourceData.Length)
		{
		}
		index--;
		if (index > 0)
		{
			byte[] trimmed = new byte[sourceData.Length - index];
			System.Buffer.BlockCopy(sourceData, index, trimmed, 0, trimmed.Length);
			return trimmed;
		}
		return sourceData;
	}

	public static byte[] PadLeft(byte[] sourceData, int bufferSize)
	{
		byte[] padded = new byte[bufferSize];
		System.Buffer.BlockCopy(sourceData, 0, padded, padded.Length - sourceData.Length, sourceData.Length);
		return padded;
	}

	public static byte[] ApplyTransform(TwoKeyTransformer transformer, byte[] oldData)
	{
		return transformer.Transform(oldData);
	}
}
