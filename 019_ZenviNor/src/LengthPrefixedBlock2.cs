/*
 * Reads an Int32 bit count, then the whole bytes it covers, limited to what remains in a seekable
 * stream.
 */
using System;
using System.IO;

internal struct LengthPrefixedBlock2
{
	public int BitLength;

	public byte[] Data;

	public LengthPrefixedBlock2 ReadFrom(BinaryReader reader)
	{
		BitLength = reader.ReadInt32();
		// Integer division drops partial bytes, so 20 bits gives 2 bytes.
		int length = BitLength / 8;
		Stream baseStream = reader.BaseStream;
		if (length > 0 && baseStream != null && baseStream.CanSeek)
		{
			length = (int)Math.Min(length, Math.Max(0L, baseStream.Length - baseStream.Position));
		}
		Data = reader.ReadBytes(length);
		return this;
	}
}
