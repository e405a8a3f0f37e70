/// <summary>
/// Writes one chart's records into a ByteSink2. Its own raw records mostly take the form of a
/// 2-byte id, a 2-byte length and a payload. WriteSheet sets the main order: dimensions, stored raw
/// records, scale and position, chart-area format, two series blocks, state records, the text box
/// and legend, then trailing byte blocks. A 4147 marker opens each nested group and a 4148 marker
/// closes it, and the counts match in every writer. The chart, workbook, sheet index and sink are
/// shared fields: tableEntries is filled during WriteSheet, and HasPendingBlock carries a block
/// left open by WriteShapeFormat to the end of WriteSheet. The static helpers rebuild style and
/// property-table bytes from encoder payloads without touching instance state.
/// </summary>
internal sealed class SheetStreamWriter
{
	/// <summary>
	/// ProcessCharts passes every item to ProcessChart for a worksheet, but only the first item for
	/// a chart sheet.
	/// </summary>
	[TrackedAttribute]
	private SeriesCollection2 chartItems;
	/// <summary>
	/// Every instance writer reads its series, options, text box and legend from this chart.
	/// </summary>
	[TrackedAttribute]
	private ChartItem chart;
	/// <summary>
	/// Receives every record from the instance writers; the static builders return arrays or write
	/// to a MemoryStream instead.
	/// </summary>
	[TrackedAttribute]
	private ByteSink2 sink;
	/// <summary>
	/// Filled by ProgramSerializer.BuildTableStream in WriteSheet. The formula writers treat
	/// positions at or past the series count as extra value columns and skip this list while it is
	/// null.
	/// </summary>
	private System.Collections.ArrayList tableEntries;
	/// <summary>
	/// Set by WriteShapeFormat when the chart-area format wrote data and left a kind 13 block open.
	/// WriteSheet closes that block before its final 4148 marker and then clears the flag.
	/// </summary>
	internal bool HasPendingBlock;
	[TrackedAttribute]
	private SaveOptions saveOptions;
	[TrackedAttribute]
	private System.IO.Stream stream;
	private int sheetIndex;
	[TrackedAttribute]
	private Workbook3 workbook;

	/// <summary>
	/// Runs ProcessCharts at the end, so chartItems must already hold its items when the writer is
	/// built.
	/// </summary>
	internal SheetStreamWriter(Workbook3 workbook, int sheetIndex, SeriesCollection2 chartItems, ByteSink2 sink, SaveOptions saveOptions, System.IO.Stream stream)
	{
		this.chartItems = chartItems;
		this.sink = sink;
		this.workbook = workbook;
		this.sheetIndex = sheetIndex;
		this.saveOptions = saveOptions;
		this.stream = stream;
		this.ProcessCharts();
	}

	/// <summary>
	/// Builds the font name as UTF-16 followed by 32 fixed bytes, so the five-character name
	/// "Arial" gives 10 + 32 = 42 bytes. Bytes that no step sets stay zero, because a new array
	/// starts zeroed.
	/// </summary>
	internal static byte[] BuildFontBlock(FontSpec font, int firstValue, int flagValue, int secondValue, int thirdValue, int lastValue)
	{
		int nameLength = font.tjc().Length;
		byte[] block = new byte[32 + nameLength * 2];
		System.Array.Copy(System.Text.Encoding.Unicode.GetBytes(font.tjc()), 0, block, 0, nameLength * 2);
		int offset = nameLength * 2;
		System.Array.Copy(System.BitConverter.GetBytes(font.tjg()), 0, block, offset, 4);
		offset += 4;
		// First flag byte: bit 1 comes from tio, bit 2 from tin, bit 4 from any underline style
		// other than None, and bit 128 from tis.
		if (font.tio())
		{
			block[offset] |= 1;
		}
		if (font.tin())
		{
			block[offset] |= 2;
		}
		if (font.tja() != TextAlignment.None)
		{
			block[offset] |= 4;
		}
		if (font.tis())
		{
			block[offset] |= 128;
		}
		// The second flag byte always has bit 1. Bit 2 is added when tjf × 96 / 72 is under 6: tjf
		// 4 gives 5.33 and sets it, while tjf 4.5 gives exactly 6 and does not.
		block[offset + 1] = 1;
		if (font.tjf() * 96.0 / 72.0 < 6.0)
		{
			block[offset + 1] |= 2;
		}
		offset += 2;
		System.Array.Copy(System.BitConverter.GetBytes(font.tix()), 0, block, offset, 2);
		offset += 2;
		// tiu fills the first byte of a two-byte slot; the second byte stays zero.
		block[offset] = font.tiu();
		offset += 2;
		TextAlignment underline = font.tja();
		// Underline code: Single 1, Double 2, SingleAccounting 33, DoubleAccounting 34. Any other
		// value leaves the byte at zero.
		switch (underline)
		{
		default:
			break;
		case TextAlignment.SingleAccounting:
			block[offset] = 33;
			break;
		case TextAlignment.Double:
			block[offset] = 2;
			break;
		case TextAlignment.DoubleAccounting:
			block[offset] = 34;
			break;
		case TextAlignment.Single:
			block[offset] = 1;
			break;
		}
		offset++;
		block[offset++] = font.tjb();
		block[offset++] = (byte)font.tih();
		offset++;
		System.Drawing.Color color = font.tjj();
		block[offset++] = color.R;
		block[offset++] = color.G;
		block[offset++] = color.B;
		offset++;
		// The caller values fill the tail in order: firstValue (4 bytes), flagValue (1),
		// secondValue (4), thirdValue (4) and lastValue (1), which ends exactly at the last byte.
		System.Array.Copy(System.BitConverter.GetBytes(firstValue), 0, block, offset, 4);
		offset += 4;
		block[offset++] = (byte)flagValue;
		System.Array.Copy(System.BitConverter.GetBytes(secondValue), 0, block, offset, 4);
		offset += 4;
		System.Array.Copy(System.BitConverter.GetBytes(thirdValue), 0, block, offset, 4);
		offset += 4;
		block[offset++] = (byte)lastValue;
		return block;
	}

