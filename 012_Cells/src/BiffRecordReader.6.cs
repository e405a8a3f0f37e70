/*
 * Decodes binary worksheet records (filter conditions, table filters, chunked payloads, a code
 * name, selections, a data cache header, sheet view blocks with nested sub-records, and
 * conditional format rules) and stores the results on CurrentCell or Workbook objects. Most
 * methods first load a record body into the shared Data buffer through ReadRecordData, then pick
 * fields at fixed little-endian offsets. Several readers peek at the next record type and, when it
 * does not match, seek back two bytes so the caller's loop reads that record again. The shared
 * alzx array passes string positions into ReadStringWithLength and back out, and bits in alzd
 * decide whether some records are parsed or skipped.
 */
using System;
using System.Collections;
using System.Text;

internal partial class BiffRecordReader : RecordReaderBase2
{
	/// <summary>
	/// Builds a CellState from the 4 bytes at offset, then decodes two 10-byte operand blocks. Each
	/// block has a type byte, an operator byte and a payload. String payloads do not sit inside
	/// their blocks; they are laid out one after another from offset + 24. The method returns the
	/// position just past the last string it read, or offset + 24 when no string was read, and
	/// finally appends the condition to filter.
	/// </summary>
	private int ReadAutoFilter(int offset, AutoFilter filter)
	{
		CellState condition = null;
		// 24 is the 4-byte header plus the two 10-byte blocks, so the first string starts there.
		int stringOffset = offset + 24;
		try
		{
			condition = new CellState(BitConverter.ToUInt16(Data, offset));
			condition.wry = BitConverter.ToUInt16(Data, offset + 2);
			offset += 4;
			bool isEmpty = false;
			bool hasOperator = false;
			// Type byte: 0 is an empty slot, 2 and 4 are doubles in two encodings, 6 is a string
			// whose length byte is at offset + 6, 8 is a boolean or a pooled string, and 12 and 13
			// set the operator directly.
			switch (Data[offset])
			{
			case 0:
				isEmpty = true;
				break;
			case 2:
				condition.wsc = NumericEncoder.ReadDouble(Data, offset + 2);
				break;
			case 4:
				condition.wsc = BitConverter.ToDouble(Data, offset + 2);
				break;
			case 6:
			{
				int length = Data[offset + 6];
				// alzx[0] carries the start position in and the end position out, so a string in
				// the second slot is read right after the first slot's string.
				alzx[0] = stringOffset;
				condition.wsc = ReadStringWithLength(Data, alzx, length);
				stringOffset = alzx[0];
				break;
			}
			case 8:
				if (Data[offset + 3] == 1)
				{
					switch (Data[offset + 2])
					{
					case 0:
						condition.wsc = StringPool.Lookup(-187722294);
						break;
					case 7:
						condition.wsc = StringPool.Lookup(-187722255);
						break;
					case 15:
						condition.wsc = StringPool.Lookup(-187750722);
						break;
					case 23:
						condition.wsc = StringPool.Lookup(-187722323);
						break;
					case 29:
						condition.wsc = StringPool.Lookup(-187722297);
						break;
					case 36:
						condition.wsc = StringPool.Lookup(-187722279);
						break;
					case 42:
						condition.wsc = StringPool.Lookup(-187720498);
						break;
					}
				}
				else
				{
					// The value byte 1 becomes true; any other value becomes false.
					condition.wsc = Data[offset + 2] == 1;
				}
				break;
			case 12:
				condition.wrz = CompareOp.Equal;
				hasOperator = true;
				break;
			case 13:
				condition.wrz = CompareOp.NotEqual;
				hasOperator = true;
				break;
			}
			// The operator byte is read only for non-empty slots whose type did not already fix
			// the operator. Codes outside 0 to 6 leave wrz as it was.
			if (!isEmpty && !hasOperator)
			{
				switch (Data[offset + 1])
				{
				case 0:
					condition.wrz = CompareOp.None;
					break;
				case 1:
					condition.wrz = CompareOp.LessThan;
					break;
				case 2:
					condition.wrz = CompareOp.Equal;
					break;
				case 3:
					condition.wrz = CompareOp.LessOrEqual;
					break;
				case 4:
					condition.wrz = CompareOp.GreaterThan;
					break;
				case 5:
					condition.wrz = CompareOp.NotEqual;
					break;
				case 6:
					condition.wrz = CompareOp.GreaterOrEqual;
					break;
				}
			}
			// The flags are reset for the second slot, and offset + 10 moves to that slot's block
			// at the original offset + 14.
			isEmpty = false;
			hasOperator = false;
			offset += 10;
			switch (Data[offset])
			{
			case 0:
				isEmpty = true;
				break;
			case 2:
				condition.wsb = NumericEncoder.ReadDouble(Data, offset + 2);
				break;
			case 4:
				condition.wsb = BitConverter.ToDouble(Data, offset + 2);
				break;
			case 6:
			{
				int length = Data[offset + 6];
				alzx[0] = stringOffset;
				condition.wsb = ReadStringWithLength(Data, alzx, length);
				stringOffset = alzx[0];
				break;
			}
			case 8:
				if (Data[offset + 3] == 1)
				{
					switch (Data[offset + 2])
					{
					case 0:
						condition.wsb = StringPool.Lookup(-187722294);
						break;
					case 7:
						condition.wsb = StringPool.Lookup(-187722255);
						break;
					case 15:
						condition.wsb = StringPool.Lookup(-187750722);
						break;
					case 23:
						condition.wsb = StringPool.Lookup(-187722323);
						break;
					case 29:
						condition.wsb = StringPool.Lookup(-187722297);
						break;
					case 36:
						condition.wsb = StringPool.Lookup(-187722279);
						break;
					case 42:
						condition.wsb = StringPool.Lookup(-187720498);
						break;
					}
				}
				else
				{
					condition.wsb = Data[offset + 2] == 1;
				}
				break;
			case 12:
				condition.wsa = CompareOp.Equal;
				hasOperator = true;
				break;
			case 13:
				condition.wsa = CompareOp.NotEqual;
				hasOperator = true;
				break;
			}
			if (!isEmpty && !hasOperator)
			{
				switch (Data[offset + 1])
				{
				case 0:
					condition.wsa = CompareOp.None;
					break;
				case 1:
					condition.wsa = CompareOp.LessThan;
					break;
				case 2:
					condition.wsa = CompareOp.Equal;
					break;
				case 3:
					condition.wsa = CompareOp.LessOrEqual;
					break;
				case 4:
					condition.wsa = CompareOp.GreaterThan;
					break;
				case 5:
					condition.wsa = CompareOp.NotEqual;
					break;
				case 6:
					condition.wsa = CompareOp.GreaterOrEqual;
					break;
				}
			}
		}
		finally
		{
		}
		AddFilterCondition(filter, condition);
		return stringOffset;
	}

