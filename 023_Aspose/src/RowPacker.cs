/*
 * Narrows packed pixel buffers to a rectangle. PackRows compacts rows in place when the rectangle
 * is narrower than parameters.u. ExtractRegion returns the input itself when the rectangle spans
 * parameters.u by parameters.g, and otherwise copies into a new array.
 */
using System;

internal static class RowPacker
{
	public static void PackRows(byte[] data, IntRect rect, BitFormat format, FilterParameters parameters)
	{
		if (rect.GetWidth() >= parameters.u)
		{
			return;
		}
		int bitsPerPixel = format.d().kjr();
		int startByte = rect.Left() * bitsPerPixel / 8;
		// Example: Left 2, Right 6 at 8 bits per pixel gives startByte 2 and rowBytes 4.
		int rowBytes = (rect.Right() * bitsPerPixel - 1) / 8 - startByte + 1;
		byte[] rowBuffer = new byte[rowBytes];
		int stride = data.Length / (int)parameters.g;
		// Row 0 stays put. An overlapping source and target go through rowBuffer.
		for (int i = 1; i < rect.GetHeight(); i++)
		{
			int srcOffset = i * stride;
			int dstOffset = i * rowBytes;
			if (dstOffset + rowBytes <= srcOffset)
			{
				Buffer.BlockCopy(data, srcOffset, data, dstOffset, rowBytes);
			}
			else
			{
				Buffer.BlockCopy(data, srcOffset, rowBuffer, 0, rowBytes);
				Buffer.BlockCopy(rowBuffer, 0, data, dstOffset, rowBytes);
			}
		}
	}

	public static byte[] ExtractRegion(byte[] data, IntRect rect, BitFormat format, FilterParameters parameters)
	{
		if (rect.GetWidth() >= parameters.u && rect.GetHeight() >= parameters.g)
		{
			return data;
		}
		int bitsPerPixel = format.d().kjr();
		byte[] dataArray = Allocator.v(AllocationPolicy.ExactMaxAllowed).aViFv<byte>((long)(rect.GetWidth() * rect.GetHeight() * bitsPerPixel / 8));
		// Full-width rows are contiguous, so a single copy from row Top suffices.
		if (rect.GetWidth() == parameters.u)
		{
			Array.Copy(data, rect.Top() * (int)parameters.u * bitsPerPixel / 8, dataArray, 0, dataArray.Length);
		}
		else
		{
			int rowBytes = rect.GetWidth() * bitsPerPixel / 8;
			for (int i = rect.Top(); i < rect.Bottom(); i++)
			{
				Array.Copy(data, (i * (int)parameters.u + rect.Left()) * bitsPerPixel / 8, dataArray, (i - rect.Top()) * rowBytes, rowBytes);
			}
		}
		return dataArray;
	}
}
