/*
 * Reads a workbook stream record by record. ProcessRecords picks the order in which per-sheet
 * blocks are visited: it either jumps to the stored stream offsets in amad for the indices alze
 * supplies, or walks the stream in order. For each block, ProcessCurrentRecord takes flags from
 * Evaluator into alzd and hands the block to DispatchRecords. DispatchRecords reads a 16-bit
 * record type, switches on it and stores decoded values on the current sheet, its aiga() object,
 * calcState or header; records whose alzd bit is clear are passed to ambq instead. SeekToRow,
 * AdvanceToRow and ResetCaches share amap, amar, amas and FormatSlots as a row cursor.
 */
using System;

internal partial class BiffRecordReader : RecordReaderBase2
{
	/// <summary>
	/// When bit 1048576 of alzd is clear, the body goes to ambq and nothing is stored. While amal
	/// is false, the call fills the existing bslp[0] and sets amal, so bslp must already hold one
	/// element. Every later call appends a new ExtendedRecord2. Fields come from Data at fixed
	/// offsets: four ushorts at 0 to 6, option bits in byte 8, and ushorts at 10, 12 and 16; bytes
	/// 14 and 15 are not read.
	/// </summary>
	internal virtual void ReadPageSetup(EofTrackingReader reader)
	{
		if ((this.alzd & (RecordFlags)1048576) == 0)
		{
			this.ambq(reader);
			return;
		}
		ExtendedRecord2 record;
		if (this.amal)
		{
			record = new ExtendedRecord2();
			this.Context.GetSettings().bslp.Add(record);
		}
		else
		{
			record = this.Context.GetSettings().bslp[0];
			this.amal = true;
		}
		this.amaz(reader, 18);
		record.cbwz = BitConverter.ToUInt16(this.Data, 0);
		record.cbwy = BitConverter.ToUInt16(this.Data, 2);
		record.cbwx = BitConverter.ToUInt16(this.Data, 4);
		record.cbww = BitConverter.ToUInt16(this.Data, 6);
		// Bit 1 only ever sets cbwt, never clears it; bits 2, 8, 16 and 32 become booleans, and
		// bit 4 is ignored. Example: options 11 gives cbwt 1, cbxc true, cbxd true, cbxe false and
		// cbxa false.
		byte options = this.Data[8];
		byte bit = (byte)(options & 1);
		if (bit != 0)
		{
			record.cbwt = (FillStyle2)1;
		}
		bit = (byte)(options & 2);
		record.cbxc = (bit != 0);
		bit = (byte)(options & 8);
		record.cbxd = (bit != 0);
		bit = (byte)(options & 16);
		record.cbxe = (bit != 0);
		bit = (byte)(options & 32);
		record.cbxa = (bit != 0);
		record.cbwu = BitConverter.ToUInt16(this.Data, 10);
		record.cbwv = BitConverter.ToUInt16(this.Data, 12);
		record.cbxb = BitConverter.ToUInt16(this.Data, 16);
	}

	/// <summary>
	/// Runs only when bit 16777216 of alzd is set, and only updates the last NameEntry in bcvx();
	/// with no entries the body is read and dropped. The name length comes from offset 12 and the
	/// text length from offset 14; a text length of zero leaves the entry unchanged.
	/// </summary>
	private void ReadStringRecord(EofTrackingReader reader)
	{
		if ((this.alzd & (RecordFlags)16777216) == 0)
		{
			this.ambq(reader);
			return;
		}
		this.amaz(reader, 16);
		NameEntry entry = null;
		if (this.Workbook.bcvx().Count > 0)
		{
			entry = this.Workbook.bcvx()[this.Workbook.bcvx().Count - 1];
		}
		else
		{
			return;
		}
		int nameLength = (int)BitConverter.ToUInt16(this.Data, 12);
		int textLength = (int)BitConverter.ToUInt16(this.Data, 14);
		if (textLength == 0)
		{
			return;
		}
		int offset = 0;
		// Byte 16 flags the name width: zero means one byte per character, anything else two. The
		// offset skips that flag and the name, so nameLength 5 with flag 1 gives 17 + 10 = 27.
		if (this.Data[16] == 0)
		{
			offset = 17 + nameLength;
		}
		else
		{
			offset = 17 + nameLength * 2;
		}
		// The byte at offset is a second width flag. Zero reads textLength ASCII bytes; otherwise
		// textLength UTF-16 characters (textLength * 2 bytes) are read, starting at offset + 1.
		if (this.Data[offset] == 0)
		{
			entry.bjdt(System.Text.Encoding.ASCII.GetString(this.Data, offset + 1, textLength));
			return;
		}
		entry.bjdt(System.Text.Encoding.Unicode.GetString(this.Data, offset + 1, textLength * 2));
	}

	/// <summary>
	/// The first pass handles the record whose type the caller already read, and the loop then
	/// continues while the next type is 24. Reading that next type consumes two bytes, so the final
	/// seek back by 2 lets DispatchRecords read the non-24 type again.
	/// </summary>
	private void ReadContinuedRecords(EofTrackingReader reader)
	{
		do
		{
			if ((this.alzd & (RecordFlags)16777216) != 0)
			{
				this.amaz(reader, 14);
				this.ReadFormulaResult();
			}
			else
			{
				this.ambq(reader);
			}
			this.RecordType = reader.ReadUInt16(this.ReadBuffer);
		} while (this.RecordType == 24);
		reader.SeekRelative(-2);
	}

