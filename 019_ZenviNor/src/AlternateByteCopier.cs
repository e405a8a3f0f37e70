/// <summary>
/// Copies the bytes at even indexes of the whole input, in order, into output starting at index 0.
/// </summary>
internal sealed class AlternateByteCopier : ColorConverterBase
{
	protected override void CopyAlternateBytes(byte[] input, int pixOff, int copyWidth, int copyHeight, int copyRows, byte[] output, int outOff, int outWidth)
	{
		int num = 0;
		int num2 = 0;
		while (num2 < input.Length)
		{
			output[num++] = input[num2];
			num2 += 2;
		}
	}
}