	/// <summary>
	/// Writes the 8-byte colour header when colorEncoder is given. It then adds either the property
	/// table from header or, when header is null, the 10 row bytes from styleEncoder, which must
	/// then be non-null.
	/// </summary>
	internal static byte[] BuildStyleBytes(ColorEntryEncoder colorEncoder, CellStyleEncoder styleEncoder, BlockHeader3 header)
	{
		System.IO.MemoryStream output = new System.IO.MemoryStream();
		if (colorEncoder != null)
		{
			byte[] headerBytes = SheetStreamWriter.BuildHeaderBytes(colorEncoder);
			output.Write(headerBytes, 0, headerBytes.Length);
		}
		if (header != null)
		{
			SheetStreamWriter.WriteRecordTable(header, output);
		}
		else
		{
			byte[] rowBytes = SheetStreamWriter.BuildRowBytes(styleEncoder);
			output.Write(rowBytes, 0, rowBytes.Length);
		}
		return output.ToArray();
	}

	/// <summary>
	/// Repacks the colour payload into 8 bytes: byte 0 comes from payload[10], byte 1 from
	/// payload[4], byte 2 is payload[6] plus one, byte 3 is 1 when bit 0 of payload[8] is set, and
	/// bytes 4 to 7 are payload[0..3]. The payload needs at least 11 bytes.
	/// </summary>
	internal static byte[] BuildHeaderBytes(ColorEntryEncoder encoder)
	{
		byte[] payload = encoder.GetPayload();
		byte[] result = new byte[8];
		result[0] = payload[10];
		result[1] = payload[4];
		// The byte cast wraps, so a payload[6] of 255 becomes 0.
		result[2] = (byte)(payload[6] + 1);
		if ((payload[8] & 1) != 0)
		{
			result[3] = 1;
		}
		System.Array.Copy(payload, 0, result, 4, 4);
		return result;
	}

	internal static byte[] BuildRowBytes(CellStyleEncoder encoder)
	{
		byte[] payload = encoder.GetPayload();
		byte[] result = new byte[10];
		// A payload shorter than 10 bytes makes Array.Copy throw.
		System.Array.Copy(payload, 0, result, 0, 10);
		return result;
	}

	/// <summary>
	/// Parses the header payload together with the continuation payloads in bbik, so complex values
	/// that run past the first payload can be read. It then writes property ids from 384 to 423 in
	/// a fixed order, taking each value from the table or from the listed default. Id 413 is never
	/// written.
	/// </summary>
	internal static void WriteRecordTable(BlockHeader3 header, System.IO.MemoryStream output)
	{
		System.Collections.ArrayList payloads = new System.Collections.ArrayList();
		payloads.Add(header.GetPayload());
		if (header.bbik != null)
		{
			foreach (PacketWriter2 writer in header.bbik)
			{
				payloads.Add(writer.GetPayload());
			}
		}
		System.Collections.Hashtable table = SheetStreamWriter.ParseBlockTable(payloads);
		SheetStreamWriter.WriteIntEntry(output, table, 384, 0);
		// The defaults are hexadecimal 0xFFFFFF for 16777215, 0x10000 for 65536 and 0x20000000 for
		// 536870912.
		SheetStreamWriter.WriteIntEntry(output, table, 385, 16777215);
		SheetStreamWriter.WriteIntEntry(output, table, 386, 65536);
		SheetStreamWriter.WriteIntEntry(output, table, 387, 16777215);
		SheetStreamWriter.WriteIntEntry(output, table, 388, 65536);
		SheetStreamWriter.WriteIntEntry(output, table, 389, 536870912);
		// Ids 390, 391 and 392 are written, with zero defaults, only when 390 is absent. When 390
		// is present, none of the three is written, even if 391 or 392 exist in the table.
		if (table[390] == null)
		{
			SheetStreamWriter.WriteIntEntry(output, table, 390, 0);
			SheetStreamWriter.WriteIntEntry(output, table, 391, 0);
			SheetStreamWriter.WriteIntEntry(output, table, 392, 0);
		}
		SheetStreamWriter.WriteIntEntry(output, table, 393, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 394, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 395, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 396, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 397, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 398, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 399, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 400, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 401, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 402, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 403, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 404, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 405, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 406, 0);
		// Id 407 goes out as a length-prefixed blob rather than as a fixed value.
		SheetStreamWriter.WriteBlobEntry(output, table, 407);
		SheetStreamWriter.WriteIntEntry(output, table, 408, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 409, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 410, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 411, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 412, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 414, -1);
		SheetStreamWriter.WriteIntEntry(output, table, 415, -1);
		SheetStreamWriter.WriteIntEntry(output, table, 416, 536870912);
		SheetStreamWriter.WriteIntEntry(output, table, 417, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 418, -1);
		SheetStreamWriter.WriteIntEntry(output, table, 419, -1);
		SheetStreamWriter.WriteIntEntry(output, table, 420, 536870912);
		SheetStreamWriter.WriteIntEntry(output, table, 421, 0);
		SheetStreamWriter.WriteIntEntry(output, table, 422, -1);
		SheetStreamWriter.WriteIntEntry(output, table, 423, -1);
		SheetStreamWriter.WriteFlagsEntry(output, table);
	}