	/// <summary>
	/// Turns the parsed condition into a node through wsd against the filter's bnjh, appends that
	/// node to bnjh, and clears bnjg.
	/// </summary>
	internal static void AddFilterCondition(AutoFilter ptgParser, CellState parsed)
	{
		CodeEmitter2 node = parsed.wsd(ptgParser.bnjh);
		ptgParser.bnjh.bkam(node);
		ptgParser.bnjg = false;
	}

	/// <summary>
	/// Reads a table filter record of at least 44 bytes. A type byte of 8 at position 34, or a
	/// table id of -1, targets the sheet-level filter from oqn; otherwise the filter comes from the
	/// table with that id. If no table has that id, the method returns before creating anything.
	/// </summary>
	private void ReadTableRecord(EofTrackingReader br)
	{
		ReadRecordData(br, 44);
		int expandoControlFlags = BitConverter.ToUInt16(Data, 12);
		AutoFilter ptgParser = null;
		int tableId = BitConverter.ToInt32(Data, 40);
		if (Data[34] == 8 || tableId == -1)
		{
			ptgParser = CurrentCell.oqn();
		}
		else
		{
			Table table = CurrentCell.oqe().swy(tableId);
			if (table == null)
			{
				return;
			}
			ptgParser = table.EnsureFilter();
		}
		CodeEmitter2 emitter = new CodeEmitter2(ptgParser.bnjz(), expandoControlFlags);
		emitter.arkd(BitConverter.ToInt32(Data, 14) == 1);
		int firstReserved = BitConverter.ToInt32(Data, 18);
		int secondReserved = BitConverter.ToInt32(Data, 22);
		// If either 32-bit field at 18 or 22 is nonzero, the method returns before consuming any
		// sub-records, so they stay in the stream for the caller.
		if (firstReserved != 0 || secondReserved != 0)
		{
			return;
		}
		int valueCount = BitConverter.ToInt32(Data, 26);
		int itemCount = BitConverter.ToInt32(Data, 30);
		FilterValues values = new FilterValues(emitter);
		for (int i = 0; i < valueCount; i++)
		{
			// Every sub-record must have type 2175. On any other type, the reader rewinds the two
			// type bytes and returns, and the values gathered so far are never attached to the
			// emitter.
			RecordType = br.ReadUInt16(ReadBuffer);
			if (RecordType != 2175)
			{
				br.SeekRelative(-2);
				return;
			}
			ReadRecordData(br, 13);
			// Type 6 with byte 13 equal to 2 is a string value at byte 22, with its length in byte
			// 14; type 12 turns on blanks. Other types are dropped but still count toward
			// valueCount.
			switch (Data[12])
			{
			case 6:
				if (Data[13] != 2)
				{
					break;
				}
				alzx[0] = 22;
				values.AddTrimmedValue(ReadStringWithLength(Data, alzx, Data[14]));
				break;
			case 12:
				values.IncludeBlanks = true;
				break;
			}
		}
		for (int j = 0; j < itemCount; j++)
		{
			RecordType = br.ReadUInt16(ReadBuffer);
			if (RecordType != 2175)
			{
				br.SeekRelative(-2);
				return;
			}
			ReadRecordData(br, 33);
			FilterItem item = new FilterItem();
			item.muy(BitConverter.ToInt16(Data, 12));
			item.muz(BitConverter.ToInt16(Data, 14));
			item.mva(BitConverter.ToInt32(Data, 16));
			item.mvb(BitConverter.ToInt16(Data, 20));
			item.mvc(BitConverter.ToInt16(Data, 22));
			item.mvd(BitConverter.ToInt16(Data, 24));
			// muy is called again with a FilterCondition chosen from byte 32; codes outside 1 to 5
			// map to NotSupported.
			switch (Data[32])
			{
			case 1:
				item.muy(FilterCondition.Line);
				break;
			case 2:
				item.muy(FilterCondition.Default);
				break;
			case 3:
				item.muy(FilterCondition.Rectangle);
				break;
			case 4:
				item.muy(FilterCondition.Ellipse);
				break;
			case 5:
				item.muy(FilterCondition.Bitmap);
				break;
			default:
				item.muy(FilterCondition.NotSupported);
				break;
			}
			values.AddItem(item);
		}
		// Only after all sub-records have been read are the values attached and the emitter
		// appended to the filter.
		emitter.cdhy = values;
		emitter.arkc(ElementKind7.CheckBoxOption);
		ptgParser.bnjh.bkam(emitter);
	}

