/// <summary>
/// Turns single-byte gray samples into three-byte triples: the sample first, then 128 twice.
/// </summary>
internal sealed class GrayToYuvConverter : PixelConverterBase
{
	protected override void ConvertRow(byte[] rowBytes, int bufferLength, int rowWidth, int count, int v10, byte[] properData, int posAfterRowUpdate, int idx)
	{
		for (int row = 0; row < v10; row++)
		{
			// Source rows start at bufferLength and lie rowStride apart, while output rows start
			// at posAfterRowUpdate and lie idx apart.
			int i = bufferLength + rowStride * row;
			int outIndex = row * idx + posAfterRowUpdate;
			for (int column = 0; column < count; column++, i++)
			{
				properData[outIndex++] = rowBytes[i];
				properData[outIndex++] = 128;
				properData[outIndex++] = 128;
			}
		}
	}
}