	/// <summary>
	/// Builds one NameEntry from Data and always adds it to bcvx() at the end. The fixed part
	/// holds: ushort 0 as rrh, byte 2 passed to bjdq, byte 3 as name length, ushort 4 as formula
	/// length, ushort 8 as rrk, and bytes 10 to 13 as four trailing string lengths. Variable data
	/// starts at offset 14.
	/// </summary>
	private void ReadFormulaResult()
	{
		NameEntry entry = new NameEntry(this.Workbook);
		entry.bjdg.rrh = (int)BitConverter.ToUInt16(this.Data, 0);
		entry.bjdq(this.Data[2]);
		entry.bjdg.rrk = (int)BitConverter.ToUInt16(this.Data, 8);
		this.ambf();
		int offset = 14;
		byte nameLength = this.Data[3];
		// On this path abmc() gives how many bytes to skip. The last skipped byte becomes bjdn,
		// and NameEntry.bjds turns it into the name text.
		if ((int)entry.bjeo() == 0)
		{
			offset += this.abmc();
			entry.bjdn = this.Data[offset - 1];
			entry.bjdg.rrj = NameEntry.bjds(this.Data[offset - 1]);
			if (this.alza < 8)
			{
				if (nameLength > 1)
				{
					// alzx[0] is the cursor lzx reads from and advances, so it is set before the
					// call and read back after it.
					this.alzx[0] = offset;
					string text = this.lzx((int)(nameLength - 1));
					entry.bjdg.rrj = text;
					offset = this.alzx[0];
				}
			}
			// If no text was produced, the name becomes a pooled string followed by the number in
			// bjdn.
			if (entry.bjdg.rrj == null)
			{
				entry.bjdg.rrj = StringPool.Lookup(-188245530) + entry.bjdn;
			}
		}
		else
		{
			// The name is read from offset 14. If it contains a space, every occurrence of the
			// pooled string is removed. When bjeb then finds an index other than -1, the entry is
			// switched to that index: bjdn is set, the text comes from bjds, and bjdq gets 0.
			this.alzx[0] = 14;
			string text = this.lzx((int)nameLength);
			offset = this.alzx[0];
			if (text != null && text.IndexOf(' ') != -1)
			{
				text = text.Replace(StringPool.Lookup(-187746057), string.Empty);
			}
			entry.bjdg.rrj = text;
			if (entry.bjdg.rrj != null)
			{
				int builtInIndex = NameEntry.bjeb(entry.bjdg.rrj);
				if (builtInIndex != -1)
				{
					entry.bjdn = (byte)builtInIndex;
					entry.bjdg.rrj = NameEntry.bjds(entry.bjdn);
					entry.bjdq((dvb)0);
				}
			}
		}
		int formulaLength = (int)BitConverter.ToUInt16(this.Data, 4);
		// When bytes 10 to 13 sum to zero there are no trailing strings. rri is then a 2-byte
		// length prefix, copied from Data[4..5], followed by the formula bytes, and the result
		// goes through lzx. If bjdn is 1 and the remaining length differs from formulaLength, the
		// last formulaLength bytes before GetDataEnd() are used. Otherwise everything from offset
		// to the end of Data is used: Data.Length 30 with offset 20 gives a 12-byte rri.
		if (this.Data[10] + this.Data[11] + this.Data[12] + this.Data[13] == 0)
		{
			if (formulaLength != 0)
			{
				if ((int)entry.bjdn == 1 && formulaLength != (int)this.Data.Length - offset)
				{
					offset = this.GetDataEnd() - formulaLength;
					entry.bjdg.rri = new byte[formulaLength + 2];
					Array.Copy(this.Data, 4, entry.bjdg.rri, 0, 2);
					Array.Copy(this.Data, offset, entry.bjdg.rri, 2, entry.bjdg.rri.Length - 2);
					offset += entry.bjdg.rri.Length - 2;
					entry.bjdg.rri = this.lzx(entry.bjdg.rri);
				}
				else
				{
					entry.bjdg.rri = new byte[this.Data.Length - offset + 2];
					Array.Copy(this.Data, 4, entry.bjdg.rri, 0, 2);
					Array.Copy(this.Data, offset, entry.bjdg.rri, 2, entry.bjdg.rri.Length - 2);
					entry.bjdg.rri = this.lzx(entry.bjdg.rri);
				}
			}
		}
		else
		{
			if (formulaLength != 0)
			{
				// A formula that would run past RecordLength is not copied, and offset jumps to
				// RecordLength, which also skips the trailing strings below.
				if (offset + formulaLength > (int)this.RecordLength)
				{
					offset = (int)this.RecordLength;
				}
				else
				{
					entry.bjdg.rri = new byte[formulaLength + 2];
					Array.Copy(this.Data, 4, entry.bjdg.rri, 0, 2);
					Array.Copy(this.Data, offset, entry.bjdg.rri, 2, entry.bjdg.rri.Length - 2);
					offset += entry.bjdg.rri.Length - 2;
					entry.bjdg.rri = this.lzx(entry.bjdg.rri);
				}
			}
			// Each non-zero length in bytes 10, 11, 12 and 13 reads one string, in that order,
			// from the shared cursor and passes it to bjdq, bjdr, bjds or bjdx.
			if (offset < (int)this.RecordLength)
			{
				this.alzx[0] = offset;
				if (this.Data[10] != 0)
				{
					entry.bjdq(this.lzx((int)this.Data[10]));
				}
				if (this.Data[11] != 0)
				{
					entry.bjdr(this.lzx((int)this.Data[11]));
				}
				if (this.Data[12] != 0)
				{
					entry.bjds(this.lzx((int)this.Data[12]));
				}
				if (this.Data[13] != 0)
				{
					entry.bjdx(this.lzx((int)this.Data[13]));
				}
			}
		}
		// While alze is tracking, the name is checked against the worksheets. A non-null message
		// is sent as an ErrorRecord of kind 3. A non-null reply from auvk replaces the name text;
		// since it is cast with as, a non-string reply sets the text to null.
		if (this.alze.IsTracking())
		{
			string message = NameEntry.bjdq(entry.bjed(), this.Context.GetWorksheets());
			if (message != null)
			{
				ErrorRecord error = new ErrorRecord((ErrorKind2)3, message);
				error.auvf = entry.bjed();
				this.Context.Settings.bspu().xfy(error);
				object result = error.auvk();
				if (result != null)
				{
					entry.bjdg.rrj = (result as string);
				}
			}
		}
		this.Workbook.bcvx().btys(entry, false);
	}

