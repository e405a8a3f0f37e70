/*
 * Static byte-array helpers that strip leading zero bytes, left-pad with zeros to a fixed length,
 * and pass data through a KeyPairTransformer.
 */
using System;

internal sealed class ByteArrayHelper
{

	public static byte[] TrimLeadingZeros(byte[] pPayload)
	{
		int lStart = 0;

		// Input must be non-empty. [0,0,5] gives [5], and an all-zero array keeps its last zero
		// byte. Input without leading zeros comes back as the same array, not a copy.
		while (pPayload[lStart++] == 0)
		{
			if (lStart >= pPayload.Length)
			{
				break;
			}
		}
		lStart--;
		if (lStart > 0)
		{
			byte[] rv = new byte[pPayload.Length - lStart];
			Buffer.BlockCopy(pPayload, lStart, rv, 0, rv.Length);
			return rv;
		}
		return pPayload;
	}
	public static byte[] PadLeft(byte[] pPayload, int length)
	{
		byte[] rv = new byte[length];
		// length must be at least pPayload.Length; [1,2] padded to 4 gives [0,0,1,2].
		Buffer.BlockCopy(pPayload, 0, rv, rv.Length - pPayload.Length, pPayload.Length);
		return rv;
	}
	public static byte[] Transform(KeyPairTransformer builder, byte[] data)
	{
		KeyPairTransformer builder2 = builder;
		return builder2.Transform(data);
	}
}
