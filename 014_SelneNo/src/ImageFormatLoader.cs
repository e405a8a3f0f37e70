/*
 * Recognises a stream by two big-endian 32-bit values in its first eight bytes. When accepted, it
 * reads a length-prefixed block that follows them into a HueSaturationSettings object.
 */
using SelneNo;

[TagAttribute]
internal sealed class ImageFormatLoader : IStreamProbe
{
	public bool IsValidHeader(StreamContainer stream, int offset)
	{
		bool result = false;
		byte[] header = new byte[8];
		// A read shorter than eight bytes leaves the result false, so a partial header is never
		// compared.
		if (stream.Read(header) == 8)
		{
			int magic = ByteOrderConverter.ReadInt32BigEndian(header, 0);
			int version2 = ByteOrderConverter.ReadInt32BigEndian(header, 4);

			result = (943868237 == magic) && (1752524082 == version2);
		}

		return result;
	}

	public ResourceBase ReadHeader(StreamContainer stream, int offset)
	{
		// Reading always restarts after the eight header bytes, whatever the stream position was.
		stream.Seek(8L, SeekOrigin.Begin);
		// Read data length (next 4 bytes)
		int headerLength = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
		// A negative length, or one larger than the bytes left after the length field, is rejected
		// before any allocation; e.g. a 100-byte stream at position 12 accepts at most 88.
		if (headerLength < 0 || headerLength > stream.Length - stream.Position)
		{
			throw new System.IO.InvalidDataException("Invalid data length.");
		}

		// Read data
		HueSaturationSettings settings = new HueSaturationSettings(PsdIoHelpers.ReadBytes(stream, headerLength));
		return settings;
	}
}