	/// <summary>
	/// The entry ids come from idBytes: bytes 187,1 read little-endian give 443, adding 2 gives
	/// 445, and adding 1 more gives 446. Each id gets a 4-byte 1 or 0.
	/// </summary>
	internal static void WriteFlagsEntry(System.IO.MemoryStream output, System.Collections.Hashtable table)
	{
		byte[] flags = (byte[])table[447];
		byte[] onBytes = new byte[4]
		{
			1,
			0,
			0,
			0
		};
		byte[] offBytes = new byte[4];
		byte[] idBytes = new byte[4]
		{
			187,
			1,
			0,
			0
		};
		// Without id 447, the values are 443 = 1, 445 = 1 and 446 = 0.
		if (flags == null)
		{
			output.Write(idBytes, 0, 4);
			output.Write(onBytes, 0, onBytes.Length);
			idBytes[0] = (byte)(idBytes[0] + 2);
			output.Write(idBytes, 0, 4);
			output.Write(onBytes, 0, onBytes.Length);
			idBytes[0]++;
			output.Write(idBytes, 0, 4);
			output.Write(offBytes, 0, offBytes.Length);
			return;
		}
		// With id 447 present, bit 0x10 drives 443, bit 4 drives 445 and bit 2 drives 446, so 0x14
		// yields 1, 1, 0.
		int value = System.BitConverter.ToInt32(flags, 0);
		output.Write(idBytes, 0, 4);
		if ((value & 0x10) != 0)
		{
			output.Write(onBytes, 0, onBytes.Length);
		}
		else
		{
			output.Write(offBytes, 0, offBytes.Length);
		}
		idBytes[0] = (byte)(idBytes[0] + 2);
		output.Write(idBytes, 0, 4);
		if ((value & 4) != 0)
		{
			output.Write(onBytes, 0, onBytes.Length);
		}
		else
		{
			output.Write(offBytes, 0, offBytes.Length);
		}
		idBytes[0]++;
		output.Write(idBytes, 0, 4);
		if ((value & 2) != 0)
		{
			output.Write(onBytes, 0, onBytes.Length);
		}
		else
		{
			output.Write(offBytes, 0, offBytes.Length);
		}
	}

	/// <summary>
	/// Writes the id as 4 little-endian bytes and then the stored bytes. Those are 4 bytes for
	/// simple entries, but the whole array if the id was parsed as complex; an absent id falls back
	/// to defaultValue.
	/// </summary>
	internal static void WriteIntEntry(System.IO.MemoryStream output, System.Collections.Hashtable table, int id, int defaultValue)
	{
		byte[] value = (byte[])table[id];
		if (value == null)
		{
			value = System.BitConverter.GetBytes(defaultValue);
		}
		output.Write(System.BitConverter.GetBytes(id), 0, 4);
		output.Write(value, 0, value.Length);
	}

	/// <summary>
	/// An absent id still writes the id followed by a zero length and no data.
	/// </summary>
	internal static void WriteBlobEntry(System.IO.MemoryStream output, System.Collections.Hashtable table, int id)
	{
		byte[] value = (byte[])table[id];
		output.Write(System.BitConverter.GetBytes(id), 0, 4);
		if (value == null)
		{
			output.Write(new byte[4], 0, 4);
		}
		else
		{
			output.Write(System.BitConverter.GetBytes(value.Length), 0, 4);
			output.Write(value, 0, value.Length);
		}
	}

	/// <summary>
	/// The first 16-bit value of payloads[0], shifted right by 4, gives the entry count. An 8-byte
	/// header comes before the 6-byte entries, and complex data begins after the last entry. A
	/// leading 0x0053 gives 5 entries and complex data at 8 + 5 × 6 = 38.
	/// </summary>
	internal static System.Collections.Hashtable ParseBlockTable(System.Collections.ArrayList payloads)
	{
		System.Collections.Hashtable table = new System.Collections.Hashtable();
		byte[] data = (byte[])payloads[0];
		int position = 0;
		System.BitConverter.ToUInt16(data, position + 2);
		int count = System.BitConverter.ToInt16(data, position) >> 4;
		position += 8;
		int dataOffset = position + count * 6;
		int payloadIndex = 0;
		int id = 0;
		int size = 0;
		for (int i = 0; i < count; i++)
		{
			// If the first payload ends inside the entry list, parsing stops and the remaining
			// entries are left out.
			if (position + 6 > data.Length)
			{
				break;
			}
			id = System.BitConverter.ToUInt16(data, position);
			size = System.BitConverter.ToInt32(data, position + 2);
			// With bit 0x8000 set, the value is the byte count to take from the complex-data area.
			// CopyByteChunks returns the next offset and payload index, so the data can carry on
			// into later payloads and entries consume it in order.
			if ((id & 0x8000) != 0)
			{
				// A zero-size complex entry takes no data and is left out of the table, so
				// WriteIntEntry later writes its default.
				if (size == 0)
				{
					position += 6;
					continue;
				}
				byte[] complexValue = new byte[size];
				int[] next = FillFormatCore.CopyByteChunks(complexValue, dataOffset, payloads, payloadIndex);
				dataOffset = next[0];
				payloadIndex = next[1];
				// Keys keep only the low 14 bits, and Hashtable.Add throws if two entries reduce
				// to the same key.
				table.Add(id & 0x3FFF, complexValue);
			}
			else
			{
				byte[] simpleValue = new byte[4];
				System.Array.Copy(data, position + 2, simpleValue, 0, 4);
				table.Add(id & 0x3FFF, simpleValue);
			}
			position += 6;
		}
		return table;
	}

	internal SaveOptions GetParent()
	{
		return this.saveOptions;
	}

	/// <summary>
	/// An empty collection does nothing, and any sheet state other than Worksheet or Chart is
	/// ignored.
	/// </summary>
	private void ProcessCharts()
	{
		if (this.chartItems.Count == 0)
		{
			return;
		}
		SheetState state = this.workbook[this.sheetIndex].opn();
		if (state == SheetState.Worksheet)
		{
			foreach (object item in this.chartItems)
			{
				SheetStreamWriter.ProcessChart((ChartItem)item);
			}
		}
		else if (state == SheetState.Chart)
		{
			SheetStreamWriter.ProcessChart((ChartItem)this.chartItems[0]);
		}
	}

