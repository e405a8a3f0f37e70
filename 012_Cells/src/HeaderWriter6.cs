/*
 * Writes a header record to the stream: two tag bytes chosen by the extended flag, the first value
 * only in the extended form, then the second value and a one-byte flag.
 */
using System.IO;

internal sealed class HeaderWriter6 : RecordBase3
{
	internal static void WriteHeader(Stream stream, bool extended, int first, int second, bool flag)
	{
		int index = 2;
		byte[] data;
		if (extended)
		{
			data = new byte[0x0B];
			data[0x00] = 0x04;
			data[0x01] = 0x09;
			index += ValueConverter.WriteInt32(data, index, first);
		}
		else
		{
			data = new byte[0x07];
			data[0x00] = 0x0F;
			data[0x01] = 0x05;
		}

		index += ValueConverter.WriteInt32(data, index, second);
		data[index++] = flag ? (byte)1 : (byte)0;
		stream.Write(data, 0x00, index);
	}
}