	/// <summary>
	/// Fast path: if alze lists indices and no listed index below amad's count has a negative
	/// stored offset, only those sheets are processed. They run in the listed order, each after a
	/// seek to its offset, and indices at or above the count are skipped. A negative offset
	/// anywhere in the list sends control to the full scan below.
	/// </summary>
	internal void ProcessRecords(EofTrackingReader reader)
	{
		if (this.alze != null)
		{
			int[] indices = this.alze.GetCollection().GetIndices();
			if (indices != null)
			{
				bool allKnown = true;
				int count = this.amad.GetCount();
				foreach (int index in indices)
				{
					if (index < count && this.amad[index] < 0)
					{
						allKnown = false;
						break;
					}
				}
				if (allKnown)
				{
					foreach (int index in indices)
					{
						if (index < count)
						{
							reader.baseStream.Position = (long)this.amad[index];
							this.CurrentCell = this.Workbook[index];
							this.ProcessCurrentRecord(reader);
						}
					}
					return;
				}
			}
		}
		// Full scan, with one processed bit per workbook item. The scan stops once the position
		// passes the stream length minus 12, or when every bit is set.
		BitArrayBase processed = BitArrayBase.bglq(this.Workbook.Count);
		int sheetIndex = 0;
		int limit = (int)reader.baseStream.Length - 12;
		while (sheetIndex < processed.GetLength())
		{
			int position = (int)reader.GetPosition();
			if (position > limit)
			{
				return;
			}
			// Moves sheetIndex past items that were already processed, possibly out of order in
			// the search below.
			if (processed[sheetIndex])
			{
				sheetIndex++;
				while (sheetIndex < processed.GetLength() && processed[sheetIndex])
				{
					sheetIndex++;
				}
				if (sheetIndex == processed.GetLength())
				{
					return;
				}
			}
			// If the stream is not at the offset stored for sheetIndex, any sheet whose offset
			// matches the position is processed instead, and continue retries the same sheetIndex.
			// Example: amad {100, 500} with sheetIndex 0 at position 500 processes sheet 1 first.
			// If nothing matches, the block at the position is treated as sheetIndex.
			if (sheetIndex < this.amad.GetCount() && this.amad[sheetIndex] != position)
			{
				bool found = false;
				for (int i = this.amad.GetCount() - 1; i > -1; i--)
				{
					if (this.amad[i] == position)
					{
						found = true;
						processed[i] = true;
						this.CurrentCell = this.Workbook[i];
						this.ProcessCurrentRecord(reader);
						break;
					}
				}
				if (found)
				{
					continue;
				}
			}
			processed[sheetIndex] = true;
			this.CurrentCell = this.Workbook[sheetIndex];
			this.ProcessCurrentRecord(reader);
			sheetIndex++;
		}
	}

	/// <summary>
	/// StyleState is cleared for each sheet, and cancellation is checked before any reading. When
	/// no bit of mask 403701759 is set in alzd, the block is passed over with amay(10, reader)
	/// followed by a 2-byte seek.
	/// </summary>
	private void ProcessCurrentRecord(EofTrackingReader reader)
	{
		this.StyleState = null;
		this.Workbook.bcwg().CancellationChecker.zne();
		this.Evaluator.Apply(this.CurrentCell);
		this.alzd = this.Evaluator.GetTarget();
		if ((this.alzd & (RecordFlags)403701759) == 0)
		{
			this.amay(10, reader);
			reader.SeekRelative(2);
			return;
		}
		this.axwc = this.CurrentCell.opj();
		this.pendingFlush = false;
		// For state 2, the seek back by 2 leaves the type for the chart reader to read again. With
		// bit 256 a ChartItem is registered and read by fpq when alza is 8, otherwise by clp.
		// Without that bit, the state is set to 1 and the block is passed over like an unwanted
		// sheet.
		if (this.CurrentCell.opn() == (SheetState)2)
		{
			this.amay(2057, reader);
			reader.SeekRelative(-2);
			if ((this.alzd & (RecordFlags)256) != 0)
			{
				ChartItem chart = new ChartItem(this.CurrentCell);
				this.CurrentCell.orc().apvg(chart);
				if (this.alza == 8)
				{
					new fpq(this, reader, this.Workbook, this.CurrentCell, chart).bapp();
					return;
				}
				new clp(this, reader, this.Workbook, this.CurrentCell, chart).bapp();
				return;
			}
			else
			{
				this.CurrentCell.opc((SheetState)1);
				this.amay(10, reader);
				reader.SeekRelative(2);
			}
		}
		else
		{
			// pendingFlush is consumed by the first type 520 record, which then calls axwx once
			// for this sheet.
			if (this.axvv)
			{
				this.axwc.aifk(128, 128, 16);
				this.pendingFlush = true;
			}
			else
			{
				this.axwc.aifk(4096, 4096, 64);
			}
			this.DispatchRecords(reader);
			this.axwy();
		}
	}