	/// <summary>
	/// Writes one cell record per cached value, using the value's position as the row and index as
	/// the column. Nothing is written for a null expression or an empty value list. Nothing is
	/// written for a non-literal expression with an evaluated result that
	/// PayloadRouter.ValidateTables rejects.
	/// </summary>
	private static void WriteExpressionValues(ChartItem chartItem, CellExpression expression, int index, ByteSink2 output)
	{
		if (expression == null)
		{
			return;
		}
		if (expression.GetContentType() != ContentType.Literal && expression.HasEvaluatedResult() && !PayloadRouter.ValidateTables(expression.formulaBytes, -1, -1, chartItem.bwqe(), new System.Collections.Hashtable(), new System.Collections.Hashtable()))
		{
			return;
		}
		System.Collections.ArrayList values = expression.GetValues();
		if (values == null || values.Count == 0)
		{
			return;
		}
		expression.GetContentType();
		// Both records are reused, and each is set and written within the same iteration.
		ControlPacket stringPacket = new ControlPacket();
		hrz numberRecord = new hrz();
		for (int i = 0; i < values.Count; i++)
		{
			if (values[i] is string)
			{
				string text = (string)values[i];
				// Strings that sxe accepts become error records. A string matching none of the
				// listed pool entries keeps code 0.
				if (ColorConverter.sxe(text))
				{
					PacketHeader2 errorHeader = new PacketHeader2();
					byte errorCode = 0;
					if (text == StringPool.Lookup(-187722255))
					{
						errorCode = 7;
					}
					else if (text == StringPool.Lookup(-187750722))
					{
						errorCode = 15;
					}
					else if (text == StringPool.Lookup(-187722297))
					{
						errorCode = 29;
					}
					else if (text == StringPool.Lookup(-187722294))
					{
						errorCode = 0;
					}
					else if (text == StringPool.Lookup(-187722279))
					{
						errorCode = 36;
					}
					else if (text == StringPool.Lookup(-187722323))
					{
						errorCode = 23;
					}
					else if (text == StringPool.Lookup(-187720498))
					{
						errorCode = 42;
					}
					errorHeader.SetHeaderFull((ushort)i, (byte)index, 0, errorCode, false);
					errorHeader.Write(output);
				}
				else if (text == string.Empty)
				{
					new ThreePartRecord((ushort)i, (byte)index, 0).Write(output);
				}
				else
				{
					stringPacket.WriteStringRecord((ushort)i, (ushort)index, 0, (string)values[i]);
					stringPacket.Write(output);
				}
			}
			else if (values[i] is double)
			{
				numberRecord.bnpv((ushort)i, (ushort)index, 0, (double)values[i]);
				numberRecord.Write(output);
			}
		}
	}

	private void WriteChartOptions(ByteSink2 output)
	{
		// Without bwog, the defaults are packed into 4-byte writes. 20 and 21 are ids with length
		// 0. 131203 is 0x20083, the same id 131 and length 2 that the other branch writes as two
		// shorts, followed by a 2-byte zero; 131204 does the same for id 132.
		if (this.chart.bwog == null)
		{
			output.bucc(20);
			output.bucc(21);
			output.bucc(131203);
			output.bucd(0);
			output.bucc(131204);
			output.bucd(0);
			return;
		}
		if (this.chart.bwog.bmqb() != null && this.chart.bwog.bmqb().Count > 0)
		{
			azv headerFooter = new azv();
			headerFooter.xcu(this.chart.bwog.bmqb());
			headerFooter.xcv(output);
		}
		// The break lists are written in a fixed order: bmmg with true, then bmmf with false.
		gng firstBreaks = new gng(true);
		firstBreaks.bgkt(this.chart.bwog.bmmg);
		firstBreaks.Write(output);
		gng secondBreaks = new gng(false);
		secondBreaks.bgkt(this.chart.bwog.bmmf);
		secondBreaks.Write(output);
		output.bucd(131);
		output.bucd(2);
		if (this.chart.bwog.bmny())
		{
			output.bucd(1);
		}
		else
		{
			output.bucd(0);
		}
		output.bucd(132);
		output.bucd(2);
		if (this.chart.bwog.bmnz())
		{
			output.bucd(1);
		}
		else
		{
			output.bucd(0);
		}
		// Ids 38 to 41 each carry an 8-byte value and are written only when their checked value is
		// not negative.
		if (this.chart.bwog.bmog() >= 0.0)
		{
			output.bucd(38);
			output.bucd(8);
			output.bucc(this.chart.bwog.bmoh());
		}
		if (this.chart.bwog.bmoi() >= 0.0)
		{
			output.bucd(39);
			output.bucd(8);
			output.bucc(this.chart.bwog.bmoj());
		}
		if (this.chart.bwog.bmol() >= 0.0)
		{
			output.bucd(40);
			output.bucd(8);
			output.bucc(this.chart.bwog.bmon());
		}
		if (this.chart.bwog.bmop() >= 0.0)
		{
			output.bucd(41);
			output.bucd(8);
			output.bucc(this.chart.bwog.bmor());
		}
		if (this.chart.bwog.bmof() != null)
		{
			asq setupRecord = new asq();
			setupRecord.vek(this.chart.bwog.bmof());
			setupRecord.Write(output);
		}
		hyc settingsRecord = new hyc();
		settingsRecord.SetPayload(this.chart.bwog.bmpi());
		settingsRecord.Write(output);
	}

	private void WriteWindowRecord()
	{
		// Writes only on a chart sheet whose first chart is this.chart by reference, so other
		// charts on that sheet get no window record.
		if (this.workbook[this.sheetIndex].opn() != SheetState.Chart || (object)this.chart != (object)this.workbook[this.sheetIndex].orc()[0])
		{
			return;
		}
		// Id 574 has a 10-byte payload: a 2-byte option, 1538 when the sheet index equals bcwn()
		// and 2 otherwise, then two zero ints. The scale record follows.
		this.sink.bucd(574);
		this.sink.bucd(10);
		if (this.sheetIndex == this.workbook.bcwn())
		{
			this.sink.bucd(1538);
		}
		else
		{
			this.sink.bucd(2);
		}
		this.sink.bucc(0);
		this.sink.bucc(0);
		this.WriteScaleRecord();
	}

