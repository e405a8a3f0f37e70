/*
 * Builds a four-byte kind-251 payload: byte 0 comes from the header source, and bytes 2 and 3
 * receive a short length.
 */
using System;

internal sealed class BufferedMessage : PayloadRecord
{
	private IHeaderSource header;

	internal BufferedMessage(IHeaderSource header)
	{
		this.header = header;
		SetKind(251);
		InitializeBuffer();
	}

	internal void InitializeBuffer()
	{
		SetSize(4);
		payload = new byte[GetSize()];
		payload[0] = header.abxc;
	}

	internal void WriteLengthField(short length)
	{
		Array.Copy(BitConverter.GetBytes(length), 0, payload, 2, 2);
	}
}
