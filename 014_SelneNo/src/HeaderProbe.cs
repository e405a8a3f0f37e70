/*
 * Recognises a stream by two big-endian 32-bit values in its first eight bytes, then reads a
 * BoolFlag from bytes 12 to 15.
 */
using SelneNo;

[Tag]
internal sealed class HeaderProbe : IStreamProbe
{
	public bool IsValidHeader(StreamContainer container, int offset)
	{
		bool result = false;
		byte[] array = new byte[8];
		// Fewer than 8 readable bytes leaves the result false.
		if (container.Read(array) == 8)
		{
			int signature = ByteOrderConverter.ReadInt32BigEndian(array, 0);
			int key = ByteOrderConverter.ReadInt32BigEndian(array, 4);
			result = signature == 943868237 && key == 1768842872;
		}
		return result;
	}

	public ResourceBase ReadHeader(StreamContainer container, int offset)
	{
		container.Seek(8L, SeekOrigin.Begin);
		// Reading this integer advances the position past bytes 8 to 11, so BoolFlag gets bytes 12
		// to 15.
		ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(container, 4L), 0);
		return new BoolFlag(PsdIoHelpers.ReadBytes(container, 4L));
	}
}