	private void DispatchRecords(EofTrackingReader reader)
	{
		// cellIndexes holds 256 entries, each starting at 15, and is shared by the type 125 and
		// 190 handlers. bindingPending makes the binder get applied at most once, at the first
		// type 236 or at type 10.
		HeaderInfo header = this.axwc.aifb.opt();
		bool bindingPending = true;
		this.amaa = 0;
		ushort[] cellIndexes = new ushort[256];
		for (int i = 0; i < cellIndexes.Length; i++)
		{
			cellIndexes[i] = 15;
		}
		this.alqu(this.axwc, this.alzd);
		// The row cursor is reset before any cell record is read, so SeekToRow starts with no
		// slots.
		this.ResetCaches();
		this.amaq = false;
		this.alzo = new System.Collections.Hashtable();
		bool zoomRead = false;
		CalcState calcState = this.Context.Settings.bslc;
		while (true)
		{
			// Each pass reads only the 2-byte type, and every handler consumes the rest. The loop
			// ends at type 10, when TryHandleRecord returns true, or at end of stream in the
			// default case.
			this.RecordType = reader.ReadUInt16(this.ReadBuffer);
			switch (this.RecordType)
			{
				case 2057:
					this.amaz(reader, 0);
					// amaz with 0 reads the whole body; byte 13 goes to aman when present,
					// otherwise aman is 0.
					this.aman = ((this.Data.Length > 13) ? ((int)this.Data[13]) : 0);
					break;
				case 66:
					this.ambg(reader);
					break;
				case 12:
					this.amaz(reader, 2);
					calcState.cahm((int)BitConverter.ToUInt16(this.Data, 0));
					break;
				case 13:
					this.amaz(reader, 2);
					// Value 0 maps to mode 2, value 1 to mode 0, and any other value to mode 1.
					switch (BitConverter.ToUInt16(this.Data, 0))
					{
						case 0:
							calcState.cahm((CalcMode)2);
							break;
						case 1:
							calcState.cahm((CalcMode)0);
							break;
						default:
							calcState.cahm((CalcMode)1);
							break;
					}
					break;
				case 15:
					this.amaz(reader, 2);
					// The flag passed is true only when the stored value is 0.
					calcState.cahw((int)BitConverter.ToUInt16(this.Data, 0) == 0);
					break;
				case 16:
					this.amaz(reader, 8);
					calcState.cahm(BitConverter.ToDouble(this.Data, 0));
					break;
				case 17:
					this.amaz(reader, 2);
					calcState.cahs(this.Data[0] == 1);
					break;
				case 94:
					this.amaz(reader, 0);
					calcState.caid(true);
					break;
				case 95:
					this.amaz(reader, 2);
					calcState.cahp(this.Data[0] == 1);
					break;
				case 20:
					this.ReadHeaderFooter(reader, this.axwc.aiga(), true);
					break;
				case 21:
					this.ReadHeaderFooter(reader, this.axwc.aiga(), false);
					break;
				case 26:
					this.lzx(reader, (RangeCollection)null, this.CurrentCell.oqi());
					break;
				case 27:
					this.lzx(reader, this.CurrentCell.oqh(), (CountSource)null);
					break;
				case 28:
					this.ambn(reader);
					break;
				case 29:
					if (header.aizt == null)
					{
						header.aizt = new SheetList(this.CurrentCell.opt());
					}
					this.amay(reader, header.aizs != null, header.aizt);
					break;
				case 38:
					{
						// The four margin records share one rule: values below 0 or above 49
						// become 0. Example: 50.0 is stored as 0, while 0.75 is kept.
						this.amaz(reader, 8);
						double margin = BitConverter.ToDouble(this.Data, 0);
						if (margin < 0.0 || margin > 49.0)
						{
							margin = 0.0;
						}
						this.axwc.aiga().bmnz(margin);
						break;
					}
				case 39:
					{
						this.amaz(reader, 8);
						double margin = BitConverter.ToDouble(this.Data, 0);
						if (margin < 0.0 || margin > 49.0)
						{
							margin = 0.0;
						}
						this.axwc.aiga().bmok(margin);
						break;
					}
				case 40:
					{
						this.amaz(reader, 8);
						double margin = BitConverter.ToDouble(this.Data, 0);
						if (margin < 0.0 || margin > 49.0)
						{
							margin = 0.0;
						}
						this.axwc.aiga().bmoo(margin);
						break;
					}
				case 41:
					{
						this.amaz(reader, 8);
						double margin = BitConverter.ToDouble(this.Data, 0);
						if (margin < 0.0 || margin > 49.0)
						{
							margin = 0.0;
						}
						this.axwc.aiga().bmos(margin);
						break;
					}
				case 42:
					this.abmb(reader);
					break;
				case 43:
					this.abmc(reader);
					break;
				case 77:
					this.ambm(reader);
					break;
				case 23:
					this.ambh(reader);
					break;
				case 549:
					this.PrimaryCache = null;
					this.HandleColumnWidth(reader);
					break;
				case 85:
					this.PrimaryCache = null;
					this.HandleScaleRecord(reader);
					break;
				case 125:
					this.PrimaryCache = null;
					this.ReadCellIndexes(reader, cellIndexes);
					break;
				case 174:
					this.HandleFormulaGroup(reader);
					break;
				case 129:
					this.amaz(reader, 2);
					// Bit 16 sets state 6, and a clear bit 256 passes true to bmoa. A clear bit 64
					// or 128 turns off auba or aubb; set bits leave those two fields unchanged.
					this.CurrentCell.flags = (int)BitConverter.ToInt16(this.Data, 0);
					if ((this.CurrentCell.flags & 16) != 0)
					{
						this.CurrentCell.opc((SheetState)6);
					}
					if ((this.CurrentCell.flags & 256) == 0)
					{
						this.axwc.aiga().bmoa(true);
					}
					else
					{
						this.axwc.aiga().bmoa(false);
					}
					if ((this.CurrentCell.flags & 64) == 0)
					{
						this.CurrentCell.oru().auba = false;
					}
					if ((this.CurrentCell.flags & 128) == 0)
					{
						this.CurrentCell.oru().aubb = false;
					}
					break;
				case 131:
					// For this record and the next, either of the two bytes being non-zero passes
					// true.
					this.amaz(reader, 2);
					if (this.Data[0] == 0 && this.Data[1] == 0)
					{
						this.axwc.aiga().bmnx(false);
					}
					else
					{
						this.axwc.aiga().bmnx(true);
					}
					break;
				case 132:
					this.amaz(reader, 2);
					if (this.Data[0] == 0 && this.Data[1] == 0)
					{
						this.axwc.aiga().bmny(false);
					}
					else
					{
						this.axwc.aiga().bmny(true);
					}
					break;
				case 144:
					this.ambo(reader);
					break;
				case 153:
					{
						this.PrimaryCache = null;
						this.amaz(reader, 2);
						// With k = UnitConverter.lgi(Workbook): a raw value below 256 + k is
						// divided by 256 + k, otherwise (raw - k) / 256 is used, and negatives
						// become 0. Example with k 8: raw 200 gives about 0.758, and raw 520 gives
						// 2.0.
						ushort rawWidth = BitConverter.ToUInt16(this.Data, 0);
						double width = 0.0;
						if (256 + UnitConverter.lgi(this.Workbook) > (int)rawWidth)
						{
							width = (double)rawWidth / (256.0 + (double)UnitConverter.lgi(this.Workbook));
						}
						else
						{
							width = (double)((int)rawWidth - UnitConverter.lgi(this.Workbook)) / 256.0;
						}
						if (width < 0.0)
						{
							width = 0.0;
						}
						this.axwc.aihl().bxnp(width);
						break;
					}
				case 157:
					{
						this.amaz(reader, 0);
						// The entry is looked up by a pooled name for this sheet. If its tokens
						// are 13 bytes long with byte 2 equal to 59 and bytes 3 and 4 equal to
						// 255, those two bytes are overwritten with the first two bytes of bzou's
						// result. A non-null bjev range is then passed to bnjm.
						NameEntry filterName = this.Workbook.bcvx().btys(StringPool.Lookup(-187941207), this.CurrentCell.orp());
						if (filterName != null)
						{
							byte[] tokens = filterName.bjds();
							if (tokens.Length == 13 && tokens[2] == 59 && tokens[3] == 255 && tokens[4] == 255)
							{
								Array.Copy(BitConverter.GetBytes(this.Workbook.bcwl().bzou(this.Workbook.bcwr(), this.CurrentCell.orp())), 0, tokens, 3, 2);
							}
							CellRange4 range = filterName.bjev();
							if (range != null)
							{
								this.CurrentCell.oqn().bnjm(range);
							}
						}
						break;
					}
				case 155:
					reader.SeekRelative(2);
					break;
				case 158:
					this.amaz(reader, 0);
					this.amay(0, this.CurrentCell.oqn());
					break;
				case 2174:
					this.amdr(reader);
					break;
				case 160:
					{
						this.amaz(reader, 4);
						zoomRead = true;
						ushort numerator = BitConverter.ToUInt16(this.Data, 0);
						ushort denominator = BitConverter.ToUInt16(this.Data, 2);
						// The value is numerator * 100 / denominator in integer division, so 3/4
						// gives 75. A zero denominator stores nothing, but zoomRead is still set
						// and later reaches ApplyRecalcMode.
						if (denominator != 0)
						{
							header.ajaa((int)numerator * 100 / (int)denominator);
						}
						break;
					}
				case 161:
					if ((this.alzd & (RecordFlags)65536) == 0)
					{
						this.ambq(reader);
					}
					else
					{
						this.amaz(reader, 0);
						this.axwc.aiga().bmnr(this.Data);
						// After storing the body, the next type is peeked: 2204 is handled at
						// once, and any other type is seeked back so the loop reads it.
						this.RecordType = reader.ReadUInt16(this.ReadBuffer);
						if (this.RecordType == 2204)
						{
							this.amay(this.axwc.aiga(), reader, (byte[])null);
						}
						else
						{
							reader.SeekRelative(-2);
						}
					}
					break;
				case 176:
					this.amdu(reader);
					break;
				case 233:
					this.amds(reader);
					break;
				case 440:
					this.HandleCellComment(reader);
					break;
				case 426:
					this.amdx(reader);
					break;
				case 215:
					// Every remaining row slot is walked through AdvanceToRow with int.MaxValue,
					// and the cursor is reset before the body is skipped.
					this.Context.CancellationChecker.zne();
					this.axxa();
					this.AdvanceToRow(2147483647);
					this.ResetCaches();
					this.ambq(reader);
					break;
				case 36:
					this.SkipRecord(reader);
					break;
				case 6:
				case 1030:
					// Handled only when axwk is false and axwj or axwi is true; in any other case
					// the body is skipped.
					if (!this.axwk)
					{
						if (this.axwj || this.axwi)
						{
							this.HandleFormulaRecord(reader);
							break;
						}
					}
					this.ambq(reader);
					break;
				case 513:
					if (this.axwd)
					{
						this.HandleBlankCell(reader);
					}
					else
					{
						this.ambq(reader);
					}
					break;
				case 516:
					if (this.axwe)
					{
						this.HandleStringCell(reader);
					}
					else
					{
						this.ambq(reader);
					}
					break;
				case 214:
					if (this.axwe)
					{
						this.HandleArrayFormula(reader);
					}
					else
					{
						this.ambq(reader);
					}
					break;
				case 520:
					this.StyleState = null;
					if (this.pendingFlush)
					{
						this.pendingFlush = false;
						this.axwx(this.CurrentCell);
					}
					if (this.axwi)
					{
						this.HandleFormatRecord(reader);
					}
					else
					{
						this.ambq(reader);
					}
					break;
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 7:
					// A true result from TryHandleRecord ends dispatching for this sheet without
					// the type 10 steps.
					if (this.TryHandleRecord(reader))
					{
						return;
					}
					break;
				case 515:
					if (this.axwf)
					{
						this.HandleDoubleNumber(reader);
					}
					else
					{
						this.ambq(reader);
					}
					break;
				case 517:
					if (this.axwg || this.axwh)
					{
						this.HandleBoolErrorRecord(reader);
					}
					else
					{
						this.ambq(reader);
					}
					break;
				case 638:
					if (this.axwf)
					{
						this.HandleRkNumber(reader);
					}
					else
					{
						this.ambq(reader);
					}
					break;
				case 189:
					if (this.axwf)
					{
						this.HandleMulRkRecord(reader);
					}
					else
					{
						this.ambq(reader);
					}
					break;
				case 190:
					if (this.axwd)
					{
						this.HandleRkRow(reader, cellIndexes);
					}
					else
					{
						this.ambq(reader);
					}
					break;
				case 2146:
					this.amay(reader, (EntryItem)null);
					break;
				case 2150:
					this.amay(reader, this.CurrentCell.oqm());
					break;
				case 229:
					this.ReadColumnInfos(reader);
					break;
				case 93:
					this.ambl(reader);
					break;
				case 236:
					if (bindingPending)
					{
						if (this.alze != null && this.alze.GetBinder() != null)
						{
							this.CurrentCell.opp(this.alze.GetBinder());
						}
						bindingPending = false;
					}
					// PrimaryCache and StyleState carry over between consecutive drawing records.
					// Types 549, 85, 125 and 153 clear PrimaryCache, and type 520 clears
					// StyleState. The first drawing record after a clear creates a ColumnMap with
					// 255 and resets the default color; later ones restore the saved objects.
					if ((this.alzd & (RecordFlags)402653952) != 0)
					{
						if (this.PrimaryCache == null)
						{
							this.PrimaryCache = new ColumnMap(this.axwc, 255);
						}
						else
						{
							this.axwc.aies = this.PrimaryCache;
						}
						if (this.StyleState == null)
						{
							this.axwc.aify().bigi(default(ColorValue));
							this.StyleState = this.axwc.aify().bigd;
						}
						else
						{
							this.axwc.aify().bigd = this.StyleState;
						}
						DrawingRecordReader drawingReader = new DrawingRecordReader(this, reader, this.Workbook, this.CurrentCell, this.CurrentCell);
						drawingReader.anbv();
						this.amam = drawingReader.anbs;
						this.axwc.aige();
						this.axwc.aify().bigj();
					}
					else
					{
						this.HandleSheetPreamble(reader);
					}
					break;
				case 253:
					if (this.axwe)
					{
						this.HandleIntegerCell(reader);
					}
					else
					{
						this.ambq(reader);
					}
					break;
				case 65:
					// A true result from amay drops header.aizs.
					if (this.amay(reader, header.ajan()))
					{
						header.aizs = null;
					}
					break;
				case 60:
					this.ambq(reader);
					break;
				case 10:
					// After the 2-byte seek, all remaining rows are flushed and a still-pending
					// binder is applied. Then ApplyRecalcMode runs with zoomRead, and dispatching
					// for the sheet ends.
					reader.SeekRelative(2);
					this.axxa();
					this.AdvanceToRow(2147483647);
					if (bindingPending)
					{
						if (this.alze != null && this.alze.GetBinder() != null)
						{
							this.CurrentCell.opp(this.alze.GetBinder());
						}
						bindingPending = false;
					}
					this.ApplyRecalcMode(zoomRead);
					return;
				case 432:
					this.ReadRecordGroup(reader);
					break;
				case 2169:
					this.amdz(reader);
					break;
				case 2171:
					this.ReadCellRecord(reader);
					break;
				case 18:
					this.amaz(reader, 2);
					this.CurrentCell.ope().wcl(this.Data[0] == 0);
					break;
				case 221:
					this.amaz(reader, 2);
					this.CurrentCell.ope().wcp(this.Data[0] == 0);
					break;
				case 99:
					this.amaz(reader, 2);
					this.CurrentCell.ope().wcn(this.Data[0] == 0);
					break;
				case 19:
					this.amaz(reader, 0);
					if (this.RecordLength >= 2)
					{
						this.CurrentCell.ope().wbp(BitConverter.ToUInt16(this.Data, 0));
					}
					break;
				case 429:
					this.amdv(reader);
					break;
				case 434:
					{
						// The count is read as a 32-bit value at offset 14. Each of the count
						// following records has its 2-byte type skipped, then is either parsed by
						// cuu.aijj, keeping non-null results, or skipped when bit 4096 is clear.
						bool tracked = (this.alzd & (RecordFlags)4096) != 0;
						this.amaz(reader, 4);
						if (tracked)
						{
							this.CurrentCell.orr().bklg(this.Data);
						}
						int count = BitConverter.ToInt32(this.Data, 14);
						for (int j = 0; j < count; j++)
						{
							reader.SeekRelative(2);
							if (tracked)
							{
								this.amaz(reader, 0);
								cuu parser = new cuu(this.CurrentCell);
								DataValidation validation = parser.aijj(this.Data, (int)this.RecordLength);
								if (validation != null)
								{
									this.CurrentCell.orr().bklg(validation);
								}
							}
							else
							{
								this.ambq(reader);
							}
						}
						break;
					}
				case 442:
					this.amdt(reader);
					break;
				case 2151:
					this.amaz(reader, 13);
					// Only a byte-12 value of 2 is passed to wbp.
					if (this.Data[12] == 2)
					{
						this.CurrentCell.ope().wbp(this.Data);
					}
					break;
				case 2152:
					this.HandleRangeList(reader);
					break;
				case 574:
					header = this.lzx(reader, header);
					break;
				case 2187:
					this.ReadPageSetup(reader, header);
					break;
				case 2161:
					this.amaz(reader, 13);
					if (this.Data[12] == 5)
					{
						int id = BitConverter.ToInt32(this.Data, 23);
						if (id > this.Workbook.bcth)
						{
							this.Workbook.bcth = id;
						}
						this.ReadUntilEnd(reader);
					}
					else
					{
						if (this.CurrentCell.oso() == null)
						{
							this.CurrentCell.opp(new System.Collections.ArrayList());
						}
						byte[] rawRecord = new byte[this.RecordLength + 4];
						Array.Copy(BitConverter.GetBytes(this.RecordType), 0, rawRecord, 0, 2);
						Array.Copy(BitConverter.GetBytes(this.RecordLength), 0, rawRecord, 2, 2);
						Array.Copy(this.Data, 0, rawRecord, 4, this.Data.Length);
						this.CurrentCell.oso().Add(rawRecord);
					}
					break;
				case 2167:
					this.ReadFormattedCell(reader);
					break;
				case 2162:
				case 2168:
					this.ReadSheetRecord(reader);
					break;
				case 2165:
					// Bit 16384 of alzd decides whether the body is kept in oso() or skipped.
					if ((this.alzd & (RecordFlags)16384) != 0)
					{
						if (this.CurrentCell.oso() == null)
						{
							this.CurrentCell.opp(new System.Collections.ArrayList());
						}
						this.ambz(reader, (int)this.RecordType);
						this.CurrentCell.oso().Add(this.Data);
					}
					else
					{
						this.ambq(reader);
					}
					break;
				case 1048:
					this.ReadDefinedName(reader);
					break;
				case 2197:
					{
						this.amaz(reader, 13);
						SheetRangeFormatter formatter = null;
						// kind is bits 3 to 5 of byte 12, so a byte of 16 gives 2 and selects
						// oqn().bnjq(). Kind 0 selects oqx(), and any other kind reads nothing
						// further.
						int kind = this.Data[12] >> 3 & 7;
						if (kind == 2)
						{
							formatter = this.CurrentCell.oqn().bnjq();
						}
						else if (kind == 0)
						{
							formatter = this.CurrentCell.oqx();
						}
						if (formatter != null)
						{
							this.ReadRanges(formatter, reader);
						}
						break;
					}
				case 239:
					this.HandleHiddenRanges(reader);
					break;
				default:
					// Unknown types are skipped by reading their 2-byte length and seeking past
					// it. Reaching end of stream ends dispatching.
					if (reader.endOfStream)
					{
						return;
					}
					this.RecordLength = reader.ReadUInt16(this.ReadBuffer);
					reader.SeekRelative((int)this.RecordLength);
					break;
			}
		}
	}