	/// <summary>
	/// Writes avvi() values for each series, using its position as the column. Extra table entries
	/// with bmtm 2 and an enabled formula then write the parsed formula when bmtn is true, or the
	/// array formula otherwise; they keep their table position, so their columns follow the series
	/// columns.
	/// </summary>
	private void WriteEnabledFormulas()
	{
		int num = 0;
		while (num < this.chart.bwqm().Count)
		{
			CellExpression expression = this.chart.bwqm()[num].avvi();
			SheetStreamWriter.WriteExpressionValues(this.chart, expression, num, this.sink);
			num++;
		}
		if (this.tableEntries != null && this.tableEntries.Count > this.chart.bwqm().Count)
		{
			for (int i = this.chart.bwqm().Count; i < this.tableEntries.Count; i++)
			{
				hpt entry = (hpt)this.tableEntries[i];
				if (entry.bmtm == 2)
				{
					FormulaCell formula = (FormulaCell)entry.bmtl;
					if (formula.Enabled())
					{
						if (entry.bmtn)
						{
							SheetStreamWriter.WriteExpressionValues(this.chart, formula.ParsedFormula(), i, this.sink);
						}
						else
						{
							SheetStreamWriter.WriteExpressionValues(this.chart, formula.ParsedArrayFormula(), i, this.sink);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Mirrors WriteEnabledFormulas, using avvm() for the series and only the extra formulas whose
	/// Enabled() is false. Between the two methods, each extra formula entry is written once.
	/// </summary>
	private void WriteDisabledFormulas()
	{
		int num = 0;
		while (num < this.chart.bwqm().Count)
		{
			CellExpression expression = this.chart.bwqm()[num].avvm();
			SheetStreamWriter.WriteExpressionValues(this.chart, expression, num, this.sink);
			num++;
		}
		if (this.tableEntries != null && this.tableEntries.Count > this.chart.bwqm().Count)
		{
			for (int i = this.chart.bwqm().Count; i < this.tableEntries.Count; i++)
			{
				hpt entry = (hpt)this.tableEntries[i];
				if (entry.bmtm == 2)
				{
					FormulaCell formula = (FormulaCell)entry.bmtl;
					if (!formula.Enabled())
					{
						if (entry.bmtn)
						{
							SheetStreamWriter.WriteExpressionValues(this.chart, formula.ParsedFormula(), i, this.sink);
						}
						else
						{
							SheetStreamWriter.WriteExpressionValues(this.chart, formula.ParsedArrayFormula(), i, this.sink);
						}
					}
				}
			}
		}
	}

	internal void WriteConditionalCells()
	{
		// When tfo rejects bwqk(), no conditional values are written at all.
		if (!CheckHelper.tfo(this.chart.bwqk()))
		{
			return;
		}
		for (int i = 0; i < this.chart.bwqm().Count; i++)
		{
			CellExpression expression = this.chart.bwqm()[i].avvo();
			SheetStreamWriter.WriteExpressionValues(this.chart, expression, i, this.sink);
		}
	}

	/// <summary>
	/// Each section opens with a ja marker of its own kind: 2 before disabled values, 1 before
	/// enabled values and 3 before conditional values.
	/// </summary>
	private void WriteValueSections()
	{
		new ja(2).Write(this.sink);
		this.WriteDisabledFormulas();
		new ja(1).Write(this.sink);
		this.WriteEnabledFormulas();
		new ja(3).Write(this.sink);
		this.WriteConditionalCells();
	}

	private void WriteEndRecord()
	{
		end endRecord = new end(SheetState.Chart);
		endRecord.Write(this.sink);
	}

	private void WriteMarker()
	{
		jmu marker = new jmu();
		marker.Write(this.sink);
	}

	private void WriteSheet()
	{
		SectionWriter3 sectionWriter = new SectionWriter3(this.workbook, this.sheetIndex, this.chart, this, this.sink);
		sectionWriter.NeedsSplitBlocks();
		// Dimensions go out before the opening 4147 marker, and the stored bwlw records are
		// replayed unchanged inside it.
		this.WriteDimensions();
		this.sink.bucc(4147);
		if (this.chart.bwlw != null)
		{
			for (int i = 0; i < this.chart.bwlw.Count; i++)
			{
				byte[] array = (byte[])this.chart.bwlw[i];
				this.sink.bucc(array);
			}
		}
		sectionWriter.EmitRangeChanges(this.chart.bwqv(), this.chart.bwqw());
		this.WriteScaleRecord();
		this.WritePosition();
		// The chart-area format is written when kfw().avai() is true, when the kfy access kind is
		// not Automatic, or when bwrg() is false. bntk receives the negated bwrg() before the
		// format is written.
		if (this.chart.bwqt().kfw().avai() || (this.chart.bwqt().kfy().GetKind() != AccessKind.Automatic || !this.chart.bwrg()))
		{
			this.chart.bwqt().kfy().bntk(!this.chart.bwrg());
			this.WriteShapeFormat((CellStyle2)this.chart.bwqt(), true);
		}
		ProgramSerializer serializer = new ProgramSerializer(this.sink, this.workbook, this.sheetIndex, this.chart, this);
		// BuildTableStream has to run before the series blocks and Emit; this is also the only
		// place that fills tableEntries.
		this.tableEntries = serializer.BuildTableStream();
		this.WriteSeriesBlock(2);
		this.WriteSeriesBlock(3);
		sectionWriter.Emit();
		ghc state = this.chart.bwqs();
		// Byte 12 of the state payload is 1 when bits 8 and 0x10 of bwpo are both set or both
		// clear, and 0 otherwise. For bwpo 0x18 it is 1, and because 0x10 is set the second write
		// after the legend is skipped.
		bool flag = (this.chart.bwpo() & 0x10) != 0;
		if (state.bexv != null)
		{
			if (((this.chart.bwpo() & 8) != 0) == flag)
			{
				state.bexv[12] = 1;
			}
			else
			{
				state.bexv[12] = 0;
			}
			ile stateRecord = new ile();
			stateRecord.SetPayload(state.bexv);
			stateRecord.Write(this.sink);
		}
		this.WriteTextBox();
		if (this.chart.bwri())
		{
			this.WriteLegend();
		}
		serializer.CollectFixups(this.chart);
		// State is read again after CollectFixups and rewritten only when bit 0x10 is clear. flag2
		// is then false, so byte 12 is 1 only when bit 8 is also clear; bwpo 0x08 gives 0.
		state = this.chart.bwqs();
		bool flag2 = (this.chart.bwpo() & 0x10) != 0;
		if (state.bexv != null && !flag2)
		{
			if (((this.chart.bwpo() & 8) != 0) == flag2)
			{
				state.bexv[12] = 1;
			}
			else
			{
				state.bexv[12] = 0;
			}
			ile stateRecord2 = new ile();
			stateRecord2.SetPayload(state.bexv);
			stateRecord2.Write(this.sink);
		}
		if (state.kfn() != null)
		{
			// The record is framed by hand: bytes 165,8 are the little-endian id 2213 and bytes
			// 158,8 are id 2206. The low two bytes of the data length and then the data follow.
			int num = state.kfn().Length;
			byte[] array2 = new byte[num + 4];
			array2[0] = 165;
			array2[1] = 8;
			System.Array.Copy(System.BitConverter.GetBytes(num), 0, array2, 2, 2);
			System.Array.Copy(state.kfn(), 0, array2, 4, num);
			this.sink.bucc(array2);
		}
		if (state.kee != null)
		{
			int num2 = state.kee.Length;
			byte[] array3 = new byte[num2 + 4];
			array3[0] = 158;
			array3[1] = 8;
			System.Array.Copy(System.BitConverter.GetBytes(num2), 0, array3, 2, 2);
			System.Array.Copy(state.kee, 0, array3, 4, num2);
			this.sink.bucc(array3);
		}
		// Closes the kind 13 block that WriteShapeFormat opened for the chart area.
		if (this.HasPendingBlock)
		{
			EndRecord endRecord = new EndRecord();
			endRecord.aizn(13, 0, 0, 0);
			endRecord.Write(this.sink);
			this.HasPendingBlock = false;
		}
		this.sink.bucc(4148);
	}

	/// <summary>
	/// Writes nothing only when there is neither a font nor an index, and a font replaces fontIndex
	/// with its tjo(). With segments, an encoder result of -1 writes the index followed by the
	/// encoded segments; any other result is written alone in place of the index.
	/// </summary>
	private void WriteFontReference(FontSpec font, int fontIndex, int textLength, System.Collections.ArrayList segments)
	{
		if (font == null && fontIndex == -1)
		{
			return;
		}
		if (font != null)
		{
			fontIndex = font.tjo();
		}
		if (segments != null)
		{
			SegmentEncoder encoder = new SegmentEncoder();
			int num = encoder.EncodeSegments(textLength, fontIndex, segments);
			if (num == -1)
			{
				new IntegerRecord(fontIndex).Write(this.sink);
				encoder.Write(this.sink);
			}
			else
			{
				new IntegerRecord(num).Write(this.sink);
			}
		}
		else
		{
			new IntegerRecord(fontIndex).Write(this.sink);
		}
	}

	private void WriteLegend()
	{
		// A null legend still writes a default legend record. The legend, marker and xf records
		// each open a group; the 4148 after the scope end and the final two 4148 markers close
		// these three groups.
		agl legend = this.chart.bwrc();
		ekk legendRecord = new ekk();
		if (legend != null)
		{
			legendRecord.atfq(legend);
		}
		legendRecord.Write(this.sink);
		this.sink.bucc(4147);
		MarkerRecord marker = new MarkerRecord();
		marker.bqqf();
		marker.Write(this.sink);
		this.sink.bucc(4147);
		FontSpec font = null;
		if (this.chart.bwrd() != null)
		{
			font = this.chart.bwrd().soi();
		}
		XfRecord xfRecord = new XfRecord();
		xfRecord.CopyColor(font);
		if (this.chart.bwrd() != null)
		{
			xfRecord.SetFileFormatFlags(this.chart.bwrd().sol());
		}
		xfRecord.Write(this.sink);
		this.sink.bucc(4147);
		// A missing legend gives index -1.
		this.WriteFontReference(font, (legend == null) ? -1 : legend.soj(), 0, null);
		ScopeEnd scopeEnd = new ScopeEnd();
		scopeEnd.buph();
		scopeEnd.Write(this.sink);
		this.sink.bucc(4148);
		// The fill group is written only when sos() exists and avaj() is false. It takes its
		// colour from sor() and uses a default cell style encoder inside its own 4147/4148 pair.
		if (legend != null && legend.sos() != null && !legend.sos().avaj())
		{
			new ShapeRecord2(3).Write(this.sink);
			this.sink.bucc(4147);
			ColorEntryEncoder colorEncoder = new ColorEntryEncoder(this.workbook.bcwf());
			colorEncoder.UpdateFromEntryFlagged(legend.sor(), false);
			colorEncoder.Write(this.sink);
			new CellStyleEncoder(this.workbook.bcwf()).Write(this.sink);
			this.sink.bucc(4148);
		}
		this.sink.bucc(4148);
		this.sink.bucc(4148);
	}

	private void WriteTextBox()
	{
		TextEditor textBox = this.chart.bwqp();
		if (textBox == null)
		{
			return;
		}
		XfRecord xfRecord = new XfRecord();
		// BuildFromCell returns five font values, which BuildFontBlock uses later.
		int[] fontInfo = xfRecord.BuildFromCell(textBox);
		xfRecord.Write(this.sink);
		this.sink.bucc(4147);
		// Both branches write the position, the font reference and the scope end. With text, the
		// font reference also gets the text length and run entries, and a string record follows.
		// DecodeValue only tells the scope end whether the linked bytes resolve to a value.
		if (!string.IsNullOrEmpty(textBox.ResolveText()))
		{
			PositionPacket position = new PositionPacket(false);
			position.WriteSpriteState(textBox, this.GetParent().basg());
			position.Write(this.sink);
			this.WriteFontReference(textBox.kgg(), textBox.kgj(), textBox.ResolveText().Length, textBox.GetEntries());
			ScopeEnd scopeEnd = new ScopeEnd();
			object linked = (textBox.GetLinkedBytes() == null) ? null : PayloadRouter.DecodeValue(this.workbook, textBox.GetLinkedBytes(), -1);
			scopeEnd.bupg(textBox.GetLinkedBytes(), linked != null);
			scopeEnd.Write(this.sink);
			new StringRecord(textBox.ResolveText()).Write(this.sink);
		}
		else
		{
			PositionPacket position2 = new PositionPacket(false);
			position2.WriteSpriteState(textBox, this.GetParent().basg());
			position2.Write(this.sink);
			this.WriteFontReference(textBox.kgg(), textBox.kgj(), 0, null);
			ScopeEnd scopeEnd2 = new ScopeEnd();
			object linked2 = (textBox.GetLinkedBytes() == null) ? null : PayloadRouter.DecodeValue(this.workbook, textBox.GetLinkedBytes(), -1);
			scopeEnd2.bupg(textBox.GetLinkedBytes(), linked2 != null);
			scopeEnd2.Write(this.sink);
		}
		bool flag = false;
		if (!textBox.IsNull())
		{
			if (textBox.IsUnavailable() || textBox.kfm() != null)
			{
				// A 24-byte kfm whose int at offset 20 is zero is cleared first, so
				// WriteShapeFormat writes no data for it and returns false.
				if (textBox.kfm() != null && textBox.kfm().Length == 24 && System.BitConverter.ToInt32(textBox.kfm(), 20) == 0)
				{
					((CellStyle2)textBox).kfm((byte[])null);
				}
				flag = this.WriteShapeFormat((CellStyle2)textBox, false);
			}
		}
		FrameHeader frameHeader = new FrameHeader();
		frameHeader.SetType(1);
		frameHeader.Write(this.sink);
		bool hasExtraData = (textBox.kec != null || textBox.kfn() != null || textBox.ked != null || textBox.kee != null) | flag;
		// When WriteShapeFormat wrote data, it left a kind 2 block open, so this opening record is
		// needed only when extra data exists without that block. The EndRecord of kind 2 near the
		// end closes the block in both cases.
		if (hasExtraData && !flag)
		{
			FixedRecordWriter fixedRecord = new FixedRecordWriter();
			fixedRecord.WriteFields(2, 0, 0, 0);
			fixedRecord.Write(this.sink);
		}
		int num2;
		// Same hand framing as in WriteSheet: ids 157, 165, 166 and 158 share the high byte 8, and
		// each is followed by a 2-byte length and the data.
		if (textBox.kec != null)
		{
			num2 = textBox.kec.Length;
			byte[] array2 = new byte[num2 + 4];
			array2[0] = 157;
			array2[1] = 8;
			System.Array.Copy(System.BitConverter.GetBytes(num2), 0, array2, 2, 2);
			System.Array.Copy(textBox.kec, 0, array2, 4, num2);
			this.sink.bucc(array2);
		}
		FontSpec font = textBox.kgg();
		// The kfn block is written only when the text box also has a font.
		if (textBox.kfn() != null && font != null)
		{
			AttributeRecord2 attributeRecord = new AttributeRecord2();
			attributeRecord.cban(SheetStreamWriter.BuildFontBlock(font, fontInfo[0], fontInfo[1], fontInfo[2], fontInfo[3], fontInfo[4]));
			num2 = textBox.kfn().Length;
			byte[] array3 = new byte[num2 + 4];
			array3[0] = 165;
			array3[1] = 8;
			System.Array.Copy(System.BitConverter.GetBytes(num2), 0, array3, 2, 2);
			System.Array.Copy(textBox.kfn(), 0, array3, 4, num2);
			this.sink.bucc(array3);
		}
		if (textBox.ked != null)
		{
			num2 = textBox.ked.Length;
			byte[] array4 = new byte[num2 + 4];
			array4[0] = 166;
			array4[1] = 8;
			System.Array.Copy(System.BitConverter.GetBytes(num2), 0, array4, 2, 2);
			System.Array.Copy(textBox.ked, 0, array4, 4, num2);
			this.sink.bucc(array4);
		}
		if (textBox.kee != null)
		{
			num2 = textBox.kee.Length;
			byte[] array5 = new byte[num2 + 4];
			array5[0] = 158;
			array5[1] = 8;
			System.Array.Copy(System.BitConverter.GetBytes(num2), 0, array5, 2, 2);
			System.Array.Copy(textBox.kee, 0, array5, 4, num2);
			this.sink.bucc(array5);
		}
		if (hasExtraData)
		{
			EndRecord endRecord = new EndRecord();
			endRecord.aizn(2, 0, 0, 0);
			endRecord.Write(this.sink);
		}
		this.sink.bucc(4148);
	}

	/// <summary>
	/// Unlike WriteFontReference, writes the encoded segments whatever EncodeSegments returns and
	/// writes no index record before them.
	/// </summary>
	private void WriteSegments(int textLength, int fontIndex, System.Collections.ArrayList segments)
	{
		SegmentEncoder encoder = new SegmentEncoder();
		encoder.EncodeSegments(textLength, fontIndex, segments);
		encoder.Write(this.sink);
	}

	private void WriteDimensions()
	{
		dmo dimensions = new dmo(this.chart);
		dimensions.Write(this.sink);
	}

	/// <summary>
	/// A chart sheet gets the hva record built from orx(). Any other sheet gets id 160, length 4
	/// and the payload 65537, which is two 16-bit ones.
	/// </summary>
	private void WriteScaleRecord()
	{
		if (this.workbook[this.sheetIndex].opn() == SheetState.Chart)
		{
			new hva(this.workbook[this.sheetIndex].orx()).Write(this.sink);
			return;
		}
		this.sink.bucd(160);
		this.sink.bucd(4);
		this.sink.bucc(65537);
	}

	/// <summary>
	/// Id 0x1064 (bytes 100, 16) carries an 8-byte payload with bwsm() and bwsn() as 16.16
	/// fixed-point values: the fraction × 65536 fills the low two bytes and the integer part the
	/// high two. 2.5 gives bytes 00 80 02 00, and a whole number leaves the fraction bytes zero.
	/// </summary>
	private void WritePosition()
	{
		byte[] array = new byte[12];
		array[0] = 100;
		array[1] = 16;
		array[2] = 8;
		int num = 4;
		double num2 = 0.0;
		num2 = this.chart.bwsm();
		if (num2 - (double)((int)num2) != 0.0)
		{
			System.Array.Copy(System.BitConverter.GetBytes((ushort)((num2 - (double)((int)num2)) * 65536.0)), 0, array, num, 2);
		}
		System.Array.Copy(System.BitConverter.GetBytes((ushort)num2), 0, array, num + 2, 2);
		num += 4;
		num2 = this.chart.bwsn();
		if (num2 - (double)((int)num2) != 0.0)
		{
			System.Array.Copy(System.BitConverter.GetBytes((ushort)((num2 - (double)((int)num2)) * 65536.0)), 0, array, num, 2);
		}
		System.Array.Copy(System.BitConverter.GetBytes((ushort)num2), 0, array, num + 2, 2);
		num += 4;
		this.sink.bucc(array);
	}

	/// <summary>
	/// Returns true only when kfm data was written. Outside the chart area, the branches reduce to
	/// kind 3 when kgs() is true and kind 2 when it is false; kgo() never changes the choice.
	/// </summary>
	private bool WriteShapeFormat(CellStyle2 style, bool isChartArea)
	{
		bool result = false;
		ShapeRecord2 shapeRecord;
		if (isChartArea)
		{
			shapeRecord = new ShapeRecord2(2);
		}
		else if (style.kgs() && style.kgo())
		{
			shapeRecord = new ShapeRecord2(3);
		}
		else if (style.kgo())
		{
			shapeRecord = new ShapeRecord2(2);
		}
		else if (style.kgs())
		{
			shapeRecord = new ShapeRecord2(3);
		}
		else
		{
			shapeRecord = new ShapeRecord2(2);
		}
		shapeRecord.bvfg(style);
		shapeRecord.Write(this.sink);
		this.sink.bucc(4147);
		ColorEntryEncoder colorEncoder = new ColorEntryEncoder(this.workbook.bcwf());
		colorEncoder.UpdateFromEntryFlagged(style.kfw(), false);
		colorEncoder.Write(this.sink);
		this.WriteCellFormat(style.kfy());
		if (style.kfm() != null)
		{
			// The chart area opens blocks 13 and 7 and leaves block 13 open, flagged through
			// HasPendingBlock. Other styles open blocks 2 and 7 and leave block 2 for WriteTextBox
			// to close. Block 7 closes here.
			this.HasPendingBlock |= isChartArea;
			if (isChartArea)
			{
				FixedRecordWriter beginRecord = new FixedRecordWriter();
				beginRecord.WriteFields(13, 0, 0, 0);
				beginRecord.Write(this.sink);
				FixedRecordWriter blockRecord = new FixedRecordWriter();
				blockRecord.WriteFields(7, 2, 0, 0);
				blockRecord.Write(this.sink);
			}
			else
			{
				FixedRecordWriter beginRecord2 = new FixedRecordWriter();
				beginRecord2.WriteFields(2, 0, 0, 0);
				beginRecord2.Write(this.sink);
				FixedRecordWriter blockRecord2 = new FixedRecordWriter();
				blockRecord2.WriteFields(7, 0, 0, 0);
				blockRecord2.Write(this.sink);
			}
			ByteArrayRecord dataRecord = new ByteArrayRecord();
			dataRecord.bzrt(style.kfm());
			dataRecord.Write(this.sink);
			EndRecord endRecord = new EndRecord();
			endRecord.aizn(7, 0, 0, 0);
			endRecord.Write(this.sink);
			result = true;
		}
		this.sink.bucc(4148);
		return result;
	}

	private void WriteCellFormat(CellFormat8 format)
	{
		if (format == null)
		{
			return;
		}
		CellStyleEncoder styleEncoder = new CellStyleEncoder(this.workbook.bcwf());
		styleEncoder.SetStyle(format);
		styleEncoder.Write(this.sink);
		// A special-type format builds its BlockHeader3 from GetFormat(); otherwise the format
		// itself is used, and only when the encoder reports transparency.
		if (format.IsSpecialType())
		{
			BlockHeader3 header = new BlockHeader3();
			header.bbil(format.GetFormat());
			header.Write(this.sink);
			return;
		}
		if (styleEncoder.IsTransparent())
		{
			BlockHeader3 header2 = new BlockHeader3();
			header2.bbil(format);
			header2.Write(this.sink);
		}
	}

	private void WriteSeriesBlock(short kind)
	{
		// WriteSheet calls this with kind 2 and then kind 3. The begin record is followed by the
		// chart-area xf and a default position inside a 4147/4148 group.
		this.WriteBeginRecord(kind);
		XfRecord xfRecord = new XfRecord();
		xfRecord.GetStyleInfo((CellStyle2)this.chart.bwqt());
		xfRecord.Write(this.sink);
		this.sink.bucc(4147);
		new PositionPacket(false).Write(this.sink);
		// When kgk() is true, no font is passed, and the index is kgj() for kind 2, GetLevel() for
		// kind 3 and 0 otherwise.
		if (!this.chart.bwqt().kgk())
		{
			this.WriteFontReference(this.chart.bwqt().kgg(), this.chart.bwqt().kgj(), 0, null);
		}
		else
		{
			int fontIndex = 0;
			ChartSeries series = this.chart.bwqt();
			if (kind == 2)
			{
				fontIndex = series.kgj();
			}
			else if (kind == 3)
			{
				fontIndex = series.GetLevel();
			}
			this.WriteFontReference(null, fontIndex, 0, null);
		}
		// Id 4177 has an 8-byte payload: 256 as 2 bytes, a 4-byte zero and a 2-byte zero.
		this.sink.bucd(4177);
		this.sink.bucd(8);
		this.sink.bucd(256);
		this.sink.bucc(0);
		this.sink.bucd(0);
		// Only kind 2 carries kfn data, wrapped between a default fixed record and an EndRecord of
		// kind 2.
		if (kind == 2 && this.chart.bwqt().kfn() != null)
		{
			FixedRecordWriter fixedRecord = new FixedRecordWriter();
			fixedRecord.WriteDefault();
			fixedRecord.Write(this.sink);
			PrefixedBuffer buffer = new PrefixedBuffer();
			buffer.SetData(this.chart.bwqt().kfn());
			buffer.Write(this.sink);
			EndRecord endRecord = new EndRecord();
			endRecord.aizn(2, 0, 0, 0);
			endRecord.Write(this.sink);
		}
		this.sink.bucc(4148);
	}

	private void WriteBeginRecord(short kind)
	{
		this.sink.bucd(4132);
		this.sink.bucd(2);
		this.sink.bucc(kind);
	}

	private static void ProcessChart(ChartItem item)
	{
	}
}
