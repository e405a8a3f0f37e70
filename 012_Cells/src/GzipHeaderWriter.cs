/*
 * Builds a record of kind 2187 whose WriteHeader fills a 16-byte payload with fixed bytes at 0 and
 * 1, a 16-bit value at 12, and a flag byte at 14.
 */
using System;
using System.Security;

internal sealed class GzipHeaderWriter : PayloadRecord
{
	internal GzipHeaderWriter( ) : base( )
	{
		SetKind((short) 2187);
	}
	
	internal void WriteHeader( HeaderInfo info )
	{
		SetSize((short) 16);
		payload = new byte[GetSize()];

		payload[0] = 0x8b;
		payload[1] = 0x08;
		if ( info.aizz != null )
		{
			// BitConverter writes in machine byte order.
			Array.Copy( BitConverter.GetBytes((ushort)info.aizz[2]), 0, payload, 12, 2 );
		}
		else
		{
			payload[12] = 0x64;
		}
		// Byte 14 starts at 0x40; Centered mode sets bit 0 and aizx sets bit 1, so both together
		// give 0x43.
		payload[14] = 0x40;
		if ( info.ajal() == PrintMode.Centered )
		{
			payload[14] |= 0x01;
		}
		if ( info.aizx )
		{
			payload[14] |= 0x02;
		}
	}
}
