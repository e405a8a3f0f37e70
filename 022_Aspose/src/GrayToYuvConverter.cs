internal sealed class GrayToYuvConverter : PixelConverterBase
{
	protected override void ConvertRow(byte[] rowBytes, int bufferLength, int rowWidth, int count, int v10, byte[] properData, int posAfterRowUpdate, int idx)
	{
		int outIndex = 0;
		for (int i = 0; i < rowBytes.Length; i++)
		{
			properData[outIndex++] = rowBytes[i];
			properData[outIndex++] = 128;
			properData[outIndex++] = 128;
		}
	}
}
