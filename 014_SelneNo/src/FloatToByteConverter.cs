using System;

internal sealed class FloatToByteConverter : RowConverterBase
{
	/// <summary>
	/// Converts each 4-byte float of width pixels in height rows to a byte by truncation. Rows are
	/// read from index and the source row stride and written at destStride and
	/// normalScanlineStride, which hold the destination offset and stride.
	/// </summary>
	protected override void ConvertFloatRows(byte[] src, int index, int scanlineStride, int width, int height, byte[] intData, int destStride, int normalScanlineStride)
	{
		for (int row = 0; row < height; row++)
		{
			int i = row * normalScanlineStride + destStride;
			int j = index + SourceStride * row;
			for (int x = 0; x < width; x++)
			{
				intData[i++] = (byte)BitConverter.ToSingle(src, j);
				j += 4;
			}
		}
	}
}
