/*
 * Models one JPEG quantization table together with its packed precision/destination byte.
 * CreateWithQuality scales a base table by a percentage. ReadTables parses all tables of a DQT
 * segment that follows the marker, and WriteTables emits the marker, the length and the tables.
 * Entries are kept in array order and moved to and from stream order through the index table.
 */
using System.Collections.Generic;

internal struct JpegQuantTable
{
	public byte PrecisionAndDestination;

	public ushort[] Table;

	public byte Precision
	{
		get
		{
			return (byte)(PrecisionAndDestination >> 4);
		}
		set
		{
			// Precision lives in the high nibble and the destination in the low nibble; each
			// setter keeps the other nibble intact.
			PrecisionAndDestination = (byte)((PrecisionAndDestination & 0x0F) | (value << 4));
		}
	}

	public byte TableDestination
	{
		get
		{
			return (byte)(PrecisionAndDestination & 0xF);
		}
		set
		{
			PrecisionAndDestination = (byte)((PrecisionAndDestination & 0xF0) | value);
		}
	}

	public static JpegQuantTable CreateWithQuality(byte destination, byte[] baseTable, int quality, bool is8Bit)
	{
		JpegQuantTable result = default(JpegQuantTable);
		result.TableDestination = destination;
		result.Precision = 0;
		ushort[] array = new ushort[64];
		for (int i = 0; i < 64; i++)
		{
			// This is rounded percentage scaling: base 16 at quality 50 gives (800+50)/100 = 8,
			// and results below 1 become 1.
			int value = (baseTable[i] * quality + 50) / 100;
			if (value <= 0)
			{
				value = 1;
			}
			int maxValue = is8Bit ? 255 : 65535;
			if (value > maxValue)
			{
				value = maxValue;
			}
			// Any entry above 255 switches the whole table to 16-bit precision, which can only
			// happen when is8Bit is false.
			if (value > 255)
			{
				result.Precision = 1;
			}
			array[i] = (ushort)value;
		}
		result.Table = array;
		return result;
	}

	internal static JpegQuantTable[] ReadTables(JpegStreamReader reader)
	{
		List<JpegQuantTable> list = new List<JpegQuantTable>();
		reader.TryReadMarker(out var result);
		// The segment length counts its own two bytes, so i starts at 2 and advances by every byte
		// consumed until it reaches the length.
		for (int i = 2; i < result;)
		{
			JpegQuantTable item = default(JpegQuantTable);
			reader.TryReadByte(out var result2);
			item.PrecisionAndDestination = (byte)result2;
			i++;
			ushort[] array = new ushort[64];
			int j;
			if (item.Precision == 0)
			{
				for (j = 0; j < 64; j++)
				{
					reader.TryReadByte(out var result3);
					i++;
					array[LookupTables2.GetIndexTable()[j]] = (ushort)result3;
				}
			}
			else
			{
				for (j = 0; j < 64; j++)
				{
					reader.TryReadMarker(out var result4);
					i += 2;
					array[LookupTables2.GetIndexTable()[j]] = (ushort)result4;
				}
			}
			item.Table = array;
			list.Add(item);
		}
		return list.ToArray();
	}

	internal static void WriteTables(BigEndianStreamWriter writer, JpegQuantTable[] tables)
	{
		writer.WriteByte(255);
		writer.WriteByte(219);
		ushort num = 2;
		foreach (JpegQuantTable table in tables)
		{
			// Each table adds 1 byte plus 64 or 128 entry bytes: two 8-bit tables give 2 + 65 + 65
			// = 132.
			num = (ushort)(65 + 64 * table.Precision + num);
		}
		writer.WriteUInt16BigEndian(num);
		JpegQuantTable[] array = tables;
		foreach (JpegQuantTable table2 in array)
		{
			writer.WriteByte(table2.PrecisionAndDestination);
			ushort[] array2 = table2.Table;
			if (table2.Precision == 0)
			{
				for (int j = 0; j < 64; j++)
				{
					writer.WriteByte((byte)array2[LookupTables2.GetIndexTable()[j]]);
				}
				continue;
			}
			for (int k = 0; k < 64; k++)
			{
				writer.WriteUInt16BigEndian(array2[LookupTables2.GetIndexTable()[k]]);
			}
		}
	}
}
