using System.Collections.Generic;

/// <summary>
/// Represents JPEG quantisation table definition.
/// </summary>
internal struct QuantizationTable
{
	#region Fields

	/// <summary>
	/// The precision (high 4 bits) and destination id (low 4 bits).
	/// </summary>
	public byte PackedInfo;

	/// <summary>
	/// Table.
	/// </summary>
	public ushort[] Values;

	#endregion

	#region Public Methods

	/// <summary>
	/// Gets the precision class stored in the high 4 bits.
	/// </summary>
	/// <returns></returns>
	public byte GetClass()
	{
		return (byte)(this.PackedInfo >> 4);
	}

	public void SetClass(byte param)
	{
		// The class bits are OR-ed in, so any existing high bits are kept. This relies on
		// PackedInfo starting clear, as in CreateScaled.
		this.PackedInfo = (byte)(this.PackedInfo | (param << 4));
	}

	/// <summary>
	/// Gets the destination id stored in the low 4 bits.
	/// </summary>
	/// <returns></returns>
	public byte GetId()
	{
		return (byte)(this.PackedInfo & 15);
	}

	public void SetId(byte param)
	{
		// Keeps the high nibble. The parameter is not masked, so it must be in 0..15.
		this.PackedInfo = (byte)((this.PackedInfo & 240) | param);
	}

	/// <summary>
	/// Creates a <see cref="QuantizationTable" /> from id, base table, scale and precision.
	/// </summary>
	/// <param name="id">The id.</param>
	/// <param name="quanArray">The quan array.</param>
	/// <param name="scale">The scale.</param>
	/// <param name="presisionBit">The presision bit.</param>
	/// <returns></returns>
	public static QuantizationTable CreateScaled(byte id, byte[] quanArray, int scale, bool presisionBit)
	{
		QuantizationTable qtab = default(QuantizationTable);
		qtab.SetId(id);
		qtab.SetClass(0);
		ushort[] tempQt = new ushort[64];
		for (int j = 0; j < 64; j++)
		{
			// Each entry is scaled as a percentage with rounding. For example, 16 at scale 50
			// gives (800 + 50) / 100 = 8, and at scale 200 gives 32.
			int temp = (quanArray[j] * scale + 50) / 100;
			// A quantiser of 0 is raised to 1.
			if (temp <= 0) temp = 1;
			if (presisionBit)
			{
				// A true precisionBit limits entries to 255; otherwise they are limited to 65535.
				if (temp > 255) temp = 255;
			}
			else
			{
				if (temp > 65535) temp = 65535;
				if (temp > 255) qtab.SetClass(1);
			}
			tempQt[j] = (ushort)temp;
		}
		qtab.Values = tempQt;
		return qtab;
	}

	/// <summary>
	/// Reads the quantisation tables of a segment.
	/// </summary>
	/// <param name="reader">The reader.</param>
	/// <returns>The tables read.</returns>
	internal static QuantizationTable[] ReadTables(JpegStreamReader reader)
	{
		List<QuantizationTable> tables = new List<QuantizationTable>();
		int length;
		// The segment length counts its own 2 bytes, so position starts at 2.
		reader.ReadUInt16(out length);
		int position = 2;
		// Reads whole tables until the declared length is reached. An 8-bit table takes 65 bytes
		// and a 16-bit table takes 129.
		while (position < length)
		{
			QuantizationTable table = default(QuantizationTable);
			int packed;
			reader.ReadByte(out packed);
			table.PackedInfo = (byte)packed;
			position++;
			ushort[] values = new ushort[64];
			// Per JPEG, class 0 means 8-bit entries and any other class means 16-bit entries.
			if (table.GetClass() == 0)
			{
				for (int i = 0; i < 64; i++)
				{
					int value;
					reader.ReadByte(out value);
					position++;
					// Entries arrive in zigzag order and are stored in natural order through the
					// zigzag table.
					values[ZigZagTables.ZigZagOrder()[i]] = (ushort)value;
				}
			}
			else
			{
				for (int i = 0; i < 64; i++)
				{
					int value;
					reader.ReadUInt16(out value);
					position += 2;
					values[ZigZagTables.ZigZagOrder()[i]] = (ushort)value;
				}
			}
			table.Values = values;
			tables.Add(table);
		}
		return tables.ToArray();
	}

	/// <summary>
	/// Writes the specified quantisation tables.
	/// </summary>
	/// <param name="writer">The writer.</param>
	/// <param name="tables">Quantisation tables to write.</param>
	internal static void WriteTables(BigEndianStreamContainer writer, QuantizationTable[] tables)
	{
		// Writes the JPEG DQT marker, 0xFF 0xDB.
		writer.WriteByte(255);
		writer.WriteByte(219);

		ushort length = 2;
		foreach (QuantizationTable table in tables)
		{
			// Each table adds 1 info byte and 64 entries, plus 64 more when its class is 1. For
			// example, two 8-bit tables give 2 + 65 + 65 = 132.
			length = (ushort)(65 + 64 * table.GetClass() + length);
		}

		writer.WriteUInt16BigEndian(length);

		foreach (QuantizationTable table in tables)
		{
			writer.WriteByte(table.PackedInfo);
			ushort[] values = table.Values;
			if (table.GetClass() == 0)
			{
				for (int i = 0; i < 64; i++)
					writer.WriteByte((byte)values[ZigZagTables.ZigZagOrder()[i]]);
			}
			else
			{
				for (int i = 0; i < 64; i++)
					writer.WriteUInt16BigEndian(values[ZigZagTables.ZigZagOrder()[i]]);
			}
		}
	}
	#endregion
}
