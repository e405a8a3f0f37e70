/*
 * Reads a run of binary records that describe a list object on a worksheet or table, then copies
 * their flags, names, strings, arguments, view settings and columns onto a ListLink and a drawing
 * item. SheetRecordParser.Parse must start with the list header record, which creates the link,
 * and then the item header, which creates the item. After that it dispatches on record type until
 * it meets a type it does not know. Every reader fills the shared header buffer and the data and
 * recordLength fields, so each record overwrites the one before. PercentValue turns a prefixed
 * text value into a number scaled by 100000 and back, and RecordStreamReader attaches pooled
 * labels, keys and entries to diagram shapes found by cell position.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class SheetRecordParser
{
	/// <summary>
	/// Only stores the arguments and makes the two-byte scratch buffer that every 16-bit read from
	/// the reader uses; nothing is read until Parse runs.
	/// </summary>
	internal SheetRecordParser(Workbook workbook, Worksheet3 sheets, EofTrackingReader reader, object parent, byte ver, int sheetType)
	{
		this.parent = parent;
		this.reader = reader;
		this.version = ver;
		this.workbook = workbook;
		this.sheet = sheets;
		this.sheetType = sheetType;
		this.header = new byte[2];
	}

	internal void Parse()
	{
		// The list header runs first because it creates link, and every later reader writes into
		// it; the item header must follow because it creates item.
		this.ReadListHeader();
		this.ReadItemHeader();
		for (;;)
		{
			// The type is read here and not passed on, so each handler reads only the length and
			// body; this is why they call ReadRecord(-1) or SkipRecord.
			this.recordType = this.reader.ReadUInt16(this.header);
			switch (this.recordType)
			{
				case 2148:
					this.ReadExtendedProperty();
					continue;
				case 2050:
					this.ReadListExtension();
					continue;
				case 2051:
					this.ReadItemDetails();
					continue;
				case 2054:
					this.ReadView();
					continue;
				case 2164:
					// Keeps the record whole, with its type and length rebuilt in front of the
					// body, so it can be stored as opaque bytes.
					this.link.awgw = this.ReadRawRecord(this.reader, (int)this.recordType);
					continue;
				case 2197:
					this.SkipRecords();
					continue;
				case 239:
					this.SkipRecord();
					continue;
			}
			break;
		}
		// The first unknown type ends the loop; stepping back over its two bytes leaves it for the
		// next consumer of the reader.
		this.reader.SeekRelative(-2);
	}

	private void ReadListHeader()
	{
		// No type check with -1: the caller must already have consumed this record's type.
		this.ReadRecord(-1);
		this.link = new ListLink(this.parent);
		Table table = this.parent as Table;
		if (table != null)
		{
			table.Target = this.link;
		}
		else
		{
			// A table parent owns the link through Target; with any other parent the link goes to
			// the sheet's collection instead.
			this.sheet.opk().accz(this.link);
		}
		int offset = 0;
		short flags = BitConverter.ToInt16(this.data, offset);
		this.link.awgz((flags & 1) > 0);
		this.link.awhc((flags & 2) > 0);
		this.link.awha((flags & 4) > 0);
		this.link.awhb((flags & 8) > 0);
		this.link.awhe((flags & 16) > 0);
		this.link.awhf((flags & 32) > 0);
		ListLink current = this.link;
		MethodKind showWhiteSpace;
		// Bit 6 clear gives Hide; further down, a Hide result can become Invisible when bit 12 is
		// set.
		if ((flags & 64) == 0)
		{
			showWhiteSpace = MethodKind.Hide;
		}
		else
		{
			showWhiteSpace = MethodKind.Normal;
		}
		current.awgx(showWhiteSpace);
		this.link.awhg((flags & 128) > 0);
		this.link.awgv = ((flags & 256) > 0);
		this.link.awhi((flags & 512) > 0);
		this.link.awhk((flags & 1024) > 0);
		if (this.link.awhv() == MethodKind.Hide)
		{
			this.link.awgx(((flags & 4096) > 0) ? MethodKind.Invisible : MethodKind.Hide);
		}
		// Layout: flags at 0, a 16-bit value at 2, more flags at 4, then six bytes skipped so the
		// name starts at offset 10.
		offset += 2;
		this.link.awgh = BitConverter.ToInt16(this.data, offset);
		offset += 2;
		short moreFlags = BitConverter.ToInt16(this.data, offset);
		this.link.awhs((moreFlags & 1) > 0);
		this.link.awht((moreFlags & 2) > 0);
		this.link.awhu((moreFlags & 4) > 0);
		this.link.awhw((moreFlags & 8) > 0);
		this.link.awhx((moreFlags & 16) > 0);
		this.link.awhy((moreFlags & 32) > 0);
		offset += 6;
		this.link.awgj = StringCodec.afhn(this.data, offset);
	}

	private string GetQualifiedName()
	{
		// Joins the sheet's name, a pooled string and the link name; ReadItemHeader uses the
		// result as the lookup key for the drawing item.
		return this.sheet.opo() + StringPool.Lookup(-187751250) + this.link.awgj;
	}

	private void ReadItemHeader()
	{
		this.ReadRecord(220);
		int offset = 0;
		short flags = BitConverter.ToInt16(this.data, offset);
		// The low three bits give the item type; for example, flags 0x00C4 gives type 4 with bit 6
		// (node texts) and bit 7 set.
		this.itemType = (int)(flags & 7);
		bool isNew = false;
		// alsn hands back the item for this key and reports through isNew whether it had to create
		// one.
		this.item = this.workbook.GetDrawings().alsn(this.sheetType, this.itemType, this.workbook, this.GetQualifiedName(), out isNew);
		this.link.awgi = this.item.ailg();
		bool hasTitle = (flags & 8) > 0;
		bool hasDescription = (flags & 16) > 0;
		bool hasDefault = (flags & 32) > 0;
		bool hasNodeTexts = (flags & 64) > 0;
		this.item.aikq((flags & 128) > 0);
		// Type 4 items are handled as NodeState here and in ReadItemDetails, so bit 8 applies only
		// to them.
		if (this.item.aikn == 4)
		{
			NodeState node = (NodeState)this.item;
			node.SetDirty((flags & 256) > 0);
		}
		if (isNew)
		{
			this.item.aikw(true);
		}
		offset += 2;
		// Five 16-bit counts follow the flags; each one says how many string records the matching
		// ReadStrings call consumes.
		int argumentCount = (int)BitConverter.ToInt16(this.data, offset);
		offset += 2;
		int notesCount = (int)BitConverter.ToInt16(this.data, offset);
		offset += 2;
		int urlCount = (int)BitConverter.ToInt16(this.data, offset);
		offset += 2;
		int defaultCount = (int)BitConverter.ToInt16(this.data, offset);
		offset += 2;
		int titleCount = (int)BitConverter.ToInt16(this.data, offset);
		offset += 2;
		// These string records follow one another in the stream, so the order description, title,
		// node texts, arguments, default must match the writer's order.
		if (hasDescription)
		{
			((PropertyRecord)this.item).atgb(this.ReadStrings(notesCount));
		}
		if (hasTitle)
		{
			((PropertyRecord)this.item).atfy = this.ReadStrings(titleCount);
		}
		if (hasNodeTexts)
		{
			NodeState nodeState = (NodeState)this.item;
			nodeState.SetNotes(this.ReadStrings(notesCount));
			nodeState.SetEditPageUrl(this.ReadStrings(urlCount));
		}
		// Each argument comes as one name string record followed by one record of type 220 holding
		// its value.
		if (argumentCount > 0)
		{
			ChartSeriesList arguments = this.item.ails();
			ArgumentRecord2 argument = null;
			for (int i = 0; i < argumentCount; i++)
			{
				argument = new ArgumentRecord2(this.item);
				arguments.cbpg(argument);
				argument.bsdh = this.ReadStrings(1);
				this.ReadArgument(argument);
			}
		}
		if (hasDefault)
		{
			((PropertyRecord)this.item).atfw = this.ReadStrings(defaultCount);
		}
	}

	private static ErrorValue2 ToErrorValue(ushort dataType)
	{
		// Codes without a case (2, 9 and any unlisted value) keep the plain cast of the raw
		// number.
		ErrorValue2 result = (ErrorValue2)dataType;
		ushort value = dataType;
		switch (value)
		{
			case 0:
				result = ErrorValue2.ErrorNull;
				break;
			case 1:
				result = ErrorValue2.ErrorDiv0;
				break;
			default:
				// These two large codes sit in the default branch because the switch lists only
				// small values; for example, 65534 maps to ErrorValue.
				if (value == 65529)
				{
					result = ErrorValue2.ErrorOther;
				}
				else if (value == 65534)
				{
					result = ErrorValue2.ErrorValue;
				}
				break;
			case 3:
				result = ErrorValue2.ErrorRef;
				break;
			case 4:
				result = ErrorValue2.ErrorName;
				break;
			case 5:
				result = ErrorValue2.ErrorNA;
				break;
			case 6:
				result = ErrorValue2.ErrorNum;
				break;
			case 7:
				result = ErrorValue2.Infinite;
				break;
			case 8:
				result = ErrorValue2.NAN;
				break;
			case 10:
				result = ErrorValue2.ErrorGettingData;
				break;
			case 11:
				result = ErrorValue2.ErrorReference;
				break;
			case 12:
				result = ErrorValue2.ErrorCalculating;
				break;
		}
		return result;
	}

	private void ReadArgument(ArgumentRecord2 argument)
	{
		// Layout: error code at 0, a kind byte at 2 (low two bits give the kind, bit 3 a flag),
		// value type at 4, a 16-bit boolean at 6, and the value from offset 8.
		this.ReadRecord(220);
		int offset = 0;
		ushort dataType = BitConverter.ToUInt16(this.data, offset);
		argument.bsdn(SheetRecordParser.ToErrorValue(dataType));
		offset += 2;
		int valueKind = (int)(this.data[offset] & 3);
		argument.bsdk = ((this.data[offset] & 8) > 0);
		offset += 2;
		short valueType = BitConverter.ToInt16(this.data, offset);
		offset += 2;
		short boolValue = BitConverter.ToInt16(this.data, offset);
		offset += 2;
		// Kind 1 with value type 4 is a boolean and is checked before the switch; any non-zero
		// word becomes true.
		if (valueKind == 1 && valueType == 4)
		{
			argument.bsdi = DataType2.Scalar;
			argument.bsdg = (boolValue != 0);
			return;
		}
		switch (valueKind)
		{
			case 0:
				argument.bsdi = DataType2.Scalar;
				// A zero 16-bit length leaves bsdg unset rather than storing an empty string.
				if (BitConverter.ToInt16(this.data, offset) != 0)
				{
					argument.bsdg = StringCodec.afhn(this.data, offset);
					return;
				}
				break;
			case 1:
				switch (valueType)
				{
					case 1:
						argument.bsdg = BitConverter.ToDouble(this.data, offset);
						argument.bsdi = DataType2.Scalar;
						return;
					case 2:
						argument.bsdg = StringCodec.afhn(this.data, new int[]
						{
							offset
						});
						argument.bsdi = DataType2.Scalar;
						return;
					default:
						// Value types other than 1, 2 and 2048 return with bsdi and bsdg left as
						// they were.
						if (valueType == 2048)
						{
							argument.bsdg = BitConverter.ToInt32(this.data, offset);
							argument.bsdi = DataType2.Scalar;
							return;
						}
						return;
				}
			case 2:
			{
				argument.bsdi = DataType2.Object;
				// Copies everything after offset 8; a 20-byte record gives a 12-byte array.
				byte[] bytes = new byte[(int)this.recordLength - offset];
				Array.Copy(this.data, offset, bytes, 0, bytes.Length);
				argument.bsdg = bytes;
				return;
			}
			default:
				return;
		}
	}

	private string ReadStrings(int count)
	{
		// Zero count returns null, not an empty string, so callers can tell "no text" from "empty
		// text".
		if (count == 0)
		{
			return null;
		}
		StringBuilder stringBuilder = new StringBuilder();
		int[] position = new int[1];
		for (int i = 0; i < count; i++)
		{
			// Each piece is its own type-205 record; pieces are joined in order, so text split
			// over several records comes back as one string.
			this.ReadRecord(205);
			// A record whose first word is 0xFFFF adds nothing but still counts toward count.
			if (BitConverter.ToInt16(this.data, 0) != -1)
			{
				position[0] = 0;
				stringBuilder.Append(StringCodec.afhn(this.data, position));
			}
		}
		return stringBuilder.ToString();
	}

	private void ReadListExtension()
	{
		this.ReadRecord(-1);
		// The flag byte is at 6, a 32-bit flag word at 8, and the name at 16; this name replaces
		// the one set from the list header.
		int offset = 6;
		this.link.awgu = ((this.data[offset] & 1) > 0);
		offset += 2;
		int flags = BitConverter.ToInt32(this.data, offset);
		this.link.awhp((flags & 1) > 0);
		this.link.awhq((flags & 2) > 0);
		this.link.awia((flags & 16) > 0);
		this.link.awib((flags & 64) > 0);
		this.link.awhr((flags & 128) > 0);
		offset += 8;
		this.link.awgj = StringCodec.afhn(this.data, offset);
	}

	private void ReadView()
	{
		this.ReadRecord(-1);
		// Layout: four 16-bit range values at 4 to 11, two 16-bit values at 12 and 14 that are
		// read and dropped, option words at 16 and 18, a byte at 20, then 32-bit counts at 24 and
		// 28.
		int offset = 4;
		CellRange6 range = default(CellRange6);
		range.bhlw = BitConverter.ToInt16(this.data, offset);
		range.bhlx = BitConverter.ToInt16(this.data, offset + 2);
		range.bhly = BitConverter.ToInt16(this.data, offset + 4);
		range.bhlz = BitConverter.ToInt16(this.data, offset + 6);
		offset += 8;
		this.link.awhl().awmz(range);
		BitConverter.ToInt16(this.data, offset);
		BitConverter.ToInt16(this.data, offset + 2);
		offset += 4;
		int options = BitConverter.ToInt16(this.data, offset);
		int moreOptions = BitConverter.ToInt16(this.data, offset + 2);
		this.link.awgx((options & 1) > 0);
		this.link.awhd((options & 2) > 0);
		this.link.awhh((options & 4) > 0);
		this.link.awhl().awmu = ((moreOptions & 16) > 0);
		this.link.awhl().awnb((moreOptions & 32) > 0);
		this.link.awhl().awmz((moreOptions & 64) > 0);
		this.link.awhj((moreOptions & 128) > 0);
		this.link.awgy((moreOptions & 512) > 0);
		// Bits 10 to 14 give a five-bit number; moreOptions 0x1C00 gives 7.
		this.link.awhd(moreOptions >> 10 & 31);
		offset += 4;
		this.link.awhl().awmt = this.data[offset];
		offset += 4;
		int columnCount = BitConverter.ToInt32(this.data, offset);
		offset += 4;
		int entryCount = BitConverter.ToInt32(this.data, offset);
		offset += 4;
		this.link.awgo = BitConverter.ToInt32(this.data, offset);
		offset += 4;
		this.link.awgq = BitConverter.ToInt16(this.data, offset);
		offset += 2;
		this.link.awgr = BitConverter.ToInt16(this.data, offset);
		offset += 2;
		// Version 3 and later add a 32-bit value at 40, which moves the entry strings back by four
		// bytes.
		if (this.version >= 3)
		{
			this.link.awgs = BitConverter.ToInt32(this.data, offset);
			offset += 4;
		}
		if (entryCount != 0)
		{
			// The shared position array lets afhn move past each string, so the entries are read
			// one after another from the same body.
			int[] position = new int[1];
			position[0] = offset;
			for (int i = 0; i < entryCount; i++)
			{
				ChartEntry entry = new ChartEntry();
				this.link.awho().bzqf(entry);
				entry.bpdw = StringCodec.afhn(this.data, position);
			}
		}
		// Column records follow this view record in the stream, one per column, and must be
		// consumed here.
		for (int j = 0; j < columnCount; j++)
		{
			this.ReadColumn();
		}
	}

	private void ReadColumn()
	{
		// Layout: 32-bit flags at 4, a 32-bit value at 8, then in version 4 and later a second
		// value at 12 and the name at 16.
		this.ReadRecord(2055);
		int offset = 4;
		ChartEntry column = new ChartEntry();
		this.link.awhn().bzqf(column);
		int flags = BitConverter.ToInt32(this.data, offset);
		column.bpdz((flags & 1) > 0);
		column.bpea((flags & 2) > 0);
		column.bped((flags & 4) > 0);
		// Bits 3 to 10 give an eight-bit value; flags 0x0028 gives 5 here, and bit 3 also counts
		// as the first boolean above.
		column.bpdz(flags >> 3 & 255);
		column.bpeb((flags & 2048) > 0);
		column.bpee((flags & 8192) != 0);
		column.bpec((flags & 32768) != 0);
		offset += 4;
		column.bpdv = BitConverter.ToInt32(this.data, offset);
		offset += 4;
		if (this.version >= 4)
		{
			column.bpdx = BitConverter.ToInt32(this.data, offset);
			offset += 4;
		}
		else
		{
			// Before version 4 the second value is taken to be the same as the first, unless the
			// bytes after offset 16 form exactly one name.
			column.bpdx = column.bpdv;
			int nameOffset = offset + 4;
			// The check reads a 16-bit length and a flag byte, and doubles the length when the
			// flag is 1. Example: data length 29, length 5 with flag 1 gives 16+3+10=29, so the
			// value at 12 is used and the name is read from 16.
			if (nameOffset + 3 <= this.data.Length)
			{
				int nameLength = (int)BitConverter.ToInt16(this.data, nameOffset);
				if (this.data[nameOffset + 2] == 1)
				{
					nameLength += nameLength;
				}
				if (nameOffset + 3 + nameLength == this.data.Length)
				{
					column.bpdx = BitConverter.ToInt32(this.data, offset);
					offset = nameOffset;
				}
			}
		}
		column.bpdw = StringCodec.afhn(this.data, ref offset);
	}

	internal static void ApplyMenuOptions(BaseItem obj, short menuOption)
	{
		// The cast requires a NodeState; ReadItemDetails calls this only for item type 4.
		NodeState node = (NodeState)obj;
		node.SetExpanded((menuOption & 1) > 0);
		node.SetLoaded((menuOption & 2) > 0);
		node.SetPinned((menuOption & 4) > 0);
		node.SetLocked((menuOption & 8) > 0);
		node.SetReadOnly((menuOption & 16) > 0);
		node.SetVisible((menuOption & 32) > 0);
	}

	internal static void ApplyFieldOptions(BaseItem obj, short spos, bool isHyperlink)
	{
		// Hyperlink items use bit 8 alone.
		if (isHyperlink)
		{
			obj.aikp = ((spos & 256) > 0);
			return;
		}
		PropertyRecord record = (PropertyRecord)obj;
		// Low three bits pick the kind; values 6 and 7 leave it unchanged.
		switch (spos & 7)
		{
			case 0:
				record.atfz(ElementKind5.General);
				break;
			case 1:
				record.atfz(ElementKind5.Date);
				break;
			case 2:
				record.atfz(ElementKind5.Time);
				break;
			case 3:
				record.atfz(ElementKind5.Number);
				break;
			case 4:
				record.atfz(ElementKind5.Currency);
				break;
			case 5:
				record.atfz(ElementKind5.Percentage);
				break;
		}
		// 65408 is 0xFF80, so the shape flags are applied only when some bit from 7 to 15 is set;
		// spos 0x0083 gives Number and applies them.
		if ((spos & 65408) != 0)
		{
			ArrayShape shape = obj.aikq();
			shape.aejt = ((spos & 8) > 0);
			// Bit 4 is inverted: a clear bit sets this option.
			shape.aejx((spos & 16) == 0);
			shape.aeju = ((spos & 32) > 0);
			shape.aekb((spos & 64) > 0);
			shape.aejy((spos & 128) > 0);
			shape.aejz((spos & 256) > 0);
			shape.aeka((spos & 512) > 0);
			shape.aekc((spos & 1024) > 0);
			shape.aejw((spos & 2048) > 0);
		}
	}

	private void ReadItemDetails()
	{
		this.ReadRecord(-1);
		// The type at offset 4 replaces the one taken from the item header and selects how the
		// option word is read.
		int offset = 4;
		this.itemType = (int)BitConverter.ToInt16(this.data, offset);
		offset += 2;
		int flags = (int)BitConverter.ToInt16(this.data, offset);
		this.item.aiku((flags & 1) > 0);
		// Bit 1 is inverted: a clear bit passes true.
		this.item.aiks((flags & 2) == 0);
		offset += 2;
		int options = (int)BitConverter.ToInt16(this.data, offset);
		offset += 2;
		switch (this.itemType)
		{
			case 4:
				SheetRecordParser.ApplyMenuOptions(this.item, (short)options);
				break;
			case 5:
				SheetRecordParser.ApplyFieldOptions(this.item, (short)options, false);
				break;
			case 7:
				SheetRecordParser.ApplyFieldOptions(this.item, (short)options, true);
				break;
		}
		int extras = (int)BitConverter.ToInt16(this.data, offset);
		offset += 2;
		this.item.aike = this.data[offset];
		offset++;
		this.item.aiki = this.data[offset];
		offset++;
		this.item.aikd = this.data[offset];
		// Moves past the byte just read and three more, so choiceCount is read at 16.
		offset += 4;
		int choiceCount = (int)BitConverter.ToInt16(this.data, offset);
		offset += 2;
		BitConverter.ToInt16(this.data, offset);
		offset += 2;
		this.item.aikc = (int)BitConverter.ToInt16(this.data, offset);
		offset += 2;
		int accessorType = (int)BitConverter.ToInt16(this.data, offset);
		offset += 2;
		if (this.itemType == 4)
		{
			NodeState node = (NodeState)this.item;
			node.SetSelected((flags & 4) > 0);
			node.SetEnabled((flags & 128) > 0);
			switch (accessorType)
			{
				case 1:
					node.SetParent(AccessorKind.Hyperlink);
					break;
				case 2:
					node.SetParent(AccessorKind.Email);
					break;
				case 3:
					node.SetParent(AccessorKind.File);
					break;
			}
		}
		int argumentCount = (int)BitConverter.ToInt16(this.data, offset);
		offset += 2;
		for (int i = 0; i < argumentCount; i++)
		{
			// Only arguments that already exist on the item and report clg.Index take a flag; each
			// argument uses two bytes of the body whether it exists or not.
			if (this.item.aijt != null && i < this.item.aijt.Count)
			{
				ArgumentRecord2 argument = this.item.aijt[i];
				if (argument.bsdq() == clg.Index)
				{
					argument.bsdj = ((this.data[offset] & 8) > 0);
				}
			}
			offset += 2;
		}
		// Optional follow-up records come in a fixed order: string record if bit 1 of extras is
		// set, then format record if bit 0 is set, then choiceCount choice records.
		if ((extras & 2) > 0)
		{
			string text = this.ReadStringRecord();
			if (this.itemType == 4)
			{
				((NodeState)this.item).biza = text;
			}
		}
		if ((extras & 1) > 0)
		{
			this.ReadRecord(2053);
			SheetRecordParser.ReadFieldFormat((ClassDefinition)this.item, this.data, 0);
		}
		if (choiceCount > 0)
		{
			for (int i = 0; i < choiceCount; i++)
			{
				this.ReadChoices();
			}
		}
	}

	private string ReadStringRecord()
	{
		this.ReadRecord(2052);
		// Every string record carries its text from offset 4.
		return StringCodec.afhn(this.data, 4);
	}

	internal static int ReadFieldFormat(ClassDefinition definition, byte[] data, int cursor)
	{
		// Offsets relative to the starting cursor: alignment at +4, a 32-bit value at +8, format
		// flags at +12, color count at +16, two characters at +20, color pairs from +22.
		cursor += 4;
		int alignFlags = (int)BitConverter.ToInt16(data, cursor);
		definition.aqrh((alignFlags & 2) > 0);
		// Bits 2 and 3 pick the horizontal alignment; value 3 leaves it unchanged.
		switch (alignFlags >> 2 & 3)
		{
			case 0:
				definition.aqrh(HorizontalAlignment.Medium);
				break;
			case 1:
				definition.aqrh(HorizontalAlignment.Left);
				break;
			case 2:
				definition.aqrh(HorizontalAlignment.Right);
				break;
		}
		definition.aqrn((alignFlags & 16) > 0);
		// Bit 15 gates a ten-bit value taken from bits 5 to 14.
		if ((alignFlags & 32768) != 0)
		{
			definition.aqrb = ClassDefinition.aqri(alignFlags >> 5 & 1023);
		}
		cursor += 4;
		definition.aqrf = BitConverter.ToInt32(data, cursor);
		cursor += 4;
		int formatFlags = BitConverter.ToInt32(data, cursor);
		definition.aqri((formatFlags & 1) > 0);
		definition.aqrj((formatFlags & 2) > 0);
		definition.aqrk((formatFlags & 4) > 0);
		definition.aqrl((formatFlags & 8) > 0);
		definition.aqrp((formatFlags & 16) > 0);
		definition.aqrm((formatFlags & 32) > 0);
		switch (formatFlags >> 6 & 3)
		{
			case 0:
				definition.aqrh(VerticalAlignment.AlignGeneral);
				break;
			case 1:
				definition.aqrh(VerticalAlignment.AlignLeft);
				break;
			case 2:
				definition.aqrh(VerticalAlignment.AlignRight);
				break;
		}
		// The character in bits 8 to 15 is applied only when aqrq() reports true after the flags
		// above are set.
		if (definition.aqrq())
		{
			definition.aqrh((char)(formatFlags >> 8 & 255));
		}
		cursor += 4;
		int colorCount = BitConverter.ToInt32(data, cursor);
		cursor += 4;
		definition.aqqy = (char)data[cursor];
		definition.aqqz = (char)data[cursor + 1];
		cursor += 2;
		if (colorCount > 0)
		{
			// Eight bytes per color; when the definition already holds colors, the pairs are
			// skipped rather than added again.
			if (definition.aqrg != null && definition.aqrg.Count > 0)
			{
				cursor += 8 * colorCount;
			}
			else
			{
				for (int i = 0; i < colorCount; i++)
				{
					int colorIndex = BitConverter.ToInt32(data, cursor);
					cursor += 4;
					int colorValue = BitConverter.ToInt32(data, cursor);
					cursor += 4;
					definition.aqrs().bcqr(colorValue, (ColorIndex)colorIndex);
				}
			}
		}
		// Compares the 16-bit name length plus cursor with the data length; if the name would run
		// past the end, a pooled default is stored and -1 is returned in place of the next cursor.
		if ((int)BitConverter.ToInt16(data, cursor) + cursor > data.Length)
		{
			definition.aqrc = StringPool.Lookup(-188250602);
			return -1;
		}
		definition.aqrc = StringCodec.afhn(data, ref cursor);
		return cursor;
	}

	private void ReadChoices()
	{
		this.ReadRecord(2058);
		PropertyRecord record = (PropertyRecord)this.item;
		// The count sits at offset 6; the choice strings come as that many following 2052 records
		// and are joined into one string.
		int offset = 6;
		int count = (int)BitConverter.ToInt16(this.data, offset);
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < count; i++)
		{
			stringBuilder.Append(this.ReadStringRecord());
		}
		record.atfz(stringBuilder.ToString());
	}

	private void SkipRecords()
	{
		this.ReadRecord(-1);
		// The 32-bit count at offset 30 says how many type-135 records follow; all are read and
		// dropped.
		int count = BitConverter.ToInt32(this.data, 30);
		for (int i = 0; i < count; i++)
		{
			this.ReadRecord(135);
		}
	}

	private void ReadExtendedProperty()
	{
		this.ReadRecord(-1);
		// A 255 in byte 5 marks the record as ignored.
		if (this.data[5] == 255)
		{
			return;
		}
		// Byte 4 picks the kind: 5 replaces the link name, and 6 uses byte 5 to pick which link
		// value the string or integer at offset 12 or 6 fills.
		switch (this.data[4])
		{
			case 5:
			{
				this.link.awgj = StringCodec.afhn(this.data, 12);
				return;
			}
			case 6:
			{
				int property = (int)this.data[5];
				if (property != 4)
				{
					if (property != 5)
					{
						if (property == 6)
						{
							this.link.awgb = StringCodec.afhn(this.data, 12);
						}
						else if (property == 7)
						{
							this.link.awgc = BitConverter.ToInt32(this.data, 6);
						}
					}
					else
					{
						// Property 5 is read and its value dropped.
						StringCodec.afhn(this.data, 12);
					}
				}
				else
				{
					this.link.awga = StringCodec.afhn(this.data, 12);
				}
				return;
			}
			default:
				return;
		}
	}

	internal byte[] ReadRawRecord(EofTrackingReader writer, int rid)
	{
		this.ReadRecord(-1);
		// An empty body gives four bytes: the type and a zero length. Otherwise the length goes in
		// front; a 10-byte body of type 2164 gives 14 bytes with 10 at offset 2.
		if (this.data == null || this.data.Length == 0)
		{
			this.data = new byte[4];
			Array.Copy(BitConverter.GetBytes((ushort)rid), 0, this.data, 0, 2);
		}
		else
		{
			byte[] record = new byte[this.data.Length + 4];
			Array.Copy(BitConverter.GetBytes((ushort)rid), 0, record, 0, 2);
			Array.Copy(BitConverter.GetBytes((ushort)this.data.Length), 0, record, 2, 2);
			Array.Copy(this.data, 0, record, 4, this.data.Length);
			this.data = record;
		}
		return this.data;
	}

	private void SkipRecord()
	{
		// The type was already read in Parse, so only the length is read before seeking past the
		// body.
		this.recordLength = this.reader.ReadUInt16(this.header);
		this.reader.SeekRelative((int)this.recordLength);
	}

	private int ReadRecord(int recordType)
	{
		// With -1 the type check is skipped. Otherwise a type that does not match throws, so a
		// record out of order stops parsing.
		if (recordType != -1)
		{
			this.recordType = this.reader.ReadUInt16(this.header);
			if (recordType != (int)this.recordType)
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188250385));
			}
		}
		this.recordLength = this.reader.ReadUInt16(this.header);
		// A zero length sets data to null; readers that index data at once need a non-empty body.
		if (this.recordLength != 0)
		{
			this.data = new byte[(int)this.recordLength];
			this.reader.ReadBytes(this.data);
		}
		else
		{
			this.data = null;
		}
		return (int)this.recordLength;
	}

	/// <summary>
	/// Type of the record last read, set either here or by the dispatch loop.
	/// </summary>
	private ushort recordType;

	private ushort recordLength;

	/// <summary>
	/// Two-byte scratch buffer reused for every 16-bit read.
	/// </summary>
	private byte[] header;

	/// <summary>
	/// Body of the record last read; each ReadRecord replaces it.
	/// </summary>
	private byte[] data;

	[Tracked]
	private EofTrackingReader reader;

	/// <summary>
	/// Format version; version 3 and version 4 each add fields in the view and column records.
	/// </summary>
	private byte version;

	[Tracked]
	private object parent;

	[Tracked]
	private Workbook workbook;

	[Tracked]
	private Worksheet3 sheet;

	private int sheetType;

	/// <summary>
	/// Set from the item header and replaced by ReadItemDetails.
	/// </summary>
	private int itemType;

	[Tracked]
	private BaseItem item;

	/// <summary>
	/// Created by ReadListHeader; every later reader expects it to be set.
	/// </summary>
	private ListLink link;
}

internal sealed class PercentValue : TextPair2
{
	/// <summary>
	/// Kept apart from Value; the Get and Set methods for it never touch the text.
	/// </summary>
	internal double storedValue;

	public double GetValue()
	{
		// Parses only when Value starts with the pooled prefix; the first four characters are
		// dropped and the rest trimmed. "12345" after them gives 0.12345.
		if (this.Value != null && this.Value.StartsWith(StringPool.Lookup(-187710620)))
		{
			string text = this.Value.Substring(4).Trim();
			if (NumericText.IsLocalizedNumber(text))
			{
				return double.Parse(text) / 100000.0;
			}
		}
		return 0.0;
	}

	public void SetValue(double value)
	{
		// The cast truncates: 0.123456 becomes 12345. Value is rewritten only when it already
		// starts with the prefix, so other text stays as it is.
		int scaled = (int)(value * 100000.0);
		if (this.Value != null && this.Value.StartsWith(StringPool.Lookup(-187710620)))
		{
			this.Value = StringPool.Lookup(-187703619) + scaled.ToString();
		}
	}

	internal double GetScaledValue()
	{
		// Turns the value back into scaled units plus 0.5, so the caller can round by truncating;
		// 0.12345 gives 12345.5.
		return this.GetValue() * 100000.0 + 0.5;
	}

	internal double GetStoredValue()
	{
		return this.storedValue;
	}

	internal void SetStoredValue(double intVal16)
	{
		this.storedValue = intVal16;
	}
}

internal sealed class RecordStreamReader
{
	internal RecordStreamReader(PageLoader3 loader)
	{
		this.loader = loader;
		this.workbook = loader.bwaq;
		this.context = loader.bwar;
		// labels is created once and never cleared in Read, so label indexes count every 632
		// record read by this instance.
		this.labels = new ArrayList();
	}

	internal void Read(ConversionContext table, ByteSource source)
	{
		this.source = source;
		this.table = table;
		this.worksheet = table.ajqb;
		DiagramShape shape = null;
		for (;;)
		{
			// Fill returns the next record type; each case must use up that record's bytes so the
			// next Fill starts on a type.
			this.recordType = this.source.Fill();
			switch (this.recordType)
			{
				case 629:
					// Type 629 ends the stream; its one remaining byte is skipped before
					// returning.
					this.source.Skip(1);
					return;
				case 632:
				{
					this.payload = this.source.ReadRemaining();
					string label = BinaryCodec.ReadBoundedString(this.payload, 0);
					// A label's index is the order in which it arrived, and type 635 records refer
					// to labels by that index.
					this.labels.Add(label);
					break;
				}
				case 635:
				{
					this.payload = this.source.ReadRemaining();
					int labelIndex = BitConverter.ToInt32(this.payload, 0);
					CellRange6 range = BinaryCodec.ReadBounds(this.payload, 4);
					// The shape is found from the range's bhlw and bhly values and kept for the
					// type 637 records that follow.
					int index = this.worksheet.ord().afpm(range.bhlw, range.bhly);
					shape = this.worksheet.ord()[index];
					// An index outside the list leaves the shape's label unchanged.
					if (labelIndex < this.labels.Count && labelIndex >= 0)
					{
						shape.Label = (string)this.labels[labelIndex];
					}
					// The key is present only when this payload is exactly 36 bytes long.
					if (this.payload.Length == 36)
					{
						bool hasKey = false;
						// Scans bytes 20 to 35 for any non-zero byte before building a Guid from
						// those 16 bytes and wrapping it in pooled strings.
						for (int i = 20; i < this.payload.Length; i++)
						{
							if (this.payload[i] != 0)
							{
								hasKey = true;
								break;
							}
						}
						if (hasKey)
						{
							byte[] bytes = new byte[16];
							Array.Copy(this.payload, 20, bytes, 0, 16);
							Guid guid = new Guid(bytes);
							shape.ReferenceKey = StringPool.Lookup(-187699798) + guid.ToString() + StringPool.Lookup(-187720493);
						}
					}
					break;
				}
				case 637:
				{
					this.payload = this.source.ReadRemaining();
					// Entries that come before any 635 record are read and dropped, because no
					// shape has been chosen yet.
					if (shape != null)
					{
						BinaryCodec.ReadEntries(this.workbook.GetWorksheets(), this.context.bdja(), shape.Model(), this.payload, 0);
					}
					break;
				}
				default:
				{
					// Unknown records carry a 32-bit size and are skipped whole.
					this.recordSize = this.source.ReadInt32();
					this.source.Skip(this.recordSize);
					break;
				}
			}
		}
	}

	[Tracked]
	private PageLoader3 loader;

	[Tracked]
	private Workbook workbook;

	[Tracked]
	private ParserContext2 context;

	[Tracked]
	private ByteSource source;

	private int recordType;

	private byte[] payload;

	private int recordSize;

	private ArrayList labels;

	[Tracked]
	private ConversionContext table;

	[Tracked]
	private Worksheet3 worksheet;
}
