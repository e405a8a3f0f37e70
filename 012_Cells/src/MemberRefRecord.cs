/*
 * Builds a 6-byte payload from two values truncated to 16 bits each, followed by one flag byte.
 */
using System;

internal sealed class MemberRefRecord : PayloadRecord
{
	internal MemberRefRecord(DrawOptions options)
	{
		SetKind(4121);
		SetSize(6);
		payload = new byte[6];
		Array.Copy(BitConverter.GetBytes((ushort)options.adju()), 0, payload, 0, 2);
		Array.Copy(BitConverter.GetBytes((ushort)options.adke()), 0, payload, 2, 2);
		// The flag byte starts with bit 1 set. Bit 0 is set when adkf is true, and bit 1 is
		// cleared (253 masks it off) when adkj is false.
		payload[4] = 2;
		if (options.adkf())
		{
			payload[4] |= 1;
		}
		if (!options.adkj())
		{
			payload[4] &= 253;
		}
	}
}
