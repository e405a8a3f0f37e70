/*
 * Builds a fixed 16-byte record of kind 2188. A 16-bit count is stored at offset 2, and a wrap
 * flag is stored inverted at offset 12.
 */
using System;
using System.Text;

internal sealed class PacketHeader15 : PayloadRecord
{
	internal PacketHeader15(ushort _wCownd, bool _bWrapTxt)
	{
		base.SetKind((short)2188);
		base.SetSize((short)16);
		this.payload = new byte[(int)base.GetSize()];
		// 2188 is 0x088C, so these bytes repeat the kind in little-endian order as 140, 8.
		this.payload[0] = 140;
		this.payload[1] = 8;
		// Copied in BitConverter's native byte order.
		Array.Copy(BitConverter.GetBytes(_wCownd), 0, this.payload, 2, 2);
		if (!_bWrapTxt)
		{
			this.payload[12] = 1;
		}
	}
}
