/*
 * Turns a stored reference token into formula text that starts with '=', taking sheet names from
 * the reference's name list. Token 58 gives a single cell and token 59 gives a range. A missing or
 * too-short byte array gives null, and any other token gives one pooled string.
 */
using System;
using System.Text;

internal sealed class ReferenceFormatter2
{
	internal string FormatReference(CellReference3 reference, bool shortHeader)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append('=');
		byte[] data = reference.apds();
		string[] sheetNames = reference.apdn().aofv();
		// The token sits after a four-byte header, or after a two-byte one when shortHeader is
		// set.
		int offset = 4;
		if (shortHeader)
		{
			offset = 2;
		}
		if (data == null || data.Length <= offset)
		{
			return null;
		}
		byte token = data[offset];
		switch (token)
		{
		case 58:
		{
			int firstSheet = (int)BitConverter.ToUInt16(data, offset + 1);
			int lastSheet = (int)BitConverter.ToUInt16(data, offset + 3);
			stringBuilder.Append(sheetNames[firstSheet]);
			if (firstSheet != lastSheet)
			{
				stringBuilder.Append(':');
				stringBuilder.Append(sheetNames[lastSheet]);
			}
			stringBuilder.Append('!');
			int row = (int)BitConverter.ToUInt16(data, offset + 5);
			int column = (int)data[offset + 7];
			byte flags = data[offset + 8];
			// A cleared flag bit marks that part absolute, bit 64 for the column and bit 128 for
			// the row, so flags 0 puts a '$' before both.
			if ((flags & 64) == 0)
			{
				stringBuilder.Append('$');
			}
			DateConverter3.bbyy(stringBuilder, column);
			if ((flags & 128) == 0)
			{
				stringBuilder.Append('$');
			}
			// Rows are stored zero-based, so stored row 4 prints as 5.
			stringBuilder.Append(row + 1);
			return stringBuilder.ToString();
		}
		case 59:
		{
			int firstSheet = (int)BitConverter.ToUInt16(data, offset + 1);
			int lastSheet = (int)BitConverter.ToUInt16(data, offset + 3);
			// Sheet index 65535 or 65534 is not looked up in the name list, and the pooled
			// fallback text is returned instead.
			if (firstSheet == 65535 || firstSheet == 65534)
			{
				return StringPool.Lookup(-187722323);
			}
			stringBuilder.Append(sheetNames[firstSheet]);
			if (firstSheet != lastSheet)
			{
				stringBuilder.Append(':');
				stringBuilder.Append(sheetNames[lastSheet]);
			}
			stringBuilder.Append('!');
			int firstRow = (int)BitConverter.ToUInt16(data, offset + 5);
			int lastRow = (int)BitConverter.ToUInt16(data, offset + 7);
			int firstColumn = (int)data[offset + 9];
			int lastColumn = (int)data[offset + 11];
			// Rows 0 to 65535 are written as a column span, so only the two columns appear, each
			// with its bit-64 flag.
			if (firstRow == 0 && lastRow == 65535)
			{
				if ((data[offset + 10] & 64) == 0)
				{
					stringBuilder.Append('$');
				}
				DateConverter3.bbyy(stringBuilder, firstColumn);
				stringBuilder.Append(':');
				if ((data[offset + 12] & 64) == 0)
				{
					stringBuilder.Append('$');
				}
				DateConverter3.bbyy(stringBuilder, lastColumn);
			}
			else if (firstColumn == 0 && lastColumn == 255)
			{
				if ((data[offset + 10] & 128) == 0)
				{
					stringBuilder.Append('$');
				}
				stringBuilder.Append(firstRow + 1);
				stringBuilder.Append(':');
				if ((data[offset + 12] & 128) == 0)
				{
					stringBuilder.Append('$');
				}
				stringBuilder.Append(lastRow + 1);
			}
			else
			{
				// Otherwise both corners are written in full, with the first corner's flags at
				// offset + 10 and the last corner's at offset + 12.
				byte firstFlags = data[offset + 10];
				if ((firstFlags & 64) == 0)
				{
					stringBuilder.Append('$');
				}
				DateConverter3.bbyy(stringBuilder, firstColumn);
				if ((firstFlags & 128) == 0)
				{
					stringBuilder.Append('$');
				}
				stringBuilder.Append(firstRow + 1);
				stringBuilder.Append(':');
				byte lastFlags = data[offset + 12];
				if ((lastFlags & 64) == 0)
				{
					stringBuilder.Append('$');
				}
				DateConverter3.bbyy(stringBuilder, lastColumn);
				if ((lastFlags & 128) == 0)
				{
					stringBuilder.Append('$');
				}
				stringBuilder.Append(lastRow + 1);
			}
			return stringBuilder.ToString();
		}
		case 60:
		case 61:
			return StringPool.Lookup(-187722323);
		}
		return StringPool.Lookup(-187722323);
	}
}
