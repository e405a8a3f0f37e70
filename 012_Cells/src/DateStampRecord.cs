/*
 * Serializes a column's akkf() date and time into a record body: type 32 with 14 bytes when anhw
 * or anhx is set, otherwise type 25 with 8 bytes.
 */
using System;

internal sealed class DateStampRecord : RecordBase3
{
	internal DateStampRecord(ColumnDef column)
	{
		if (column.anhw || column.anhx)
		{
			typeCode = 32;
		}
		else
		{
			typeCode = 25;
		}
		ushort size = 8;
		if (column.anhw || column.anhx)
		{
			size += 6;
		}
		bodyBytes = new byte[size];
		DateTime stamp = column.akkf();
		int offset = 0;
		// Year and month take two bytes each and day through second one byte each, copied from the
		// leading bytes BitConverter yields, filling bytes 0..7.
		Array.Copy(BitConverter.GetBytes(stamp.Year), 0, bodyBytes, offset, 2);
		offset += 2;
		Array.Copy(BitConverter.GetBytes(stamp.Month), 0, bodyBytes, offset, 2);
		offset += 2;
		Array.Copy(BitConverter.GetBytes(stamp.Day), 0, bodyBytes, offset, 1);
		offset++;
		Array.Copy(BitConverter.GetBytes(stamp.Hour), 0, bodyBytes, offset, 1);
		offset++;
		Array.Copy(BitConverter.GetBytes(stamp.Minute), 0, bodyBytes, offset, 1);
		offset++;
		Array.Copy(BitConverter.GetBytes(stamp.Second), 0, bodyBytes, offset, 1);
		offset++;
		// Both flags land in byte 8: anhw writes 2, then anhx ORs in 1, giving 3 when both are
		// set.
		if (column.anhw)
		{
			bodyBytes[8] = 2;
		}
		if (column.anhx)
		{
			bodyBytes[offset] |= 1;
		}
	}
}
