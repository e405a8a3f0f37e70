/*
 * Builds an 8-byte body where bytes 0–3 hold the active index, byte 4 is 1 under simple matching,
 * and the rest stay zero.
 */
using System;

internal sealed class PacketHeader12 : RecordBase3
{
	internal PacketHeader12()
	{
		this.typeCode = 168;
	}

	internal void WriteHeader(RenderState state)
	{
		this.bodyBytes = new byte[8];
		Array.Copy(BitConverter.GetBytes(state.GetActiveIndex()), 0, this.bodyBytes, 0, 4);
		if (state.UseSimpleMatch())
		{
			this.bodyBytes[4] = 1;
		}
	}
}
