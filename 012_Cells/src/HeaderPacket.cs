/*
 * Builds a fixed 20-byte record of kind 4116, with a final flag at byte 16 and a two-byte length
 * at bytes 18–19.
 */
using System;

internal sealed class HeaderPacket : PayloadRecord
{
	internal HeaderPacket() : base() // 0x1012
	{
		SetKind(4116);
		SetSize(20);
		payload = new byte[20];
	}

	internal void SetFinalFlag()
	{
		this.payload[16] = 1;
	}

	internal void SetLengthField(int length)
	{
		Array.Copy(BitConverter.GetBytes((ushort) length),
			0, this.payload, 18, 2);
	}
}
