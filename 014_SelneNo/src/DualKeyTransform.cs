/*
 * Reads the input bytes as a BigNumber and returns the bytes of input.ModPow(secondKey, firstKey),
 * with both keys built once from the constructor's arrays; the two temporary numbers are cleared
 * before returning, the stored keys are not.
 */
using System.Security.Cryptography;

internal sealed class DualKeyTransform
{
	internal BigNumber firstKey;

	internal BigNumber secondKey;

	public DualKeyTransform(byte[] first, byte[] second)
	{
		firstKey = new BigNumber(first);
		secondKey = new BigNumber(second);
	}

	public byte[] Transform(byte[] data)
	{
		BigNumber input = new BigNumber(data);
		BigNumber output = input.ModPow(secondKey, firstKey);
		byte[] result = output.ToByteArray();
		input.Clear();
		output.Clear();
		return result;
	}

	public BigNumber GetFirstKey()
	{
		return firstKey;
	}

	public BigNumber GetSecondKey()
	{
		return secondKey;
	}
}
