/// <summary>
/// Serializes a ReportSettings into one byte array of tagged tables. Validate rejects empty or
/// incomplete input. UpdateHeader fills derived header fields, timestamps and sorted channel lists.
/// WriteTables first sizes each table and pads it to 4 bytes, starting after 12 + OffsetX() * 16
/// bytes. It then writes the header and tables, patches per-table values into the 16-byte records,
/// and writes a whole-buffer adjustment into one table.
/// </summary>
internal sealed class ShapeWriter
{
	private static string[] tableTags = new string[10]
	{
		StringTable.d(2013321092),
		StringTable.d(2013325513),
		StringTable.d(2013329342),
		StringTable.d(2013325469),
		StringTable.d(2013325440),
		StringTable.d(2013329271),
		StringTable.d(2013329317),
		StringTable.d(2013325500),
		StringTable.d(2013329274),
		StringTable.d(2013329249)
	};

	public byte[] Serialize(ReportSettings font)
	{
		Validate(font);
		UpdateHeader(font);
		return WriteTables(font);
	}

	private void Validate(ReportSettings font)
	{
		if (font.Items().Length == 0)
		{
			throw new System.Exception(StringTable.d(2013319255));
		}
		if (font[StringTable.d(2013321092)] == null || font[StringTable.d(2013325469)] == null || font[StringTable.d(2013329274)] == null)
		{
			throw new System.Exception(StringTable.d(2013319218));
		}
	}

	private void UpdateHeader(ReportSettings font)
	{
		if (double.IsNaN(font.Scale()))
		{
			font.d(1.0);
		}
		font.d((ushort)tableTags.Length);
		// This is the floor of log2: an OffsetX() of 10 gives 3.
		font.c((ushort)System.Math.Floor(System.Math.Log(font.OffsetX()) / System.Math.Log(2.0)));
		font.v((ushort)(System.Math.Pow(2.0, (double)font.Stride()) * 16.0));
		font.t((ushort)(font.OffsetX() * 16 - font.OffsetY()));
		font[StringTable.d(2013325469)][StringTable.d(2013317903)] = 0u;
		font[StringTable.d(2013325469)][StringTable.d(2013318116)] = 1594834165u;
		_ = font[StringTable.d(2013325469)][StringTable.d(2013318068)];
		_ = font[StringTable.d(2013325469)][StringTable.d(2013318068)];
		System.DateTime now = System.DateTime.Now;
		// Timestamps are set only when missing, and both use the same reading of the clock.
		if (font[StringTable.d(2013325469)][StringTable.d(2013318068)] == null)
		{
			font[StringTable.d(2013325469)][StringTable.d(2013318068)] = now;
		}
		if (font[StringTable.d(2013325469)][StringTable.d(2013318054)] == null)
		{
			font[StringTable.d(2013325469)][StringTable.d(2013318054)] = now;
		}
		// Sorts each channel's list in place and throws when any value appears twice across all
		// channels.
		System.Collections.Generic.List<int> seen = new System.Collections.Generic.List<int>();
		foreach (ChannelInfo2 channel in font.Items())
		{
			channel.jfv().Sort();
			foreach (int item in channel.jfv())
			{
				if (seen.IndexOf(item) >= 0)
				{
					throw new System.Exception(StringTable.d(2013319175));
				}
				seen.Add(item);
			}
		}
	}

	private byte[] WriteTables(ReportSettings font)
	{
		uint offset = 12u + font.OffsetX() * 16u;
		uint headOffset = 0u;
		string[] array = tableTags;
		foreach (string text in array)
		{
			CodecParameterBase table = CodecParameterBase.d(text, font[text]);
			font.Entries()[text] = table;
		}
		array = tableTags;
		foreach (string tag in array)
		{
			uint start = offset;
			CodecParameterBase table = font.Entries()[tag];
			table.d(start);
			uint length = table.B4iFd(font);
			uint paddedLength = length;
			if (tag == StringTable.d(2013325469))
			{
				headOffset = start;
			}
			// Pads to a multiple of 4: a length of 13 becomes 13 + 4 - 1 = 16, while the unpadded
			// length is kept with c().
			if ((paddedLength & 3) != 0)
			{
				paddedLength = paddedLength + 4 - (paddedLength & 3);
			}
			table.c(length);
			table.t(paddedLength);
			offset += paddedLength;
		}
		byte[] buffer = new byte[offset];
		WriteStream stream = new WriteStream(buffer);
		stream.d(font.Scale());
		stream.d(font.OffsetX());
		stream.d(font.OffsetY());
		stream.d(font.Stride());
		stream.d(font.Flags());
		CodecParameterBase.d(StringTable.d(2013329157), null).B4iFd(stream, font);
		foreach (CodecParameterBase value in font.Entries().Values)
		{
			uint tableStart = stream.d();
			value.B4iFd(stream, font);
			if ((value.c() & 3) != 0)
			{
				stream.c(4 - (value.c() & 3));
			}
			// Stores the value Base64Codec.d computes over the table's padded bytes; it is later
			// copied into that table's record.
			value.v(Base64Codec.d(buffer, tableStart, value.t()));
		}
		int tableIndex = 0;
		foreach (CodecParameterBase value2 in font.Entries().Values)
		{
			// Records are 16 bytes each after the 12-byte header, and this value sits 4 bytes into
			// each record: for the third table that is 12 + 32 + 4 = 48.
			int checksumPosition = 12 + tableIndex * 16 + 4;
			stream.v(value2.v(), (uint)checksumPosition);
			tableIndex++;
		}
		// Adding 2^32 before the modulo keeps the long subtraction non-negative; the result goes 8
		// bytes into the table found at headOffset.
		uint checksumAdjustment = (uint)((2981146554u - Base64Codec.d(buffer, 0u, 0u) + 4294967296L) % 4294967296L);
		stream.v(checksumAdjustment, headOffset + 8);
		return buffer;
	}
}
