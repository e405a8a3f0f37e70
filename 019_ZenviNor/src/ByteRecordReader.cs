/*
 * Reads a 32-bit count and up to that many payload bytes into a TaggedBlob that replaces value.
 */
using System;
using System.IO;
using ZenviNor;

sealed class ByteRecordReader : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
	{
		var blob = new TaggedBlob(value);
		var count = reader.ReadInt32();
		blob.SetCount(count);

		if (count > 0)
		{
			var length = count;
			var stream = reader.BaseStream;
			// Seekable streams cap the read at the bytes left, so a count of 1000 with 10 bytes
			// left gives 10 bytes.
			if (stream.CanSeek)
				length = (int)Math.Min((long)count, Math.Max(0L, stream.Length - stream.Position));
			blob.SetPayload(reader.ReadBytes(length));
		}

        value = blob;
        return true;
	}
}
