/*
 * Record with type code 187 whose body is its own copy of the entry's checksum bytes.
 */
using System;

internal sealed class BufferCopy : RecordBase3
{
	internal BufferCopy(EntryBase entry)
	{
		this.typeCode = 187;
		this.bodyBytes = new byte[entry.Checksum.Length];
		Array.Copy(entry.Checksum, 0, this.bodyBytes, 0, entry.Checksum.Length);
	}
}
