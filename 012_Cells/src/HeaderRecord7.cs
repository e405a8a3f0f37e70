/*
 * Builds an 18-byte record of kind 434 whose payload starts with 4. WriteEndpoint overwrites bytes
 * 10–17 with the anchor index and b, in platform byte order.
 */
using System;

internal sealed class HeaderRecord7 : PayloadRecord
{
	internal HeaderRecord7()
	{
		SetKind(434);
		SetSize(18);
		payload = new byte[18];
		payload[0] = 4;
		for (int i = 10; i < 14; i++)
		{
			payload[i] = byte.MaxValue;
		}
	}

	internal void WriteEndpoint(ColumnList a, int b)
	{
		Array.Copy(BitConverter.GetBytes(a.GetAnchorIndex()), 0, payload, 10, 4);
		Array.Copy(BitConverter.GetBytes(b), 0, payload, 14, 4);
	}
}