	/// <summary>
	/// Rewinds the two type bytes the caller already consumed, so ReadNextRecord captures the whole
	/// first record with its 4-byte header. The total payload length sits at byte 8 of that
	/// header-prefixed buffer. The first record counts Data.Length - 12 bytes, and each
	/// continuation counts Data.Length - 4. For example, with a total of 100 and a first buffer of
	/// 64 bytes, 48 remain; a continuation buffer of 52 bytes brings the remainder to 0 and ends
	/// the loop.
	/// </summary>
	private void ReadChunkedPayload(EofTrackingReader br)
	{
		ArrayList arrayList = new ArrayList();
		br.SeekRelative(-2);
		ReadNextRecord(br);
		arrayList.Add(Data);
		int firstLength = Data.Length - 12;
		int remaining = BitConverter.ToInt32(Data, 8);
		for (remaining -= firstLength; remaining > 0; remaining -= Data.Length - 4)
		{
			ReadNextRecord(br);
			// The first two bytes of the buffer are the record type. Only 233 and 60 are accepted
			// as continuations; any other type logs an ErrorRecord and returns before anything is
			// handed to CurrentCell.
			switch (BitConverter.ToInt16(Data, 0))
			{
			default:
			{
				ErrorRecord exception = new ErrorRecord(ErrorKind2.InvalidParameterString, StringPool.Lookup(-187747682));
				Context.GetSettings().bspu().xfy(exception);
				br.SeekRelative(-2);
				return;
			}
			case 233:
			case 60:
				arrayList.Add(Data);
				break;
			}
		}
		// The chunks are handed over as a list of separate header-prefixed arrays, not joined into
		// one.
		CurrentCell.opc(arrayList);
	}

	private void ReadStringRecord2(EofTrackingReader br)
	{
		ReadRecordData(br, 3);
		// A zero flag byte means the text from byte 3 is decoded by StringCodec.afhn; any other
		// value means UTF-16LE through Encoding.Unicode.
		if (Data[2] == 0)
		{
			CurrentCell.codeName = StringCodec.afhn(Data, 3, Data.Length - 3);
		}
		else
		{
			CurrentCell.codeName = Encoding.Unicode.GetString(Data, 3, Data.Length - 3);
		}
	}

	private void ReadDeferredRecord(EofTrackingReader br)
	{
		// amat is set before the flag check, so it is recorded even when the record is skipped.
		amat = true;
		if ((alzd & RecordFlags.ParseWorksheet) == 0)
		{
			SkipRecord3(br);
		}
		else
		{
			// The nested reader receives this reader and the stream and continues from the current
			// position.
			new BiffRecordReader3().ReadSheet(Workbook, CurrentCell, this, br);
		}
	}

