/*
 * Builds a ten-byte kind-4130 record payload, setting byte 8's low four bits and a 16-bit length
 * at offset 6.
 */
using System;

internal sealed class FrameHeader2 : PayloadRecord
{
	internal FrameHeader2()
	{
		SetKind(4130);
	}

	internal void InitializeFrame()
	{
		SetSize(10);
		this.payload = new byte[10];
		this.payload[8] |= 15;
	}

	internal void WriteLengthField(int length)
	{
		global::System.Array.Copy(BitConverter.GetBytes((ushort)length), 0, payload, 6, 2);
	}
}
