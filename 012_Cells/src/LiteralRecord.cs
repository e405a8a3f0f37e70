/*
 * Builds a six-byte record of kind 4123 whose bytes come from a DrawOptions.
 */
using System;

internal sealed class LiteralRecord : PayloadRecord
{
	internal LiteralRecord(DrawOptions options)
	{
		SetKind(4123);
		SetSize(6);
		payload = new byte[6];
		if (CheckHelper.tfi(options.adjc()))
		{
			payload[0] = 100;
			payload[2] = 1;
		}
		else
		{
			Array.Copy(BitConverter.GetBytes((ushort)options.adkb()), 0, payload, 0, 2);
			switch (options.adkc())
			{
			case iof.Area:
				payload[2] = 1;
				break;
			case iof.Width:
				payload[2] = 2;
				break;
			}
			// Byte 4 always gets bit 1 here, and the two option flags add 2 and 4; both set gives
			// 7.
			payload[4] = 1;
			if (options.adkd())
			{
				payload[4] |= 2;
			}
			if (options.adkf())
			{
				payload[4] |= 4;
			}
		}
	}
}