	/// <summary>
	/// Without the ParseSelection bit, the record is skipped. A 7-byte header fills the builder,
	/// then 6-byte ranges are read from byte 9 while a full entry fits. For example, a 21-byte body
	/// yields ranges at 9 and 15. When addAlways is false, the selection is kept only if bcmq()
	/// returns 3.
	/// </summary>
	private void ReadSelection(EofTrackingReader br, bool addAlways, SheetList selections)
	{
		if ((alzd & RecordFlags.ParseSelection) == 0)
		{
			SkipRecord3(br);
			return;
		}
		ReadRecordData(br, 7);
		ColumnBuilder selection = new ColumnBuilder(Data[0]);
		selection.bcmq(Data[0]);
		selection.bcmq(BitConverter.ToUInt16(Data, 1));
		selection.bcmr(BitConverter.ToInt16(Data, 3));
		selection.bcms(BitConverter.ToUInt16(Data, 5));
		for (int i = 9; i + 6 <= Data.Length; i += 6)
		{
			CellRange6 item = default(CellRange6);
			item.bhlw = BitConverter.ToUInt16(Data, i);
			item.bhlx = BitConverter.ToUInt16(Data, i + 2);
			item.bhly = Data[i + 4];
			item.bhlz = Data[i + 5];
			selection.bcmr().Add(item);
		}
		if (addAlways)
		{
			selections.Add(selection);
			return;
		}
		if (selection.bcmq() == 3)
		{
			selections.Add(selection);
		}
	}

	private void RunPendingUpdate(EofTrackingReader br)
	{
		// aman is narrowed to a byte before it reaches the parser.
		new SheetRecordParser(Context, Application.aifb, br, Application.aifb, (byte)aman, amao).arfs();
	}

	/// <summary>
	/// The info object is registered with the workbook before its fields are filled. Layout: an
	/// int16 at 4, a GUID at 8, four int32 values at 24 to 39, an int16 at 40, a 16-bit flag word
	/// at 42, a flag byte at 46, a ushort at 48 and a string at 50.
	/// </summary>
	private void ReadDataCacheHeader(EofTrackingReader br)
	{
		ReadRecordData(br, 42);
		DataCacheInfo info = new DataCacheInfo();
		Workbook.bcwe().rvm(info);
		int offset = 4;
		info.bucf = BitConverter.ToInt16(Data, offset);
		offset += 4;
		byte[] array = new byte[16];
		Buffer.BlockCopy(Data, offset, array, 0, 16);
		info.bucg = new Guid(array);
		offset += 16;
		info.buch = BitConverter.ToInt32(Data, offset);
		info.buci = BitConverter.ToInt32(Data, offset + 4);
		info.bucj = BitConverter.ToInt32(Data, offset + 8);
		info.buck = BitConverter.ToInt32(Data, offset + 12);
		offset += 16;
		info.bucm = BitConverter.ToInt16(Data, offset);
		offset += 2;
		// The word is read as a short, but testing 0x8000 still works: a stored 0x8000 reads as
		// -32768, and after widening the AND still returns 0x8000.
		short flags = BitConverter.ToInt16(Data, offset);
		info.bucp((flags & 1) != 0);
		info.bucq((flags & 2) != 0);
		// Bits 2 and 3 choose the axis: 0 is Name, 4 is Value, 8 is None. When both bits are set,
		// the axis is left unchanged.
		switch (flags & 0xC)
		{
		case 0:
			info.bucp(PivotAxis.Name);
			break;
		case 8:
			info.bucp(PivotAxis.None);
			break;
		case 4:
			info.bucp(PivotAxis.Value);
			break;
		}
		info.bude((flags & 0x10) != 0);
		info.bucs((flags & 0x20) != 0);
		info.buct((flags & 0x40) != 0);
		info.budd((flags & 0x80) != 0);
		// Bits 8 and 9 choose the order in the same way; 0x300 leaves it unchanged.
		switch (flags & 0x300)
		{
		case 0:
			info.bucp(SortOrder.Ascending);
			break;
		case 512:
			info.bucp(SortOrder.None);
			break;
		case 256:
			info.bucp(SortOrder.Descending);
			break;
		}
		info.bucv((flags & 0x400) != 0);
		info.bucw((flags & 0x800) != 0);
		info.bucx((flags & 0x1000) != 0);
		info.bucy((flags & 0x2000) != 0);
		info.bucz((flags & 0x4000) != 0);
		info.buda((flags & 0x8000) != 0);
		offset += 4;
		info.budb((Data[offset] & 1) != 0);
		info.budc((Data[offset] & 2) != 0);
		offset += 2;
		info.bucn = BitConverter.ToUInt16(Data, offset);
		offset += 2;
		info.buco = StringCodec.afhn(Data, offset);
	}