	protected override object ReadValue(FormulaCell2 cell)
	{
		// auqm forms the high byte and auqn the low byte, so 2 and 5 give 517.
		return (int)((int)cell.auqm << 8 | cell.auqn);
	}

	protected override object ReadValue(byte[] buffer)
	{
		// Byte 3 lands in bits 8 to 15, byte 4 in bits 16 to 23 and byte 5 in the low bits; bytes
		// 1, 2 and 3 give 131331.
		return buffer[3] << 8 | buffer[4] << 16 | buffer[5];
	}

	protected override void WriteRecordHeader(byte[] buffer, int type, int length)
	{
		// The type is written as 16 bits at offset 3. The length gets one byte at offset 5, so
		// only its low 8 bits are stored.
		ValueConverter.WriteInt16(buffer, 3, (short)type);
		buffer[5] = (byte)length;
	}

	/// <summary>
	/// amap is the current row, amar the number of FormatSlots entries, amas the slot index, axwm
	/// the current slot, and axvx a scratch slot used for rows with no slot. Asking for the current
	/// row returns !axwl without moving. Forward requests use AdvanceToRow, falling back to axvx.
	/// </summary>
	internal override bool SeekToRow(int row)
	{
		this.amaq = true;
		if (this.amap == row)
		{
			return !this.axwl;
		}
		this.axxa();
		if (this.amar > 0)
		{
			if (row > this.amap)
			{
				if (!this.AdvanceToRow(row))
				{
					this.amap = row;
					this.axvx.andf = row;
					this.axwm = this.axvx;
				}
			}
			else
			{
				if (this.amas >= this.amar)
				{
					this.amas = this.amar - 1;
				}
				this.axwm = this.FormatSlots[this.amas];
				this.amap = this.axwm.andf;
				// Walks back until a slot row is at or below the target. Example: slots at rows 2,
				// 5 and 9 with amas 2 and row 4 step through 9, 5 and 2, then set amas to 1 and
				// use axvx with row 4.
				if (row < this.amap)
				{
					if (this.amas > 0)
					{
						this.amas--;
						while (true)
						{
							this.axwm = this.FormatSlots[this.amas];
							this.amap = this.axwm.andf;
							if (this.amap == row)
							{
								break;
							}
							if (this.amap < row)
							{
								this.amas++;
								this.amap = row;
								this.axvx.andf = row;
								this.axwm = this.axvx;
								break;
							}
							if (this.amas == 0)
							{
								this.amap = row;
								this.axvx.andf = row;
								this.axwm = this.axvx;
								break;
							}
							this.amas--;
						}
					}
					else
					{
						this.amap = row;
						this.axvx.andf = row;
						this.axwm = this.axvx;
					}
				}
				else
				{
					if (row > this.amap)
					{
						this.amas++;
						this.amap = row;
						this.axvx.andf = row;
						this.axwm = this.axvx;
					}
				}
			}
		}
		else
		{
			this.amap = row;
			this.axvx.andf = row;
			this.axwm = this.axvx;
		}
		// When axvv is set and bfga rejects the row, axwl is set and false returned; otherwise the
		// result is axwz().
		if (this.axvv && !this.axvw.bfga(row))
		{
			this.axwl = true;
			return false;
		}
		return this.axwz();
	}

