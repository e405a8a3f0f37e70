using System;

internal sealed class DateStampRecord : RecordBase3
{
	internal DateStampRecord(ColumnDef column)
	{
		// Either flag selects the longer record type with six extra bytes.
		if (column.anhw || column.anhx)
		{
			cagp = 32;
		}
		else
		{
			cagp = 25;
		}
		ushort size = 8;
		if (column.anhw || column.anhx)
		{
			size += 6;
		}
		cago = new byte[size];
		DateTime stamp = column.akkf();
		int offset = 0;
		// Year and month take two little-endian bytes; day through second take one low byte each.
		Array.Copy(BitConverter.GetBytes(stamp.Year), 0, cago, offset, 2);
		offset += 2;
		Array.Copy(BitConverter.GetBytes(stamp.Month), 0, cago, offset, 2);
		offset += 2;
		Array.Copy(BitConverter.GetBytes(stamp.Day), 0, cago, offset, 1);
		offset++;
		Array.Copy(BitConverter.GetBytes(stamp.Hour), 0, cago, offset, 1);
		offset++;
		Array.Copy(BitConverter.GetBytes(stamp.Minute), 0, cago, offset, 1);
		offset++;
		Array.Copy(BitConverter.GetBytes(stamp.Second), 0, cago, offset, 1);
		offset++;
		if (column.anhw)
		{
			// Written at fixed byte 8, the first of the extra six bytes; the next flag ORs into
			// that same byte, since offset is also 8.
			cago[8] = 2;
		}
		if (column.anhx)
		{
			cago[offset] |= 1;
		}
	}
}
