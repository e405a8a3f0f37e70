/*
 * Fills a 12-byte payload for a record of kind 2130, which the constructor sets. Every Write
 * method replaces the whole payload, so only the last call counts. The first two bytes are always
 * 82 and 8, bytes 2 and 3 stay zero, and four 16-bit fields sit at offsets 4, 6, 8 and 10.
 */
using System;

internal sealed class FixedRecordWriter : PayloadRecord
{
	internal FixedRecordWriter()
	{
		SetKind((short)2130);
	}

	internal void WriteFields(int first, int second, int third, int fourth)
	{
		SetSize((short)12);
		payload = new byte[GetSize()];
		payload[0] = 82;
		payload[1] = 8;
		// Each int is cut to 16 bits in the machine's byte order, so 70000 is stored as 4464.
		Array.Copy(BitConverter.GetBytes((ushort)first), 0, payload, 4, 2);
		Array.Copy(BitConverter.GetBytes((ushort)second), 0, payload, 6, 2);
		Array.Copy(BitConverter.GetBytes((ushort)third), 0, payload, 8, 2);
		Array.Copy(BitConverter.GetBytes((ushort)fourth), 0, payload, 10, 2);
	}

	internal void WriteDefault()
	{
		SetSize((short)12);
		payload = new byte[GetSize()];
		payload[0] = 82;
		payload[1] = 8;
		// On a little-endian machine this equals WriteFields(2, 2, 65535, 0).
		payload[4] = 2;
		payload[6] = 2;
		payload[8] = byte.MaxValue;
		payload[9] = byte.MaxValue;
	}

	internal void WriteMode(int mode)
	{
		SetSize((short)12);
		payload = new byte[GetSize()];
		payload[0] = 82;
		payload[1] = 8;
		// Mode 1 sets only the first field to 13, mode 2 gives fields 2, 5, 65535 and 0, and any
		// other mode leaves every field zero.
		if (mode != 1)
		{
			if (mode != 2)
			{
				return;
			}
		}
		else
		{
			payload[4] = 13;
			return;
		}
		payload[4] = 2;
		payload[6] = 5;
		payload[8] = byte.MaxValue;
		payload[9] = byte.MaxValue;
	}

	internal void WriteVariant(int mode)
	{
		SetSize((short)12);
		payload = new byte[GetSize()];
		payload[0] = 82;
		payload[1] = 8;
		// Mode 1 sets the first field to 13, mode 2 gives fields 4, 0, 1 and 0, and other modes
		// leave all fields zero.
		if (mode != 1)
		{
			if (mode != 2)
			{
				return;
			}
		}
		else
		{
			payload[4] = 13;
			return;
		}
		payload[4] = 4;
		payload[8] = 1;
	}
}
