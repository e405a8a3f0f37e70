/*
 * Matches eight bytes read at the current position against two fixed Int32 values, and reads the
 * length-prefixed block at offset 8 into a TextDataRecord.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.CoreExceptions;

[Label]
internal sealed class SignatureDetector : ImageLoaderBase
{
	public SignatureDetector()
	{
	}

	public bool IsSignatureMatch(StreamContainer stream, int offset)
	{
		bool result = false;
		byte[] array = new byte[8];
		// A short read leaves the result false.
		if (stream.Read(array) == 8)
		{
			int first = BigEndianConverter.ReadBigEndianInt32(array, 0);
			int second = BigEndianConverter.ReadBigEndianInt32(array, 4);
			result = (first == 943868237 && 1819635305 == second);
		}
		return result;
	}

	public ImageHeaderBase ReadBlock(StreamContainer stream, int offset)
	{
		stream.Seek(8L, SeekOrigin.Begin);
		byte[] array = PsdStrings.ReadBytes(stream, 4L);
		int length = BigEndianConverter.ReadBigEndianInt32(array, 0);
		if (length < 0 || (long)length > stream.Length - stream.Position)
		{
			throw new ImageLoadException("Invalid block length.");
		}
		array = PsdStrings.ReadBytes(stream, length);
		// Payloads are zero-padded to a multiple of four: length 10 gives a 12-byte array with two
		// zero bytes at the end.
		if (length % 4 != 0)
		{
			byte[] array2 = new byte[length + (4 - length % 4)];
			Array.Copy(array, 0, array2, 0, length);
			array = array2;
		}
		TextDataRecord record = new TextDataRecord();
		record.SetPayloadBytes(array);
		return record;
	}
}