	/// <summary>
	/// Reads a view header of at least 60 bytes and registers the view on CurrentCell before
	/// filling it. Layout: a GUID at 0, int16 fields at 16, 20 and 24, a byte at 28, a 32-bit flag
	/// word at 32, a range at 36 and doubles at 44 and 52. The loop then dispatches on each
	/// following record type.
	/// </summary>
	private void ReadSheetRecord2(EofTrackingReader br)
	{
		ReadRecordData(br, 60);
		EntryItem view = new EntryItem(CurrentCell);
		CurrentCell.ost().wip(view);
		byte[] array = new byte[16];
		Buffer.BlockCopy(Data, 0, array, 0, 16);
		view.arap = new Guid(array);
		int offset = 16;
		view.araw = BitConverter.ToInt16(Data, offset);
		offset += 4;
		view.SetItemCount(BitConverter.ToInt16(Data, offset));
		offset += 4;
		view.SetColorRgb(BitConverter.ToInt16(Data, offset));
		offset += 4;
		view.GetChartSettings().akse(Data[offset]);
		offset += 4;
		int flags = BitConverter.ToInt32(Data, offset);
		view.SetLocked((flags & 0x1) != 0);
		view.SetAutoFit((flags & 0x2) != 0);
		view.SetWatermarked((flags & 0x4) != 0);
		view.SetCompact((flags & 0x8) != 0);
		view.SetFooterRow((flags & 0x10) != 0);
		view.SetPrintable((flags & 0x20) != 0);
		view.GetFilter().bmnx((flags & 0x40) != 0);
		view.GetFilter().bmny((flags & 0x80) != 0);
		view.GetFilter().bmom((flags & 0x100) != 0);
		view.GetFilter().bmoo((flags & 0x200) != 0);
		view.GetFilter().bmoa((flags & 0x400) != 0);
		view.SetMerged((flags & 0x800) != 0);
		view.SetShrunk((flags & 0x1000) != 0);
		view.SetLinked((flags & 0x2000) != 0);
		view.SetExpanded((flags & 0x4000) != 0);
		view.SetReadOnly((flags & 0x8000) != 0);
		// This bit is inverted: when it is set, the view is marked not unlocked.
		view.SetUnlocked((flags & 0x10000) == 0);
		view.SetSummary((flags & 0x20000) != 0);
		view.SetFrozen((flags & 0x40000) != 0);
		view.SetEnabled((flags & 0x80000) != 0);
		view.SetSelected((flags & 0x200000) != 0);
		view.SetWrapped((flags & 0x2000000) != 0);
		// Bit 0x8000000 takes precedence over bit 0x4000000 and sets PrintMode.All.
		view.SetCurrentStyle((flags & 0x4000000) != 0 ? PrintMode.IndicatorOnly : PrintMode.None);
		if ((flags & 0x8000000) != 0)
		{
			view.SetCurrentStyle(PrintMode.All);
		}
		view.SetPinned((flags & 0x20000000) != 0);
		offset += 4;
		view.arat.bhlw = BitConverter.ToUInt16(Data, offset);
		view.arat.bhlx = BitConverter.ToUInt16(Data, offset + 2);
		view.arat.bhly = BitConverter.ToInt16(Data, offset + 4);
		view.arat.bhlz = BitConverter.ToInt16(Data, offset + 6);
		offset += 8;
		view.arah = BitConverter.ToDouble(Data, offset);
		view.arai = BitConverter.ToDouble(Data, offset + 8);
		offset += 16;
		// The two ushorts at 60 and 62 exist only when the record is longer than 60 bytes, and
		// araj records that they were present.
		if (offset < Data.Length)
		{
			view.araj = true;
			view.GetChartSettings().aksf(BitConverter.ToUInt16(Data, offset));
			view.GetChartSettings().akse(BitConverter.ToUInt16(Data, offset + 2));
		}
		int totalLength;
		// The loop ends only at a record of type 427, whose body is skipped; every other type
		// continues the loop.
		while (true)
		{
			RecordType = br.ReadUInt16(ReadBuffer);
			switch (RecordType)
			{
			default:
				// Unrecognized types are skipped by their stated length.
				RecordLength = br.ReadUInt16(ReadBuffer);
				br.SeekRelative(RecordLength);
				continue;
			case 20:
				ReadHeaderFooter(br, view.GetFilter(), true);
				continue;
			case 21:
				ReadHeaderFooter(br, view.GetFilter(), false);
				continue;
			case 26:
				ReadCellRanges(br, null, view.GetProtection());
				continue;
			case 27:
				ReadCellRanges(br, view.GetValidation(), null);
				continue;
			case 29:
				ReadSelection(br, view.arak.aizs != null, view.GetPrintSettings());
				continue;
			// Types 38 to 41 hold doubles; any value outside 0 to 49 is stored as 0, so 50.5
			// becomes 0.
			case 38:
			{
				ReadRecordData(br, 8);
				double margin = BitConverter.ToDouble(Data, 0);
				if (margin < 0.0 || margin > 49.0)
				{
					margin = 0.0;
				}
				view.GetFilter().bmnz(margin);
				continue;
			}
			case 39:
			{
				ReadRecordData(br, 8);
				double margin = BitConverter.ToDouble(Data, 0);
				if (margin < 0.0 || margin > 49.0)
				{
					margin = 0.0;
				}
				view.GetFilter().bmok(margin);
				continue;
			}
			case 40:
			{
				ReadRecordData(br, 8);
				double margin = BitConverter.ToDouble(Data, 0);
				if (margin < 0.0 || margin > 49.0)
				{
					margin = 0.0;
				}
				view.GetFilter().bmoo(margin);
				continue;
			}
			case 41:
			{
				ReadRecordData(br, 8);
				double margin = BitConverter.ToDouble(Data, 0);
				if (margin < 0.0 || margin > 49.0)
				{
					margin = 0.0;
				}
				view.GetFilter().bmos(margin);
				continue;
			}
			// Types 42, 43, 131 and 132 are two-byte switches where any nonzero byte means true.
			case 42:
				ReadRecordData(br, 2);
				if (Data[0] == 0 && Data[1] == 0)
				{
					view.GetFilter().bmom(false);
				}
				else
				{
					view.GetFilter().bmom(true);
				}
				continue;
			case 43:
				ReadRecordData(br, 2);
				if (Data[0] == 0 && Data[1] == 0)
				{
					view.GetFilter().bmoo(false);
				}
				else
				{
					view.GetFilter().bmoo(true);
				}
				continue;
			// Reads the length and then a 2-byte word; a nonzero word skips the rest of the body.
			// Otherwise the body after that word is collected, together with the following 77
			// records (their word dropped unchecked) and 60 records (their whole body). The bytes
			// are joined in order. For example, a 77 record of length 10 and a 60 record of length
			// 6 give 8 + 6 = 14 bytes.
			case 77:
			{
				RecordLength = br.ReadUInt16(ReadBuffer);
				if (br.ReadUInt16(ReadBuffer) != 0)
				{
					br.SeekRelative(RecordLength - 2);
					continue;
				}
				byte[] array2 = new byte[RecordLength - 2];
				br.ReadBytes(array2);
				ArrayList arrayList = new ArrayList();
				arrayList.Add(array2);
				totalLength = array2.Length;
				while (true)
				{
					RecordType = br.ReadUInt16(ReadBuffer);
					if (RecordType == 77)
					{
						RecordLength = br.ReadUInt16(ReadBuffer);
						br.ReadUInt16(ReadBuffer);
						array2 = new byte[RecordLength - 2];
						br.ReadBytes(array2);
						arrayList.Add(array2);
						totalLength += array2.Length;
						continue;
					}
					if (RecordType != 60)
					{
						break;
					}
					ReadRecordData(br, 0);
					arrayList.Add(Data);
					totalLength += RecordLength;
				}
				// Rewinds the type of the first record that did not belong to the run, so the
				// outer loop dispatches it.
				br.SeekRelative(-2);
				byte[] array3 = new byte[totalLength];
				totalLength = 0;
				for (int i = 0; i < arrayList.Count; i++)
				{
					array2 = (byte[])arrayList[i];
					Buffer.BlockCopy(array2, 0, array3, totalLength, array2.Length);
					totalLength += array2.Length;
				}
				view.GetFilter().bmnq(array3);
				continue;
			}
			// A clear bit 0x100 sets bmoa to true. Clear bits 0x40 and 0x80 turn off auba and
			// aubb; set bits leave them as they were.
			case 129:
			{
				ReadRecordData(br, 2);
				short options = BitConverter.ToInt16(Data, 0);
				if ((options & 0x100) == 0)
				{
					view.GetFilter().bmoa(true);
				}
				else
				{
					view.GetFilter().bmoa(false);
				}
				if ((options & 0x40) == 0)
				{
					view.GetComments().auba = false;
				}
				if ((options & 0x80) == 0)
				{
					view.GetComments().aubb = false;
				}
				continue;
			}
			case 131:
				ReadRecordData(br, 2);
				if (Data[0] == 0 && Data[1] == 0)
				{
					view.GetFilter().bmnx(false);
				}
				else
				{
					view.GetFilter().bmnx(true);
				}
				continue;
			case 132:
				ReadRecordData(br, 2);
				if (Data[0] == 0 && Data[1] == 0)
				{
					view.GetFilter().bmny(false);
				}
				else
				{
					view.GetFilter().bmny(true);
				}
				continue;
			// Stores the ratio as a whole percent: 3 over 4 gives 75. A zero denominator keeps the
			// count taken from the header.
			case 160:
			{
				ReadRecordData(br, 4);
				ushort numerator = BitConverter.ToUInt16(Data, 0);
				ushort denominator = BitConverter.ToUInt16(Data, 2);
				if (denominator != 0)
				{
					view.SetItemCount(numerator * 100 / denominator);
				}
				continue;
			}
			// Without the ParsePageSetup bit, the record is skipped. After the 2-byte body, the
			// next type is peeked: 2204 is read with the view GUID bytes, and any other type is
			// rewound.
			case 161:
				if ((alzd & RecordFlags.ParsePageSetup) == 0)
				{
					SkipRecord3(br);
					continue;
				}
				ReadRecordData(br, 2);
				view.GetFilter().bmnr(Data);
				RecordType = br.ReadUInt16(ReadBuffer);
				if (RecordType == 2204)
				{
					ReadHeaderFooterRecord(view.GetFilter(), br, view.arap.ToByteArray());
					continue;
				}
				br.SeekRelative(-2);
				continue;
			case 2146:
				ReadSheetExtension(br, view);
				continue;
			case 2150:
				ReadObjects(br, view.GetFilter());
				continue;
			// Clearing aizs here changes later type-29 records, because their addAlways argument
			// depends on aizs being non-null.
			case 65:
				if (ReadDimensions(br, view.GetChartSettings()))
				{
					view.arak.aizs = null;
				}
				continue;
			case 2187:
				ReadPageSetup(br, view.arak);
				continue;
			case 157:
			{
				ReadRecordData(br, 0);
				// The name is built by putting the view GUID, with hyphens changed to underscores,
				// between two pooled strings, and it is looked up in CurrentCell.orp() scope.
				string name = StringPool.Lookup(-188245561) + view.arap.ToString().Replace('-', '_') + StringPool.Lookup(-188245554);
				NameEntry entry = Workbook.bcvx().btys(name, CurrentCell.orp());
				if (entry != null)
				{
					view.GetOutline().bnjm(entry.bjev());
				}
				continue;
			}
			case 158:
				ReadRecordData(br, 0);
				// The condition data starts at byte 0 of this record's body.
				ReadAutoFilter(0, view.GetOutline());
				continue;
			case 427:
				RecordLength = br.ReadUInt16(ReadBuffer);
				br.SeekRelative(RecordLength);
				break;
			}
			break;
		}
	}

