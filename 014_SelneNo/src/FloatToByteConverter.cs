using System;

internal sealed class FloatToByteConverter : RowConverterBase
{
	/// <summary>
	/// Converts every 4-byte float in src to a byte by truncation, ignoring stride and size
	/// arguments; intData needs src.Length / 4 bytes.
	/// </summary>
	protected override void ConvertFloatRows(byte[] src, int index, int scanlineStride, int width, int height, byte[] intData, int destStride, int normalScanlineStride)
	{
		int i = 0;
		for (int j = 0; j < src.Length;)
		{
			intData[i++] = (byte)BitConverter.ToSingle(src, j);
			j += 4;
		}
	}
}
