/*
 * Writes a type-457 record: three 4-byte ints from the entry, then bpdw through BinaryCodec when
 * it is present.
 */
using System;

internal sealed class FlaggedTextRecord : RecordBase3
{
	internal FlaggedTextRecord(ChartEntry entry)
	{
		typeCode = 457;
		int size = 12;
		// Flag value 16 in bpdy is cleared and set again only when text exists, changing the entry
		// itself; 5 characters give 12 + 4 + 10 = 26 bytes.
		entry.bpdy &= ~16;
		if (entry.bpdw != null)
		{
			entry.bpdy |= 16;
			size += 4 + entry.bpdw.Length * 2;
		}
		bodyBytes = new byte[size];
		int offset = 0;
		Array.Copy(BitConverter.GetBytes(entry.bpdy), 0, bodyBytes, offset, 4);
		offset += 4;
		Array.Copy(BitConverter.GetBytes(entry.bpdv), 0, bodyBytes, offset, 4);
		offset += 4;
		Array.Copy(BitConverter.GetBytes(entry.bpdx), 0, bodyBytes, offset, 4);
		offset += 4;
		if (entry.bpdw != null)
		{
			BinaryCodec.WriteString(bodyBytes, offset, entry.bpdw);
		}
	}
}