	/// <summary>
	/// Starts at slot amas, stepping past it when it holds the current row. Rows below the target
	/// get axwz, and axxa when axwz returns true, unless axvv is set and bfga rejects the row.
	/// Returns true on an exact match and false on passing the row or running out of slots.
	/// Example: slots 2, 5 and 9 from row 2 to row 7 process 5 and return false at 9.
	/// </summary>
	private bool AdvanceToRow(int row)
	{
		if (this.amas >= this.amar)
		{
			return false;
		}
		this.axwm = this.FormatSlots[this.amas];
		if (this.axwm.andf == this.amap)
		{
			this.amas++;
			if (this.amas == this.amar)
			{
				return false;
			}
			this.axwm = this.FormatSlots[this.amas];
		}
		this.amap = this.axwm.andf;
		if (this.amap == row)
		{
			return true;
		}
		if (this.amap > row)
		{
			return false;
		}
		do
		{
			if (!this.axvv || this.axvw.bfga(this.amap))
			{
				if (this.axwz())
				{
					this.axxa();
				}
			}
			this.amas++;
			if (this.amas == this.amar)
			{
				return false;
			}
			this.axwm = this.FormatSlots[this.amas];
			this.amap = this.axwm.andf;
			if (this.amap == row)
			{
				return true;
			}
		} while (this.amap <= row);
		return false;
	}

	private void ResetCaches()
	{
		this.amar = 0;
		this.amas = 0;
		// int.MinValue keeps the same-row check in SeekToRow from matching any real row, and a
		// zero count makes SeekToRow use axvx.
		this.amap = -2147483648;
	}

	/// <summary>
	/// Used for type 36 records. The base version only passes the body to ambq, so an override
	/// changes how those records are handled.
	/// </summary>
	internal virtual void SkipRecord(EofTrackingReader reader)
	{
		this.ambq(reader);
	}
}
