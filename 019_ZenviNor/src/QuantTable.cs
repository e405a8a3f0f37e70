/*
 * Holds one JPEG quantization table: a packed byte whose high nibble is the class (0 means 8-bit
 * entries) and whose low nibble is the id, plus 64 values. CreateTable scales a base table by a
 * quality percentage. ReadTables parses the body of a DQT segment, and WriteTables writes a full
 * segment starting with marker bytes FF DB. Both map positions through the LookupTables4 index
 * table.
 */
using System.Collections.Generic;

internal struct QuantTable
{
	public byte classAndId;

	public ushort[] quantValues;

	public byte GetTableClass()
	{
		return (byte)(classAndId >> 4);
	}

	public void SetTableClass(byte value)
	{
		// Bits are ORed in and never cleared, so the result equals the given class only when the
		// high nibble is still zero, as in a default-initialized table.
		classAndId |= (byte)(value << 4);
	}

	public byte GetTableId()
	{
		return (byte)(classAndId & 0xF);
	}

	public void SetTableId(byte value)
	{
		// Keeps the class nibble and ORs in the id, so ids must be in 0 to 15.
		classAndId = (byte)(classAndId & 0xF0 | value);
	}

	public static QuantTable CreateTable(byte id, byte[] baseTable, int quality, bool baseline)
	{
		QuantTable result = default(QuantTable);
		result.SetTableId(id);
		result.SetTableClass(0);
		ushort[] array = new ushort[64];
		for (int i = 0; i < 64; i++)
		{
			// Rounds to nearest: base 16 at quality 50 gives (800+50)/100 = 8. Results below 1
			// become 1, and the ceiling is 255 for baseline tables and 65535 otherwise.
			int num = (baseTable[i] * quality + 50) / 100;
			if (num <= 0)
			{
				num = 1;
			}
			if (baseline)
			{
				if (num > 255)
				{
					num = 255;
				}
			}
			else if (num > 65535)
			{
				num = 65535;
			}
			array[i] = (ushort)num;
		}
		result.quantValues = array;
		return result;
	}

	internal static QuantTable[] ReadTables(JpegSegmentReader reader)
	{
		List<QuantTable> list = new List<QuantTable>();
		reader.ReadWord(out int length);
		// The two length bytes count toward the segment length, so parsing starts at 2. Each table
		// takes 65 bytes, or 129 for class 1, so length 67 holds one 8-bit table.
		int position = 2;
		while (position < length)
		{
			QuantTable table = default(QuantTable);
			reader.ReadByte(out int header);
			table.classAndId = (byte)header;
			position++;
			ushort[] values = new ushort[64];
			if (table.GetTableClass() == 0)
			{
				for (int i = 0; i < 64; i++)
				{
					reader.ReadByte(out int value);
					position++;
					// The i-th value in the stream is stored in the slot the lookup table names.
					values[LookupTables4.GetIntTable()[i]] = (ushort)value;
				}
			}
			else
			{
				for (int i = 0; i < 64; i++)
				{
					reader.ReadWord(out int value);
					position += 2;
					values[LookupTables4.GetIntTable()[i]] = (ushort)value;
				}
			}
			table.quantValues = values;
			list.Add(table);
		}
		return list.ToArray();
	}

	internal static void WriteTables(ByteSink sink, QuantTable[] tables)
	{
		sink.WriteByte(byte.MaxValue);
		sink.WriteByte(219);
		ushort num = 2;
		foreach (QuantTable table in tables)
		{
			// The total is 2 plus 65 per 8-bit table and 129 per class-1 table, so two 8-bit
			// tables give 132.
			num = (ushort)(65 + 64 * table.GetTableClass() + num);
		}
		sink.WriteWord(num);
		foreach (QuantTable table in tables)
		{
			sink.WriteByte(table.classAndId);
			ushort[] values = table.quantValues;
			if (table.GetTableClass() == 0)
			{
				for (int i = 0; i < 64; i++)
				{
					// This is the inverse of ReadTables: the slot the lookup table names is
					// written at stream index i.
					sink.WriteByte((byte)values[LookupTables4.GetIntTable()[i]]);
				}
			}
			else
			{
				for (int i = 0; i < 64; i++)
				{
					sink.WriteWord(values[LookupTables4.GetIntTable()[i]]);
				}
			}
		}
	}
}
