/*
 * Reads and writes a length-prefixed byte block: a four-byte big-endian signed length followed by
 * that many bytes. FromStream throws PsdImageException for a short prefix, a negative or oversized
 * length, or a short body. WriteTo emits the same layout, so FromStream can read its output back.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
internal sealed class ImageBlob
{
	private byte[] data = new byte[0];
	public byte[] GetData()
	{
		return data;
	}
	public void SetData(byte[] value)
	{
		if (value != null)
		{
			data = value;
		}
		else
		{
			data = new byte[0];
		}
	}
	public static ImageBlob FromStream(StreamContainer data)
	{
		if (data == null)
		{
			throw new ArgumentNullException("data");
		}
		ImageBlob result = new ImageBlob();
		byte[] array = new byte[4];
		if (data.Read(array) != array.Length)
		{
			throw new PsdImageException("Unexpected end of file encountered while loading PsdImage.");
		}
		// For example, prefix bytes 00 00 00 05 give length 5; the next five bytes become the
		// data, provided at least five remain.
		int length = BigEndianConverter.ReadInt32BigEndian(array, 0);
		if (length < 0 || length > data.Length - data.Position)
		{
			throw new PsdImageException("Unexpected end of file encountered while loading PsdImage.");
		}
		array = new byte[length];
		if (data.Read(array) != array.Length)
		{
			throw new PsdImageException("Unexpected end of file encountered while loading PsdImage.");
		}
		result.data = array;
		return result;
	}
	public void WriteTo(StreamContainer stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException("stream");
		}
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(data.Length));
		stream.Write(data);
	}
}