	internal void ReadNextRecord(EofTrackingReader br)
	{
		RecordType = br.ReadUInt16(ReadBuffer);
		WriteRecordHeader(br, RecordType);
	}

	/// <summary>
	/// Reads a body and rebuilds Data as the type, a 2-byte length and then the body. An empty body
	/// gives a 4-byte array with the type and zero length bytes. This 4-byte prefix is why
	/// ReadChunkedPayload reads its total length at byte 8.
	/// </summary>
	internal void WriteRecordHeader(EofTrackingReader br, int id)
	{
		ReadRecordData(br, 0);
		if (Data == null || Data.Length < 1)
		{
			Data = new byte[4];
			Buffer.BlockCopy(BitConverter.GetBytes((ushort)id), 0, Data, 0, 2);
			return;
		}
		byte[] array = new byte[Data.Length + 4];
		Buffer.BlockCopy(BitConverter.GetBytes((ushort)id), 0, array, 0, 2);
		Buffer.BlockCopy(BitConverter.GetBytes((ushort)Data.Length), 0, array, 2, 2);
		Buffer.BlockCopy(Data, 0, array, 4, Data.Length);
		Data = array;
	}

	/// <summary>
	/// Without the ParseConditionalFormats bit, the record is skipped. Otherwise a blank row is
	/// added, and the ushort at 14 shifted right by one maps to that row's index in alzo. Bit 0 of
	/// byte 14 sets isFlagged.
	/// </summary>
	private void ReadCellRecords(EofTrackingReader br)
	{
		if ((alzd & RecordFlags.ParseConditionalFormats) == 0)
		{
			SkipRecord3(br);
			return;
		}
		ReadRecordData(br, 26);
		CellRowCollection rows = CurrentCell.osm();
		int index = rows.AddBlankRow();
		RangeGroup currRule = rows[index];
		int ruleCount = BitConverter.ToUInt16(Data, 12);
		currRule.isFlagged = (Data[14] & 1) != 0;
		int key = BitConverter.ToUInt16(Data, 14) >> 1;
		alzo[key] = index;
		int offset = 24;
		// The declared range count is capped by how many 8-byte entries fit after byte 26. With
		// RecordLength 50, (50 - 24 - 2) / 8 = 3, so a declared 5 becomes 3.
		int rangeCount = Math.Min(BitConverter.ToUInt16(Data, offset), (RecordLength - offset - 2) / 8);
		offset += 2;
		for (int i = 0; i < rangeCount; i++)
		{
			CellRange6 item = default(CellRange6);
			item.bhlw = BitConverter.ToUInt16(Data, offset);
			item.bhlx = BitConverter.ToUInt16(Data, offset + 2);
			item.bhly = BitConverter.ToUInt16(Data, offset + 4);
			item.bhlz = BitConverter.ToUInt16(Data, offset + 6);
			currRule.spans.ajxj(item);
			offset += 8;
		}
		// Up to ruleCount sub-records of type 2170 are read. The first other type is rewound and
		// ends the loop early.
		for (int j = 0; j < ruleCount; j++)
		{
			RecordType = br.ReadUInt16(ReadBuffer);
			if (RecordType != 2170)
			{
				br.SeekRelative(-2);
				break;
			}
			Cell4 condition = new Cell4(currRule);
			// Each condition is added to the rule before its record is parsed.
			currRule.PushEntry(condition);
			ReadCondition(br, condition);
		}
	}

