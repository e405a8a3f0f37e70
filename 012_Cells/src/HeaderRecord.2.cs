/*
 * Builds a type-378 record with a 12-byte body: aflw at bytes 0–3, aflx's low byte at 4, and aflv
 * at 8–11.
 */
using System;

internal sealed class HeaderRecord : RecordBase3
{
	public HeaderRecord(HeaderSource source)
	{
		typeCode = 378;
		bodyBytes = new byte[12];
		Array.Copy(BitConverter.GetBytes(source.aflw), 0, bodyBytes, 0, 4);
		bodyBytes[4] = (byte)source.aflx;
		Array.Copy(BitConverter.GetBytes(source.aflv), 0, bodyBytes, 8, 4);
	}
}
