/*
 * Builds a type-26 record whose four-byte body holds value.vvu() in BitConverter byte order.
 */
using System;

internal sealed class IntegerPacket2 : RecordBase3
{
	internal IntegerPacket2(CellValue5 value)
	{
		typeCode = 26;
		bodyBytes = new byte[4];
		Array.Copy(BitConverter.GetBytes(value.vvu()), 0, bodyBytes, 0, 4);
	}
}
