/*
 * Recognises a stream by reading its next eight bytes as two big-endian 32-bit integers and
 * comparing them with two fixed constants. ReadHeader then reads the length-prefixed block that
 * follows into a ColorBalanceSettings.
 */
#pragma warning disable
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[Tag]
sealed class ImageSignatureDetector : IStreamProbe
{
	public bool IsValidHeader(StreamContainer container, int offset)
	{
		bool flag = false;
		byte[] header = new byte[8];
		if (container.Read(header) == 8)
		{
			int signature = ByteOrderConverter.ReadInt32BigEndian(header, 0);
			int key = ByteOrderConverter.ReadInt32BigEndian(header, 4);
			flag = signature == 943868237 && 1651273315 == key;
		}
		return flag;
	}

	public ResourceBase ReadHeader(StreamContainer container, int offset)
	{
		container.Seek(8, SeekOrigin.Begin);
		int length = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(container, 4), 0);
		// The length at offset 8 must be non-negative and no larger than the bytes left; otherwise
		// a PsdImageException is thrown before any data is read.
		if (length < 0 || length > container.Length - container.Position)
		{
			throw new PsdImageException("Resource block length is out of range.");
		}
		return new ColorBalanceSettings(PsdIoHelpers.ReadBytes(container, length));
	}
}
