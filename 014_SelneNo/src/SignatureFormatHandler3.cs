/*
 * Checks for an 8-byte signature made of two big-endian integers, then reads a length-prefixed
 * payload into a MatrixRecord.
 */
using SelneNo;

[Label]
internal sealed class SignatureFormatHandler3 : ImageLoaderBase
{
	public SignatureFormatHandler3()
	{
	}

	public bool CanRead(StreamContainer stream, int options)
	{
		bool result = false;
		byte[] header = new byte[8];
		// Reads from the current position, while ReadImage seeks to absolute offset 8, so the
		// signature is expected at the start of the stream.
		if (stream.Read(header) == 8)
		{
			int signature = BigEndianConverter.ReadBigEndianInt32(header, 0);
			int key = BigEndianConverter.ReadBigEndianInt32(header, 4);
			result = (signature == 943868237 && 1702391873 == key);
		}
		return result;
	}

	public ImageHeaderBase ReadImage(StreamContainer stream, int options)
	{
		stream.Seek(8L, SeekOrigin.Begin);
		int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
		// Rejects negative lengths and lengths larger than the bytes left after the prefix.
		if (length < 0 || length > stream.Length - stream.Position)
		{
			throw new System.IO.InvalidDataException("The payload length is out of range.");
		}
		return new MatrixRecord(PsdStrings.ReadBytes(stream, length));
	}
}
