/// <summary>
/// Goes through the whole source array, ignoring the offset and size arguments, and pairs each byte
/// with two neutral chroma bytes of 128.
/// </summary>
internal sealed class ChromaPaddingConverter : RowConverterBase
{
	protected override void PadChroma(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int outputIndex = 0;
		for (int i = 0; i < source.Length; i++)
		{
			destination[outputIndex++] = source[i];
			destination[outputIndex++] = 128;
			destination[outputIndex++] = 128;
		}
	}
}
