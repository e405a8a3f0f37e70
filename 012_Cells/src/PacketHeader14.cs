/*
 * Builds a type-400 record body from a cached entry: a 4-byte version, 16 data bytes and an 8-byte
 * timestamp, followed by the key.
 */
using System;

internal sealed class PacketHeader14 : RecordBase3
{
	internal PacketHeader14(CachedEntry entry)
	{
		typeCode = 400;
		int num = 32;
		if (entry.Key != null)
		{
			// Two bytes per key character; a 5-character key gives a 42-byte body.
			num += entry.Key.Length * 2;
		}
		bodyBytes = new byte[num];
		int num2 = 0;
		Array.Copy(BitConverter.GetBytes(entry.Version), 0, bodyBytes, num2, 4);
		num2 += 4;
		Array.Copy(entry.Data, 0, bodyBytes, num2, 16);
		num2 += 16;
		cagq(entry.Timestamp, num2);
		num2 += 8;
		cagq(entry.Key, num2);
	}
}
