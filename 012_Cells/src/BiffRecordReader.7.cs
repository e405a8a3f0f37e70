/*
 * Turns binary workbook records into conditional-format rules and loads the workbook's parts from
 * an archive. ReadRecordGroup builds rule groups and records each group's index in alzo;
 * ReadCellRecord and ApplyRecord later use that map to fill in rule kinds and extension data, with
 * ReadToken, ReadLiteral and ReadValue decoding thresholds and colors. All of them read the shared
 * Data buffer and RecordLength after each amaz call. LoadPart drives loading: LoadWorkbook finds
 * and parses the workbook stream, then attaches embedded OLE data and custom XML, and
 * ApplyProperties copies document properties onto the workbook. The Write* methods pass archive
 * streams through a PartCopier and rewind each one afterwards.
 */
using System;
using System.IO;

internal partial class BiffRecordReader : RecordReaderBase2 {

	/// <summary>
	/// Sets the rule kind (arpu) from templateType. For color scale, data bar, icon set and top-10
	/// it also creates the matching model and attaches it with arqj. Template parameters are read
	/// from offset+1. Template values not listed here, such as 6, 13 or 28, leave arpu unchanged.
	/// When hasExtension is true, a second block at offset+17 is decoded according to
	/// extensionType.
	/// </summary>
	private void ApplyRecord(Cell4 cell, int templateType, int offset, bool hasExtension, int extensionType) {
		int pos = offset;
		pos = pos + 1;
		BorderSet2 colorScale;
		CellFormatData dataBar;
		ColorScaleModel iconSet;
		int i;
		ConditionalRule ruleValue;
		int j;
		CellFormat11 top10;
		int count;
		CellColor color;
		int k;
		ConditionalRule iconValue;
		string text;
		ConditionalRule minValue, maxValue;
		switch (templateType) {
		case 0:
			// An Expression kind already on the cell is kept; any other kind becomes CellValue.
			if (cell.arpu == CellKind7.Expression) {
				break;
			}
			cell.arpu = CellKind7.CellValue;
			break;
		case 1:
			cell.arpu = CellKind7.Expression;
			break;
		case 2:
			cell.arpu = CellKind7.ColorScale;
			colorScale = new BorderSet2(cell);
			cell.arqj(colorScale);
			break;
		case 3:
			cell.arpu = CellKind7.DataBar;
			dataBar = new CellFormatData(cell);
			cell.arqj(dataBar);
			break;
		case 4:
			cell.arpu = CellKind7.IconSet;
			iconSet = new ColorScaleModel(cell);
			cell.arqj(iconSet);
			break;
		case 5:
			cell.arpu = CellKind7.Top10;
			top10 = new CellFormat11();
			cell.arqj(top10);
			// A flags byte with bit 0 clear passes true to npo, and one with bit 1 set passes true
			// to npn. For example, 0x02 gives npo(true) and npn(true). The 16-bit value after the
			// flags goes to the int overload of npn.
			top10.npo((Data[pos] & 1) == 0);
			top10.npn((Data[pos] & 2) != 0);
			top10.npn((int)(System.BitConverter.ToUInt16(Data, pos + 1)));
			break;
		case 7:
			cell.arpu = CellKind7.UniqueValues;
			break;
		case 8:
			// A text rule needs both arqm and the text taken from it to be non-null; otherwise
			// arpu is left as it was. An operator byte outside 0-3 leaves arpu unchanged but still
			// stores the text.
			if (cell.arqm() == null) {
				break;
			}
			TextCarrier carrier = new TextCarrier();
			text = carrier.amej(cell.arqm());
			if (text == null) {
				break;
			}
			switch (Data[pos]) {
			case 0:
				cell.arpu = CellKind7.ContainsText;
				break;
			case 1:
				cell.arpu = CellKind7.NotContainsText;
				break;
			case 2:
				cell.arpu = CellKind7.BeginsWith;
				break;
			case 3:
				cell.arpu = CellKind7.EndsWith;
				break;
			}
			cell.arql(text);
			break;
		case 9:
			cell.arpu = CellKind7.ContainsBlanks;
			break;
		case 10:
			cell.arpu = CellKind7.NotContainsBlanks;
			break;
		case 11:
			cell.arpu = CellKind7.ContainsErrors;
			break;
		case 12:
			cell.arpu = CellKind7.NotContainsErrors;
			break;
		case 15:
			cell.arpu = CellKind7.TimePeriod;
			// Cases 15 to 24 all set TimePeriod and differ only in the FunctionKind passed to
			// arqj.
			cell.arqj(FunctionKind.Today);
			break;
		case 16:
			cell.arpu = CellKind7.TimePeriod;
			cell.arqj(FunctionKind.Tomorrow);
			break;
		case 17:
			cell.arpu = CellKind7.TimePeriod;
			cell.arqj(FunctionKind.Yesterday);
			break;
		case 18:
			cell.arpu = CellKind7.TimePeriod;
			cell.arqj(FunctionKind.Last7Days);
			break;
		case 19:
			cell.arpu = CellKind7.TimePeriod;
			cell.arqj(FunctionKind.LastMonth);
			break;
		case 20:
			cell.arpu = CellKind7.TimePeriod;
			cell.arqj(FunctionKind.NextMonth);
			break;
		case 21:
			cell.arpu = CellKind7.TimePeriod;
			cell.arqj(FunctionKind.ThisWeek);
			break;
		case 22:
			cell.arpu = CellKind7.TimePeriod;
			cell.arqj(FunctionKind.NextWeek);
			break;
		case 23:
			cell.arpu = CellKind7.TimePeriod;
			cell.arqj(FunctionKind.LastWeek);
			break;
		case 24:
			cell.arpu = CellKind7.TimePeriod;
			cell.arqj(FunctionKind.ThisMonth);
			break;
		case 25:
			// Cases 25, 26, 29 and 30 all set AboveAverage and differ only in the flags passed to
			// caba/cabb: 25 passes true/false, 26 false/false, 29 true/true and 30 false/true.
			// Each then passes the 16-bit value at pos to the int overload of caba.
			cell.arpu = CellKind7.AboveAverage;
			cell.arrh().caba(true);
			cell.arrh().cabb(false);
			cell.arrh().caba((int)(System.BitConverter.ToUInt16(Data, pos)));
			break;
		case 26:
			cell.arpu = CellKind7.AboveAverage;
			cell.arrh().caba(false);
			cell.arrh().cabb(false);
			cell.arrh().caba((int)(System.BitConverter.ToUInt16(Data, pos)));
			break;
		case 27:
			cell.arpu = CellKind7.DuplicateValues;
			break;
		case 29:
			cell.arpu = CellKind7.AboveAverage;
			cell.arrh().caba(true);
			cell.arrh().cabb(true);
			cell.arrh().caba((int)(System.BitConverter.ToUInt16(Data, pos)));
			break;
		case 30:
			cell.arpu = CellKind7.AboveAverage;
			cell.arrh().caba(false);
			cell.arrh().cabb(true);
			cell.arrh().caba((int)(System.BitConverter.ToUInt16(Data, pos)));
			break;
		}
		// The extension block always starts 16 bytes after the template parameters, whichever
		// template case ran.
		pos = pos + 16;
		if (hasExtension) {
			switch (extensionType) {
			// An existing color scale is reused when arqz already reports ColorScale, so template
			// and extension data land on one model. The point count is at pos+3, and threshold
			// tokens begin at pos+6.
			case 3:
				colorScale = null;
				if (cell.arqz() != CellKind7.ColorScale) {
					cell.arpu = CellKind7.ColorScale;
					colorScale = new BorderSet2(cell);
					cell.arqj(colorScale);
				} else {
					colorScale = cell.arre();
				}
				count = Data[pos + 3];
				pos = pos + 6;
				// Slot mapping: index 0 goes to auvm and index 2 to auvo. Index 1 goes to auvo
				// when count is 2 and to auvn otherwise, so a two-point scale fills auvm and auvo,
				// and a three-point scale fills all three. Each token is followed by 8 bytes that
				// are skipped.
				for (i = 0; i < count; i++) {
					ruleValue = new ConditionalRule(cell);
					pos = ReadToken(pos, ruleValue);
					if (i == 0) {
						colorScale.auvm = ruleValue;
					} else if (i == 2) {
						colorScale.auvo = ruleValue;
					} else if (count == 2) {
						colorScale.auvo = ruleValue;
					} else {
						colorScale.auvn = ruleValue;
					}
					pos = pos + 8;
				}
				// Colors follow the thresholds, one per point. Each color skips 8 bytes and then
				// takes a 16-byte block read by ReadValue. They use the same slot mapping onto
				// auvp, auvq and auvr.
				for (j = 0; j < count; j++) {
					pos = pos + 8;
					color = ReadValue(Data, pos);
					pos = pos + 16;
					if (j == 0) {
						colorScale.auvp = color;
					} else if (j == 2) {
						colorScale.auvr = color;
					} else if (count == 2) {
						colorScale.auvr = color;
					} else {
						colorScale.auvq = color;
					}
				}
				break;
			case 4:
				dataBar = null;
				if (cell.arqz() != CellKind7.DataBar) {
					cell.arpu = CellKind7.DataBar;
					dataBar = new CellFormatData(cell);
					cell.arqj(dataBar);
				} else {
					dataBar = cell.arrd();
				}
				// Layout: 3 bytes skipped, then a flags byte (bit 1 clear passes true to bfwy),
				// then two single bytes for the int overloads, a 16-byte color, and the min and
				// max tokens. They are read min first but passed max to bfwy and min to bfxh.
				pos = pos + 3;
				dataBar.bfwy((Data[pos] & 2) == 0);
				pos = pos + 1;
				dataBar.bfwy((int)(Data[pos]));
				dataBar.bfxh((int)(Data[pos + 1]));
				pos = pos + 2;
				dataBar.bfxh(ReadValue(Data, pos));
				pos = pos + 16;
				minValue = new ConditionalRule(cell);
				pos = ReadToken(pos, minValue);
				maxValue = new ConditionalRule(cell);
				pos = ReadToken(pos, maxValue);
				dataBar.bfwy(maxValue);
				dataBar.bfxh(minValue);
				break;
			case 5:
				if (cell.arqz() != CellKind7.Top10) {
					cell.arpu = CellKind7.Top10;
					top10 = new CellFormat11();
					cell.arqj(top10);
				}
				// The flags byte sits 3 bytes in and is tested with the same bits as template case
				// 5. arrf() is used because top10 is only assigned when a new model is created
				// here.
				pos = pos + 2;
				pos++;
				cell.arrf().npo((Data[pos] & 1) == 0);
				cell.arrf().npn((Data[pos] & 2) != 0);
				pos++;
				cell.arrf().npn((int)(System.BitConverter.ToUInt16(Data, pos)));
				pos = pos + 2;
				break;
			case 6:
				if (cell.arqz() != CellKind7.IconSet) {
					cell.arpu = CellKind7.IconSet;
					iconSet = new ColorScaleModel(cell);
					cell.arqj(iconSet);
				}
				// Layout: the icon count at pos+3, then a palette byte mapped through
				// ColorConverter.sxf, then a flags byte (bit 0 clear turns auto scale on, bit 2
				// shows values). Each icon then has a threshold token and one flag byte, and the
				// cursor moves 5 bytes from that flag byte.
				pos = pos + 3;
				count = Data[pos];
				pos++;
				cell.arrc().SetPaletteRaw(ColorConverter.sxf((int)Data[pos]));
				pos++;
				cell.arrc().SetAutoScale((Data[pos] & 1) == 0);
				cell.arrc().ShowValues = ((Data[pos] & 4) != 0);
				pos++;
				for (k = 0; k < count; k++) {
					iconValue = new ConditionalRule(cell);
					// Each rule is added to the gradient before its token is read, so it is added
					// even if ReadToken consumes nothing.
					cell.arrc().GetGradient().advg(iconValue);
					pos = ReadToken(pos, iconValue);
					iconValue.aydo((int)(Data[pos]) == 1);
					pos = pos + 5;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Decodes a 16-byte color block. Byte 0 selects the model. Indexed and theme colors take the
	/// int32 at +4. RGB takes red, green and blue from +4..+6 and alpha from +7; for example, 10 20
	/// 30 FF gives FromArgb(255, 0x10, 0x20, 0x30). The double at +8 is passed to anii except for
	/// model 4, which returns at once. Unknown model bytes keep the Automatic default and still
	/// read the double.
	/// </summary>
	private CellColor ReadValue(byte[] data, int offset) {
		CellColor result = new CellColor(false);
		ColorModel model = ColorModel.Automatic;
		switch (data[offset]) {
		case 0:
			model = ColorModel.Automatic;
			break;
		case 1:
			model = ColorModel.Indexed;
			result.anii(model, System.BitConverter.ToInt32(data, offset + 4));
			break;
		case 2:
			model = ColorModel.Rgb;
			result.anii(ColorModel.Rgb, System.Drawing.Color.FromArgb((int)(Data[offset + 7]), (int)(Data[offset + 4]), (int)(Data[offset + 5]), (int)(Data[offset + 6])).ToArgb());
			break;
		case 3:
			model = ColorModel.Theme;
			result.anii(model, System.BitConverter.ToInt32(data, offset + 4));
			break;
		case 4:
			return result;
		}
		result.anii(System.BitConverter.ToDouble(data, offset + 8));
		return result;
	}

	/// <summary>
	/// Returns the position after the threshold token at offset. Types 1, 4, 5 and 7 carry a
	/// literal read by ReadLiteral, and Min and Max take 3 bytes in total. Type 6 and unknown bytes
	/// set no type and return offset unchanged, so they consume nothing.
	/// </summary>
	private int ReadToken(int offset, ConditionalRule rule) {
		int n = offset;
		switch (Data[n]) {
		default:
			return n;
		case 1:
			rule.aydo(BorderStyle6.Number);
			return ReadLiteral(n + 1, rule);
		case 2:
			rule.aydo(BorderStyle6.Min);
			return n + 3;
		case 3:
			rule.aydo(BorderStyle6.Max);
			return n + 3;
		case 4:
			rule.aydo(BorderStyle6.Percent);
			return ReadLiteral(n + 1, rule);
		case 5:
			rule.aydo(BorderStyle6.Percentile);
			return ReadLiteral(n + 1, rule);
		case 7:
			rule.aydo(BorderStyle6.Formula);
			return ReadLiteral(n + 1, rule);
		case 6:
			return n;
		}
	}

	/// <summary>
	/// A non-zero 16-bit length means a formula: length+2 bytes, prefix included, are copied and
	/// stored. For example, length 5 copies 7 bytes and returns offset+7. A zero length means a
	/// number: the double at offset+2 is stored and 10 bytes are consumed.
	/// </summary>
	private int ReadLiteral(int offset, ConditionalRule rule) {
		if (System.BitConverter.ToUInt16(Data, offset) != 0) {
			byte[] array = new byte[System.BitConverter.ToUInt16(Data, offset) + 2];
			System.Array.Copy(Data, offset, array, 0, array.Length);
			rule.aydo(array);
			return offset + array.Length;
		}
		rule.aydo(System.BitConverter.ToDouble(Data, offset + 2));
		return offset + 10;
	}

	/// <summary>
	/// Skips the record when conditional formats are not requested. The ID at offset 16 is looked
	/// up in alzo, which ReadRecordGroup fills; an unmapped ID drops the record.
	/// </summary>
	private void ReadCellRecord(EofTrackingReader reader) {
		if ((alzd & RecordFlags.ConditionalFormats) == 0) {
			ambq(reader);
			return;
		}
		amaz(reader, 2);
		int n = System.BitConverter.ToUInt16(Data, 16);
		if (alzo[n] == null) {
			return;
		}
		n = (int)(alzo[n]);
		RangeGroup group = CurrentCell.osm()[n];
		if (Data[12] == 0) {
			int pos = 18;
			int index = BitConverter.ToUInt16(this.Data, pos);
			// An index outside the group's entries is ignored, not treated as an error.
			if (index < 0 || index >= group.EntryCount()) {
				return;
			}
			pos += 2;
			Cell4 cell = group[index];
			cell.arpt = ColorConverter.sxe(Data[pos]);
			pos++;
			int templateType = Data[pos];
			pos++;
			cell.arqb = System.BitConverter.ToUInt16(Data, pos);
			// Keeps the owner's Revision above every arqb read, so values later taken from it
			// exceed all loaded ones.
			if (cell.arqb >= group.owner.Revision) {
				group.owner.Revision = cell.arqb + 1;
			}
			pos += 2;
			cell.arqu((Data[pos] & 2) != 0);
			// A non-zero byte at pos+1 means a token follows at pos+2 and is read into arqy. In
			// either case ApplyRecord then starts from the position reached.
			if (Data[pos + 1] != 0) {
				pos += 2;
				pos = ReadToken(pos, cell.arqy());
			} else {
				pos += 2;
			}
			ApplyRecord(cell, templateType, pos, false, 0);
		} else {
			// Peeks at the next record type. Anything other than 2170 is rewound 2 bytes so the
			// next read sees it again; 2170 becomes a new rule appended to the group.
			RecordType = reader.ReadUInt16(ReadBuffer);
			if (RecordType != 2170) {
				reader.SeekRelative(-2);
			} else {
				Cell4 newCell = new Cell4(group);
				amay(reader, newCell);
				group.PushEntry(newCell);
			}
		}
	}

	/// <summary>
	/// The first record starts a group. Records of type 432 start further groups and 433 records
	/// add rules to the current group. The first record of any other type ends the loop and is
	/// rewound so it can be read again.
	/// </summary>
	private void ReadRecordGroup(EofTrackingReader reader) {
		if ((alzd & RecordFlags.ConditionalFormats) == 0) {
			ambq(reader);
			return;
		}
		amaz(reader, 2);
		CellRowCollection rows = CurrentCell.osm();
		int n = rows.AddBlankRow();
		RangeGroup group = rows[n];
		group.LoadSpans(Data, RecordLength);
		// Groups are keyed by the 16-bit value at offset 2 shifted right by one; for example, 6
		// maps to key 3. ReadCellRecord later resolves its IDs through this key.
		alzo[System.BitConverter.ToUInt16(Data, 2) >> 1] = n;
		bool reading = true;
		Cell4 cell;
		while (reading) {
			RecordType = reader.ReadUInt16(ReadBuffer);
			switch (RecordType) {
			case 432:
				amaz(reader, 0);
				n = rows.AddBlankRow();
				group = rows[n];
				group.LoadSpans(Data, RecordLength);
				alzo[System.BitConverter.ToUInt16(Data, 2) >> 1] = n;
				break;
			case 433:
				amaz(reader, 0);
				cell = new Cell4(group);
				ReadFormatHeader(cell);
				// Each new rule takes the collection's current Revision, and the counter then
				// moves on, so rules get increasing values in read order.
				cell.arqb = rows.Revision;
				rows.Revision++;
				cell.arqu(true);
				group.PushEntry(cell);
				break;
			default:
				reading = false;
				break;
			}
		}
		reader.SeekRelative(-2);
	}

	/// <summary>
	/// Data[0] selects CellValue or Expression, and Data[1] selects the operator (0-8). Other byte
	/// values leave those settings as they were. The first formula's length is at offset 2 and the
	/// second's at offset 4; amay parses from offset 6 into arqy and returns where the formula
	/// bytes start.
	/// </summary>
	internal void ReadFormatHeader(Cell4 cell) {
		switch (Data[0]) {
		case 1:
			cell.arqj(CellKind7.CellValue);
			break;
		case 2:
			cell.arqj(CellKind7.Expression);
			break;
		}
		switch (Data[1]) {
		case 0:
			cell.arpt = ArgumentKind.None;
			break;
		case 1:
			cell.arpt = ArgumentKind.Between;
			break;
		case 2:
			cell.arpt = ArgumentKind.NotBetween;
			break;
		case 3:
			cell.arpt = ArgumentKind.Equal;
			break;
		case 4:
			cell.arpt = ArgumentKind.NotEqual;
			break;
		case 5:
			cell.arpt = ArgumentKind.GreaterThan;
			break;
		case 6:
			cell.arpt = ArgumentKind.LessThan;
			break;
		case 7:
			cell.arpt = ArgumentKind.GreaterOrEqual;
			break;
		case 8:
			cell.arpt = ArgumentKind.LessOrEqual;
			break;
		}
		int length = System.BitConverter.ToInt16(Data, 2);
		int pos = amay(Data, 6, cell.arqy(), RecordLength);
		// A negative length, a failed parse or a formula running past RecordLength stops decoding
		// without storing anything.
		if (length < 0 || pos < 0 || pos + length > RecordLength) {
			return;
		}
		byte[] array = new byte[length + 2];
		// Only the first two bytes of the 4-byte int are copied as the length prefix, matching the
		// layout ReadLiteral expects; on little-endian machines these are the low 16 bits.
		System.Array.Copy(System.BitConverter.GetBytes(length), 0, array, 0, 2);
		System.Array.Copy(Data, pos, array, 2, length);
		cell.arqj(array);
		// Only the two range operators carry a second formula, which starts right after the first.
		if (cell.arpt == ArgumentKind.Between || cell.arpt == ArgumentKind.NotBetween) {
			pos += length;
			length = System.BitConverter.ToInt16(Data, 4);
			if (length < 0 || pos + length > RecordLength) {
				return;
			}
			array = new byte[length + 2];
			System.Array.Copy(System.BitConverter.GetBytes(length), 0, array, 0, 2);
			System.Array.Copy(Data, pos, array, 2, length);
			cell.arqk(array);
		}
	}

	/// <summary>
	/// Fills bounds from a 9-byte record, taking four 16-bit values and one byte. It returns true
	/// only when aksj() reports more than 16383.
	/// </summary>
	private bool ReadDimensions(EofTrackingReader reader, BorderSet bounds) {
		bool result = false;
		amaz(reader, 9);
		bounds.aksk(BitConverter.ToUInt16(Data, 2));
		bounds.aksl(BitConverter.ToUInt16(Data, 0));
		bounds.aksi(BitConverter.ToUInt16(Data, 4));
		bounds.aksj(BitConverter.ToUInt16(Data, 6));
		bounds.akse(Data[8]);
		if (bounds.aksj() > 16383) {
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Reads a count and then 8-byte entries from offset 2. Reading stops early when an entry would
	/// pass RecordLength; for example, with RecordLength 20 and count 3, the entries at 2 and 10
	/// are read and the one at 18 is dropped.
	/// </summary>
	private void ReadColumnInfos(EofTrackingReader reader) {
		if ((alzd & RecordFlags.CellRanges) == 0) {
			ambq(reader);
			return;
		}
		amaz(reader, 2);
		ushort count = System.BitConverter.ToUInt16(Data, 0);
		CellRangeCollection ranges = axwc.aiff;
		int pos = 2;
		for (int i = 0; i < count; i++) {
			if (pos + 8 > RecordLength) {
				break;
			}
			CellRange6 range = default(CellRange6);
			range.bhlw = System.BitConverter.ToUInt16(Data, pos);
			range.bhlx = System.BitConverter.ToUInt16(Data, pos + 2);
			range.bhly = Data[pos + 4];
			range.bhlz = Data[pos + 6];
			ranges.Append(range);
			pos += 8;
		}
	}

	/// <summary>
	/// Tries two stream names in turn and removes from the archive whichever one was tried last.
	/// Failing both, a third stream is accepted only if its first six bytes match a fixed
	/// signature; it is then removed and rewound to its start. Otherwise the method returns null.
	/// </summary>
	internal static System.IO.MemoryStream GetWorkbookStream(Archive archive) {
		System.IO.MemoryStream memoryStream = archive.zvl().GetStream(StringPool.Lookup(-187746995));
		if (memoryStream == null) {
			memoryStream = archive.zvl().GetStream(StringPool.Lookup(-187746990));
			archive.zvl().Remove(StringPool.Lookup(-187746990));
		} else {
			archive.zvl().Remove(StringPool.Lookup(-187746995));
		}
		if (memoryStream == null) {
			memoryStream = archive.zvl().GetStream(StringPool.Lookup(-187747037));
			if (memoryStream != null) {
				byte[] array = new byte[6];
				memoryStream.Read(array, 0, array.Length);
				if (array[0] == 9 && array[1] == 8 && array[2] == 16 && array[3] == 0 && array[4] == 0 && array[5] == 6) {
					archive.zvl().Remove(StringPool.Lookup(-187747037));
					memoryStream.Seek(-6L, System.IO.SeekOrigin.Current);
				} else {
					memoryStream = null;
				}
			}
		}
		return memoryStream;
	}

	/// <summary>
	/// Keeps the archive in amau for later steps. A null stream falls back to GetWorkbookStream,
	/// and if none is found an IO FormulaException is thrown.
	/// </summary>
	private void LoadWorkbook(Archive archive, System.IO.Stream inStream) {
		amau = archive;
		if (inStream == null) {
			inStream = GetWorkbookStream(archive);
		}
		if (inStream == null) {
			throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-188245593));
		}
		lzx(inStream);
		// After parsing, streams over 20,000,000 bytes are disposed, and smaller ones are only
		// released.
		if (inStream.Length > 20000000L) {
			inStream.Dispose();
			inStream = null;
		} else {
			inStream = null;
		}
		LoadEmbeddedObjects();
		inStream = archive.zvl().GetStream(StringPool.Lookup(-188064716));
		if (inStream != null) {
			Context.GetSettings().bsnb(true);
		}
		LoadSummary();
	}

	/// <summary>
	/// Raises Workbook.bctg to the largest link id seen. For each renderable object without a link
	/// index, it looks up a folder named from a prefix and the id. A missing folder leaves the
	/// object unmodified. Otherwise one of three branches yields a stream, and any stream found
	/// removes the folder from the archive and fills the object.
	/// </summary>
	internal void LoadEmbeddedObjects() {
		EmbeddedOleObject oleObject;
		ResourceFolder folder = null;
		string name = null;
		System.IO.MemoryStream inStream;

		for (int i = 0; i < Workbook.Count; i++) {
			if (Workbook[i].orj() != null && Workbook[i].ori().Count != 0) {
				foreach (var item in Workbook[i].ori()) {
					oleObject = (EmbeddedOleObject)item;
					if (oleObject.GetLinkId() > Workbook.bctg) {
						Workbook.bctg = oleObject.GetLinkId();
					}
					if (oleObject.IsRenderable() && !oleObject.HasLinkIndex()) {
						name = StringPool.Lookup(-187817177) + StringConverter.FormatIntSpecG(oleObject.GetLinkId());
						folder = amau.zvl().GetFolder(name);
						if (folder == null) {
							oleObject.SetModified(false);
						} else {
							oleObject.SetClassId(folder.Identifier());
							inStream = null;
							if (FormatDetector.HasPart(folder)) {
								inStream = folder.GetStream(StringPool.Lookup(-187705284));
								oleObject.SetLinked(true);
							} else if (FormatDetector.IsMissingPart(folder)) {
								bool isPackaged = false;
								FlagState state = FormatDetector.bksu(null, null, folder, null);
								oleObject.SetObjectType(state.GetKind());
								// For OLE storage with the named subfolder, the subfolder is used
								// instead and receives the parent's identifier.
								if (oleObject.GetObjectType() == DocumentFormat2.OleStorage) {
									if (folder.GetFolder(StringPool.Lookup(-187812423)) != null) {
										Guid value = folder.Identifier();
										folder = folder.GetFolder(StringPool.Lookup(-187812423));
										folder.bwkt(value);
									}
								} else if (folder.GetStream(StringPool.Lookup(-187746853)) != null) {
									inStream = folder.GetStream(StringPool.Lookup(-187746853));
									if (oleObject.GetObjectType() == DocumentFormat2.Unknown) {
										DocumentFormat2 kind = FormatDetector.DetectFromStream(inStream).GetKind();
										oleObject.SetObjectType(kind);
									}
									isPackaged = FormatDetector.IsPackagedKind(oleObject.GetObjectType());
								} else if (state.GetKind() == DocumentFormat2.Encrypted) {
									oleObject.IsPlaceholder = state.Sealed;
								}
								// Unless the kind is a packaged one, the folder is written out
								// through a new Archive, and this replaces any stream found above.
								if (!isPackaged) {
									Archive archive = new Archive(folder);
									inStream = new System.IO.MemoryStream();
									archive.zvi(inStream);
								}
							} else {
								inStream = folder.GetStream(StringPool.Lookup(-187705335));
								folder.Remove(StringPool.Lookup(-187705335));
							}
							if (inStream != null) {
								amau.zvl().Remove(name);
								oleObject.SetModified(false);
								// Linked objects parse the stream together with its folder; others
								// keep the raw bytes.
								if (oleObject.IsLinked()) {
									oleObject.ParseStorage(inStream, folder, true);
								} else {
									oleObject.ObjectData = inStream.ToArray();
								}
							}
						}
					}
				}
			}
		}
	}

	private void LoadSummary() {
		// Only runs when custom XML is requested and the stream is non-empty; the stream is
		// removed from the archive before parsing.
		if ((alzd & RecordFlags.CustomXml) != 0) {
			System.IO.MemoryStream memoryStream = amau.zvl().GetStream(StringPool.Lookup(-187817144));
			if (memoryStream != null && memoryStream.Length != 0L) {
				amau.zvl().Remove(StringPool.Lookup(-187817144));
				string @string = System.Text.Encoding.UTF8.GetString(memoryStream.GetBuffer());
				TokenReader tokenReader = null;
				ParserContext2 parserContext = null;
				try {
					tokenReader = StreamFactory.OpenReader(memoryStream);
					parserContext = new ParserContext2(Context);
					new ElementParser(parserContext, true).ReadElements(tokenReader);
					tokenReader.ajhn();
				} finally {
					if (tokenReader != null) {
						tokenReader.ajhn();
					}
					if (parserContext != null) {
						parserContext.Dispose();
					}
				}
			}
		}
	}

	/// <summary>
	/// The main stream's position is restored after copying. Every entry in the named folder must
	/// be a MemoryStream, otherwise the cast throws; each is rewound to 0 after its copy. The last
	/// stream goes through bfwk rather than bfwj.
	/// </summary>
	private void WriteStreams(System.IO.Stream stream, Archive archive, ExternalSettings settings) {
		PartCopier copier = new PartCopier();
		long position = stream.Position;
		copier.bfwj(stream, settings);
		stream.Position = position;
		ResourceFolder folder = archive.zvl().GetFolder(StringPool.Lookup(-188250549));
		if (folder != null) {
			for (int i = 0; i < folder.Count; i++) {
				System.IO.MemoryStream value = (System.IO.MemoryStream)folder.GetByIndex(i);
				copier.bfwj(value, settings);
				value.Position = 0L;
			}
		}
		System.IO.MemoryStream memoryStream = archive.zvl().GetStream(StringPool.Lookup(-188064677));
		if (memoryStream != null) {
			copier.bfwk(memoryStream, settings);
			memoryStream.Position = 0L;
		}
	}

	/// <summary>
	/// Same sequence as WriteStreams, but it uses the decryptor and copies the last stream with
	/// bfwj.
	/// </summary>
	private void WriteStreamsWithOptions(System.IO.Stream stream, Archive archive, AgileDecryptor decryptor) {
		PartCopier copier = new PartCopier();
		long position = stream.Position;
		copier.bfwj(stream, decryptor);
		stream.Position = position;
		ResourceFolder folder = archive.zvl().GetFolder(StringPool.Lookup(-188250549));
		if (folder != null) {
			for (int i = 0; i < folder.Count; i++) {
				System.IO.MemoryStream value = (System.IO.MemoryStream)folder.GetByIndex(i);
				copier.bfwj(value, decryptor);
				value.Position = 0L;
			}
		}
		System.IO.MemoryStream memoryStream = archive.zvl().GetStream(StringPool.Lookup(-188064677));
		if (memoryStream != null) {
			copier.bfwj(memoryStream, decryptor);
			memoryStream.Position = 0L;
		}
	}

	private void WriteStreamsWithProperties(System.IO.Stream stream, Archive archive, BinaryDecryptor decryptor) {
		PartCopier copier = new PartCopier();
		long position = stream.Position;
		copier.bfwj(stream, decryptor);
		stream.Position = position;
		ResourceFolder folder = archive.zvl().GetFolder(StringPool.Lookup(-188250549));
		if (folder != null) {
			for (int i = 0; i < folder.Count; i++) {
				System.IO.MemoryStream value = (System.IO.MemoryStream)folder.GetByIndex(i);
				copier.bfwj(value, decryptor);
				value.Position = 0L;
			}
		}
		// Here the last stream is instead read back into the archive with the decryptor and then
		// removed.
		System.IO.MemoryStream memoryStream = archive.zvl().GetStream(StringPool.Lookup(-187817175));
		if (memoryStream != null) {
			ResourceArchive.ReadArchive(memoryStream, archive, decryptor);
			archive.zvl().Remove(StringPool.Lookup(-187817175));
		}
	}

	/// <summary>
	/// Bundle entries switch the context to a BundleLoader. bslg stays true while the workbook and
	/// its calc folder load. Property errors are swallowed so that they never abort the load.
	/// </summary>
	internal void LoadPart(Archive archive, string name) {
		if (BundleLoader.HasEntries(archive)) {
			Context.GetSettings().bsli = true;
			Context.apnd = new BundleLoader(archive);
		}
		System.IO.MemoryStream memoryStream = archive.zvl().GetStream(name);
		archive.zvl().Remove(name);
		amau = archive;
		Workbook.bcwg().GetSettings().bslg = true;
		LoadWorkbook(archive, memoryStream);
		ResourceFolder folder = archive.zvl().GetFolder(StringPool.Lookup(-188243661));
		if (folder != null) {
			if (Workbook.bcwb()) {
				Workbook.bcvn(new CalcContext(Context, folder, null));
			}
			archive.zvl().Remove(StringPool.Lookup(-188243661));
		}
		if ((alzd & RecordFlags.DocumentProperties) != 0) {
			try {
				ApplyProperties(amau, Workbook);
			}
			catch
			{
			}
		}
		Workbook.bcwg().GetSettings().bslg = false;
	}

	/// <summary>
	/// After jok.byem fills both maps, the method reshapes specific entries. An integer entry is
	/// turned into text: the high 16 bits are formatted with width 2, then a separator, then the
	/// low 16 bits with width 4. For example, 0x000C0FA0 gives 12 and 4000. A blob entry is handed
	/// to bcxj() and removed whatever its type.
	/// </summary>
	internal static void ApplyProperties(Archive archive, Workbook3 workbook) {
		DocumentProperties2 properties = workbook.bcyc();
		CellMap customProperties = workbook.bcye();
		jok.byem(archive, properties, customProperties);
		if (properties.bvst(StringPool.Lookup(-187871018))) {
			NoteItem item = properties[StringPool.Lookup(-187871018)];
			if (item.GetItemType() == ItemKind5.Integer) {
				int value = item.GetInt32();
				item.SetValue((object)(StringConverter.FormatIntWithWidth((value & -65536) >> 16, 2) + StringPool.Lookup(-187749589) + StringConverter.FormatIntWithWidth(value & 65535, 4)));
			}
		}
		if (workbook.bcxj() != null && properties.bvst(StringPool.Lookup(-188056712))) {
			NoteItem blobItem = properties[StringPool.Lookup(-188056712)];
			if (blobItem.GetItemType() == ItemKind5.Blob) {
				workbook.bcxj().acxs((byte[])blobItem.GetValue());
			}
			properties.bvsv(StringPool.Lookup(-188056712));
		}
		if (customProperties.bvst(StringPool.Lookup(-188021013))) {
			NoteItem textItem = customProperties[StringPool.Lookup(-188021013)];
			if (textItem.GetValue() is byte[]) {
				byte[] array = (byte[])textItem.GetValue();
				// Byte values are decoded as UTF-16 with the final 2-byte terminator dropped.
				properties.TextNine(System.Text.Encoding.Unicode.GetString(array, 0, array.Length - 2));
			} else {
				properties.TextNine(textItem.ToString());
			}
			customProperties.bvsv(StringPool.Lookup(-188021013));
		}
		if (customProperties.bvst(StringPool.Lookup(-188245582))) {
			NoteItem linkItem = customProperties[StringPool.Lookup(-188245582)];
			System.Text.Encoding unicode = System.Text.Encoding.Unicode;
			if (linkItem.GetValue() is byte[]) {
				byte[] data = (byte[])linkItem.GetValue();
				int pos = 4;
				foreach (var sheetItem in workbook) {
					Worksheet3 sheet = (Worksheet3)sheetItem;
					for (int linkIndex = 0; linkIndex < sheet.oqj().Count; linkIndex++) {
						// For each sheet link, entries are scanned until one of kind 0 is found.
						// Each entry holds fixed fields and then two length-prefixed UTF-16
						// strings padded to 4 bytes; for example, a 10-byte string advances 12 and
						// an 8-byte one advances 8. Once the data runs out, later links are left
						// untouched.
						while (pos < data.Length) {
							pos += 16;
							int kind = System.BitConverter.ToInt32(data, pos + 4);
							pos += 8;
							int flagOffset = pos + 6;
							int state = System.BitConverter.ToInt16(data, pos + 6);
							pos += 8;
							pos += 4;
							int length = System.BitConverter.ToInt32(data, pos) * 2;
							pos += 4;
							string text = unicode.GetString(data, pos, length - 2);
							pos += ((length % 4 != 0) ? (length / 4 * 4 + 4) : length);
							pos += 4;
							length = System.BitConverter.ToInt32(data, pos) * 2;
							pos += 4;
							string text2 = unicode.GetString(data, pos, length - 2);
							pos += ((length % 4 != 0) ? (length / 4 * 4 + 4) : length);
							// A second string longer than its 2-byte terminator is appended after
							// a separator.
							if (length > 2) {
								text = text + StringPool.Lookup(-187750772) + text2;
							}
							if (kind == 0) {
								CellLink link = sheet.oqj()[linkIndex];
								if (state == 1) {
									link.Path = text;
									// With state 1 the path is applied and the state byte in the
									// blob is cleared.
									data[flagOffset] = 0;
								}
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Clamps the active sheet index to the last sheet, then clears or resets cached data depending
	/// on alyz, amat and full.
	/// </summary>
	internal void ResetState(bool full) {
		if (Workbook.bcwn() >= Workbook.Count) {
			Workbook.bcvp(Workbook.Count - 1);
		}
		if (axvv) {
			Workbook.bcwj();
		}
		int i;
		if (alyz & full) {
			Workbook.bcve = null;
			for (i = 0; i < Workbook.Count; i++) {
				if (Workbook[i].images != null) {
					// Images are removed from the end so that the remaining indices stay valid.
					for (int num = Workbook[i].images.Count - 1; num >= 0; num--) {
						Workbook[i].images.awaq(num, true);
					}
				}
			}
		} else if (!amat) {
			Workbook.bcve = null;
		} else if (Workbook.bcve != null) {
			Workbook.bcyj().apze(null, ParseMode2.Reset);
		}
		if (full) {
			if (Workbook.bcwu().Count == 0) {
				Workbook.bcwh(1);
			}
			if (Workbook.bcxe().afme() == 0) {
				Workbook.bcwh(48);
			}
		}

		// Charts with a non-empty bwpf whose first entry is not embedded are refreshed; any
		// exception here is ignored.
		try {
			foreach (var item in Workbook) {
				Worksheet3 sheet = (Worksheet3)item;
				foreach (var item2 in sheet.orc()) {
					ChartItem chart = (ChartItem)item2;
					if (string.IsNullOrEmpty(chart.bwpf())) {
						continue;
					}
					if (chart.bwqm().Count > 0 && chart.bwqm()[0].avvi() != null && chart.bwqm()[0].avvi().bhyh() != ContentType.Embedded) {
						chart.bwpn();
					}
				}
			}
		} catch {
		}
		// The project state is dropped unless some sheet is a macro sheet or has orl set.
		bool clearProject = true;
		foreach (var item3 in Workbook) {
			Worksheet3 sheet2 = (Worksheet3)item3;
			if (sheet2.opn() == SheetState.Macro || sheet2.orl() != null) {
				clearProject = false;
				break;
			}
		}
		if (clearProject) {
			Workbook.bcvn((DocumentState)null);
		}
		// bcuv is cleared only when no sheet's oqm, and no chart's bwog, still has bmno set.
		bool clearSources = true;
		if (Workbook.bcuv != null) {
			foreach (var item4 in Workbook) {
				Worksheet3 sheet3 = (Worksheet3)item4;
				if (sheet3.oqm() != null && sheet3.oqm().bmno != null) {
					clearSources = false;
					break;
				}
				if (sheet3.orc() != null) {
					foreach (var item5 in sheet3.orc()) {
						ChartItem chart2 = (ChartItem)item5;
						if (chart2.bwog != null && chart2.bwog.bmno != null) {
							clearSources = false;
							break;
						}
					}
					if (!clearSources) {
						break;
					}
				}
			}
			if (clearSources) {
				Workbook.bcuv = null;
			}
		}
	}

	/// <summary>
	/// Returns true when the next record is not the expected type; in that case a FileCorrupted
	/// error is logged and the reader is rewound 2 bytes. With expectExtension only type 2150 is
	/// accepted, and otherwise only 60 or 235. A matching record is skipped or loaded according to
	/// skipBody, and the method returns false.
	/// </summary>
	[ToggleAttribute(true)]
	private bool TryReadRecord(EofTrackingReader reader, bool expectExtension, bool skipBody) {
		RecordType = reader.ReadUInt16(ReadBuffer);
		if (expectExtension) {
			if (RecordType == 2150) {
				if (skipBody) {
					ambq(reader);
				} else {
					amaz(reader, 0);
				}
			} else {
				ErrorRecord value = new ErrorRecord(ErrorKind2.FileCorrupted, StringPool.Lookup(-187747682));
				Context.GetSettings().bspu().xfy(value);
				reader.SeekRelative(-2);
				return true;
			}
			return false;
		}
		ushort recordType = RecordType;
		if (recordType != 60 && recordType != 235) {
			ErrorRecord value2 = new ErrorRecord(ErrorKind2.FileCorrupted, StringPool.Lookup(-187747682));
			Context.GetSettings().bspu().xfy(value2);
			reader.SeekRelative(-2);
			return true;
		}
		if (skipBody) {
			ambq(reader);
		} else {
			amaz(reader, 0);
		}
		return false;
	}
}
