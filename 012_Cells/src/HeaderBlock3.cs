/*
 * Builds a record from a column. The result is type 21 with an 8-byte body holding syn(), or type
 * 28 with 14 bytes and a flag byte when anhw or anhx is set.
 */
using System;
using System.Windows.Forms;

internal sealed class HeaderBlock3 : RecordBase3
{
	internal HeaderBlock3(ColumnDef column)
	{
		checked
		{
			if (column.anhw || column.anhx)
			{
				typeCode = 28;
			}
			else
			{
				typeCode = 21;
			}
			short num = 8;
			if (column.anhw || column.anhx)
			{
				num += 6;
			}
			bodyBytes = new byte[num];
			Array.Copy(BitConverter.GetBytes(column.syn()), 0, bodyBytes, 0, 8);
			if (column.anhw)
			{
				bodyBytes[8] = 2;
			}
			if (column.anhx)
			{
				bodyBytes[8] |= 1;
			}
		}
	}
}