	/// <summary>
	/// An offset at or past the end returns unchanged. If the base format data used exactly
	/// expectedLength bytes, the method returns there. Otherwise it skips 6 bytes, reads a 2-byte
	/// length of change entries, parses them and applies them using HeaderText and FooterText.
	/// </summary>
	private int ReadFormatBlock(int offset, CellFormat7 format, int expectedLength)
	{
		if (offset >= Data.Length)
		{
			return offset;
		}
		int position = offset;
		int start = position;
		position = ReadFormatData(Data, position, format, RecordLength);
		int length = position - start;
		if (expectedLength == length)
		{
			return position;
		}
		position += 6;
		length = BitConverter.ToUInt16(Data, position);
		position += 2;
		FormatChangeList changes = new FormatChangeList();
		position = ReadFormatEntries(changes, Data, position, length);
		changes.ApplyChanges(format, HeaderText, FooterText);
		return position;
	}

	/// <summary>
	/// The block starts with a 2-byte length and a 4-byte prefix; a zero length returns offset + 6.
	/// When change entries were parsed, the result is forced to start + 4 + total, so offset 18
	/// with total 40 returns 62 whatever the parsers consumed.
	/// </summary>
	private int ReadFormatBlock(int offset, CellFormat7 format)
	{
		int position = offset;
		int remaining = BitConverter.ToUInt16(Data, position);
		int total = remaining;
		int start = position;
		position += 4;
		if (remaining == 0)
		{
			position += 2;
			return position;
		}
		int formatStart = position;
		position = ReadFormatData(Data, position, format, RecordLength);
		remaining -= position - formatStart;
		if (remaining == 0)
		{
			return position;
		}
		position += 6;
		remaining = BitConverter.ToUInt16(Data, position);
		position += 2;
		FormatChangeList changes = new FormatChangeList();
		position = ReadFormatEntries(changes, Data, position, remaining);
		changes.ApplyChanges(format, HeaderText, FooterText);
		if (start + 4 + total != position)
		{
			position = start + 4 + total;
		}
		return position;
	}

