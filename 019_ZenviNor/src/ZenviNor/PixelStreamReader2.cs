/*
 * Decodes image rows from a stream that is read through a WrappedStream in decompress mode. The
 * ScanlineDecoder is created by Configure, either from non-null settings in the constructor or by
 * a later call, and ReadRegion and ReadRow need it to exist. When the decoder holds a buffer, a
 * 255 byte and then that buffer are placed ahead of the newly read bytes, and decoding starts at
 * row 1. Dispose releases both the given stream and the wrapper.
 */
using System;
using System.IO;

namespace ZenviNor;

internal sealed class PixelStreamReader2 : IDisposable
{
	private ScanlineDecoder decoder;

	private bool headerSkipped;

	private readonly Stream baseStream;

	private readonly WrappedStream dataStream;

	public PixelStreamReader2(Stream stream, PngSaveSettings settings)
	{
		baseStream = stream;
		dataStream = new WrappedStream(stream, CompressionMode4.Decompress, true);
		if (settings != null)
		{
			Configure(settings.GetRowByteCount((int)settings.GetGamma()), settings.GetBitDepth(), settings.GetChannelCount());
		}
	}

	public long GetStreamPosition()
	{
		return dataStream.Position;
	}

	public byte[] ReadRegion(int rowLength, Rectangle region, int totalLength, int length)
	{
		byte[] array = null;
		if (!headerSkipped)
		{
			// On the first read of a region that starts below the top, each row above it is read
			// into the second half of a two-row buffer, filtered with its index, and then moved to
			// the first half. For example, rowLength 10, Top 3 and Height 4 give a 20-byte scratch
			// buffer and a 50-byte result whose first row is the last skipped row. This path
			// returns before headerSkipped is set.
			if (region.Top > 0)
			{
				byte[] array2 = new byte[rowLength * 2];
				for (int i = 0; i < region.Top; i++)
				{
					ReadInto(array2, rowLength, rowLength);
					decoder.ApplyFilter(array2, i);
					Array.Copy(array2, rowLength, array2, 0, rowLength);
				}
				array = new byte[rowLength * (region.Height + 1)];
				Array.Copy(array2, array, rowLength);
				array[0] = byte.MaxValue;
				ReadInto(array, rowLength, array.Length - rowLength);
				return decoder.DecodeScanlines(array, 1, 0);
			}
			headerSkipped = true;
		}
		if (totalLength == length && region.Top == 0)
		{
			array = ReadRaw(totalLength);
		}
		else if (decoder.GetBuffer() == null)
		{
			array = ReadRaw(length);
		}
		else
		{
			array = new byte[length + decoder.GetBuffer().Length + 1];
			array[0] = byte.MaxValue;
			Array.Copy(decoder.GetBuffer(), 0, array, 1, decoder.GetBuffer().Length);
			dataStream.Read(array, decoder.GetBuffer().Length + 1, length);
		}
		if (array == null)
		{
			return null;
		}
		// Rows ahead of the requested ones are skipped: 51 bytes with rowLength 10 and Height 4
		// give 5 - 4 = 1, past the prefixed row, while 40 bytes give 0.
		int firstRow = array.Length / rowLength - region.Height;
		return decoder.DecodeScanlines(array, firstRow, 0);
	}

	public byte[] ReadRow(int length)
	{
		byte[] array = decoder.GetBuffer();
		byte[] array2;
		if (array == null)
		{
			array2 = ReadRaw(length);
		}
		else
		{
			array2 = new byte[length + array.Length + 1];
			array2[0] = byte.MaxValue;
			Array.Copy(array, 0, array2, 1, array.Length);
			ReadInto(array2, array.Length + 1, length);
		}
		int num = ((array == null) ? 0 : 1);
		return decoder.DecodeScanlines(array2, num, 0);
	}

	public byte[] ReadRaw(int length)
	{
		byte[] array = new byte[length];
		dataStream.Read(array, 0, length);
		return array;
	}

	public void ReadInto(byte[] buffer, int offset, int count)
	{
		dataStream.Read(buffer, offset, count);
	}

	public void Configure(int rowLength, int bitDepth, int channels)
	{
		decoder = new ScanlineDecoder(rowLength, bitDepth, channels);
	}

	public void Dispose()
	{
		baseStream.Dispose();
		dataStream.Dispose();
	}
}
