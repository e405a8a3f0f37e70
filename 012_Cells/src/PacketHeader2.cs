/*
 * Holds an 8-byte payload for record kind 517. Each of the three setters writes a 16-bit value at
 * bytes 0–1, a code byte at 2 and a second 16-bit value at 4–5, then differs only in how it fills
 * bytes 6 and 7.
 */
using System;

internal sealed class PacketHeader2 : PayloadRecord
{
	internal PacketHeader2()
	{
		SetKind(517);
		SetSize(8);
		payload = new byte[8];
	}

	internal void SetHeaderFlag(ushort first, byte code, ushort second, bool flag)
	{
		// BitConverter follows the machine's byte order, so on little-endian hosts the low byte
		// comes first. Byte 3 is never written by these setters.
		Array.Copy(BitConverter.GetBytes(first), payload, 2);
		payload[2] = code;
		Array.Copy(BitConverter.GetBytes(second), 0, payload, 4, 2);
		if (flag)
		{
			payload[6] = 1;
		}
		else
		{
			payload[6] = 0;
		}
	}

	internal void SetHeaderByte(ushort first, byte code, ushort second, byte value)
	{
		Array.Copy(BitConverter.GetBytes(first), payload, 2);
		payload[2] = code;
		Array.Copy(BitConverter.GetBytes(second), 0, payload, 4, 2);
		payload[6] = value;
		payload[7] = 1;
	}

	internal void SetHeaderFull(ushort first, byte code, ushort second, byte value, bool flag)
	{
		Array.Copy(BitConverter.GetBytes(first), payload, 2);
		payload[2] = code;
		Array.Copy(BitConverter.GetBytes(second), 0, payload, 4, 2);
		payload[6] = value;
		// With flag false, byte 7 keeps whatever an earlier call wrote; after SetHeaderByte that
		// is 1.
		if (flag)
		{
			payload[7] = 1;
		}
	}
}