	/// <summary>
	/// The color comes from byte 13, and a format block follows at byte 18. The two lengths at 14
	/// and 16 size two blocks that follow it; each nonzero block is copied with its length in
	/// front. A length-prefixed block is then skipped, followed by a flag byte and a ushort.
	/// </summary>
	private void ReadCondition(EofTrackingReader br, Cell4 query)
	{
		ReadRecordData(br, 18);
		query.arpt = ColorConverter.sxe(Data[13]);
		int offset = 18;
		offset = ReadFormatBlock(offset, query.arqy());
		int length = BitConverter.ToUInt16(Data, 14);
		if (length != 0)
		{
			byte[] array = new byte[length + 2];
			Buffer.BlockCopy(BitConverter.GetBytes(length), 0, array, 0, 2);
			Buffer.BlockCopy(Data, offset, array, 2, length);
			query.arqj(array);
		}
		offset += length;
		length = BitConverter.ToUInt16(Data, 16);
		if (length != 0)
		{
			byte[] array2 = new byte[length + 2];
			Buffer.BlockCopy(BitConverter.GetBytes(length), 0, array2, 0, 2);
			Buffer.BlockCopy(Data, offset, array2, 2, length);
			query.arqk(array2);
		}
		offset += length;
		length = BitConverter.ToUInt16(Data, offset);
		offset += 2 + length;
		query.arqu((Data[offset] & 2) != 0);
		offset++;
		query.arqb = BitConverter.ToUInt16(Data, offset);
		offset += 2;
		// The owner's Revision is kept above every arqb seen: arqb 5 with Revision 3 raises
		// Revision to 6.
		if (query.arqb >= query.arps.owner.Revision)
		{
			query.arps.owner.Revision = query.arqb + 1;
		}
		// Only codes 1 and 2 set arpu; other values leave it unchanged.
		switch (Data[12])
		{
		case 1:
			query.arpu = CellKind7.CellValue;
			break;
		case 2:
			query.arpu = CellKind7.Expression;
			break;
		}
		length = BitConverter.ToUInt16(Data, offset);
		offset += 2;
		ApplyRecord(query, length, offset, true, Data[12]);
	}
}
