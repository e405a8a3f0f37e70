/*
 * Reads a binary record stream into a workbook. Text records are decoded with TextEncoding, and
 * external sheet and name records become entries in the workbook's reference tables.
 * Drawing-object records become shapes with fill, line, text and embedded images, cell-format
 * records become borders and rotation, and formula token streams are rewritten into another byte
 * layout. ReadExternalSheet fills externalReferences and ambi(reader) fills ExternalNames and the
 * bcwl table; the formula converter and the name passes ambk and ambi() then read them back. Many
 * string readers share the alzx cursor, while rawBuffer, readPosition, arrayPosition and the
 * pendingOffsets stack hold the state of one formula conversion at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal class ObjectReader : BiffRecordReader
{
	/// <summary>
	/// Strings read by ambi(reader), one per call, in record order. ambi() pairs the i-th string
	/// with the i-th bcwl entry, and ambk indexes it by a name number minus one.
	/// </summary>
	internal readonly List<string> ExternalNames;

	/// <summary>
	/// Set once a code page has been applied. After that, a default request in lzx(int, bool) no
	/// longer replaces TextEncoding, but an explicit one still does.
	/// </summary>
	private bool encodingFixed;

	/// <summary>
	/// Decoder for every string read in this class; it starts as Encoding.Default and is replaced
	/// through lzx(int, bool).
	/// </summary>
	internal Encoding TextEncoding;

	/// <summary>
	/// Holds one value per ambf call, the UInt16 at byte 6 of the current record. ambk and ambi()
	/// index it in step with the workbook's name list, so it must hold one entry per name.
	/// </summary>
	private readonly List<int> nameSheetIndexes;

	/// <summary>
	/// Makes the resolution pass in ambi() run only once.
	/// </summary>
	private bool namesResolved;

	/// <summary>
	/// One IntList per entry read by ReadExternalSheet. Element 0 is the bcwl reference index and
	/// later elements are indexes of the names read after it within that link's definition. Formula
	/// tokens look entries up by their one-based sheet reference.
	/// </summary>
	private List<IntList> externalReferences;

	/// <summary>
	/// Reference index used when a sheet reference cannot be resolved. It is created lazily in
	/// ambh, where 0 means not yet created.
	/// </summary>
	private int defaultReferenceIndex;

	/// <summary>
	/// Read cursor into rawBuffer while lzx(byte[]) converts a formula; each token handler advances
	/// it past the bytes it consumed.
	/// </summary>
	internal int readPosition;

	/// <summary>
	/// Cursor into the data that follows the token bytes of rawBuffer, where CopyArrayToken finds
	/// array dimensions and values; it starts right after the token bytes.
	/// </summary>
	internal int arrayPosition;

	internal byte[] rawBuffer;

	/// <summary>
	/// Stack of up to six pairs. The even slot holds how many source bytes a memory token still
	/// covers, and the odd slot holds the output position of its two-byte size field, patched once
	/// the count reaches zero.
	/// </summary>
	internal readonly int[] pendingOffsets = new int[12];

	/// <summary>
	/// Index of the top pair's even slot; -2 means the stack is empty, and each push adds 2.
	/// </summary>
	internal int pendingOffsetIndex = -2;

	internal ObjectReader(Workbook workbook, ControlProperties properties, int mode)
		: base(workbook, properties, mode)
	{
		TextEncoding = Encoding.Default;
		ExternalNames = new List<string>();
		workbook.GetWorksheets().bctf = 0;
		nameSheetIndexes = new List<int>();
		externalReferences = new List<IntList>();
	}

	/// <summary>
	/// Loads the current record through amaz with argument 4, then hands the reader to ambw with 0,
	/// and always reports success.
	/// </summary>
	internal override bool ambd(EofTrackingReader reader)
	{
		this.amaz(reader, 4);
		ambw(reader, 0);
		return true;
	}

	internal override int abmc()
	{
		return 1;
	}

	/// <summary>
	/// Reads one 6-byte range entry: a UInt16 at the start and single bytes at 4 and 5, with bytes
	/// 2 and 3 left unread. position[0] moves 6 ahead so the caller can read the next entry.
	/// </summary>
	internal override CellRange6 abmb(byte[] data, int[] position)
	{
		int offset = position[0];
		CellRange6 result = new CellRange6
		{
			bhlw = BitConverter.ToUInt16(data, offset),
			bhly = data[offset + 4],
			bhlz = data[offset + 5]
		};
		offset += 6;
		position[0] = offset;
		return result;
	}

	/// <summary>
	/// Reads count consecutive 6-byte entries, each with UInt16 values at 0 and 2 and bytes at 4
	/// and 5. For count 3 starting at 10, position[0] ends at 28.
	/// </summary>
	internal override void lzx(byte[] data, int[] position, int count, ArrayList ranges)
	{
		int offset = position[0];
		for (int i = 0; i < count; i++)
		{
			ranges.Add(new CellRange6
			{
				bhlw = BitConverter.ToUInt16(data, offset),
				bhlx = BitConverter.ToUInt16(data, offset + 2),
				bhly = data[offset + 4],
				bhlz = data[offset + 5]
			});
			offset += 6;
		}
		position[0] = offset;
	}

	/// <summary>
	/// The default reference is created on the first call only and reused later. externalReferences
	/// is replaced, so the indexes that formula tokens use refer to the entries read by this call
	/// and its recursive calls.
	/// </summary>
	internal override void ambh(EofTrackingReader reader)
	{
		if (defaultReferenceIndex == 0)
		{
			defaultReferenceIndex = Workbook.bcwl().bzou(Workbook.bcwr(), 65535, 65535, true);
		}
		externalReferences = new List<IntList>();
		ReadExternalSheet(reader);
	}

	[ToggleAttribute(false)]
	internal void ReadExternalSheet(EofTrackingReader reader)
	{
		// Any exception ends the read silently, keeping whatever entries and names were added
		// before it.
		try
		{
			IntList references = new IntList();
			this.amaz(reader, 1);
			int offset = 0;
			byte length = GetData()[offset];
			offset++;
			// The text is decoded from byte 1 up to the data end.
			int count = GetDataEnd() - 1;
			string text = TextEncoding.GetString(GetData(), offset, count);
			NameDefinition definition = new NameDefinition();
			// Unless a recognised form below changes them, the entry uses defaultReferenceIndex
			// and the current book index.
			int referenceIndex = defaultReferenceIndex;
			int bookIndex = Workbook.bcwr();
			int lastSheet = 65535;
			int firstSheet = 65535;
			if (text.Length > 1)
			{
				if (text[0] != '\u0003')
				{
					int controlIndex = text.IndexOf('\u0003');
					int bracketIndex = text.IndexOf(']');
					definition = new NameDefinition();
					if (controlIndex != -1 && bracketIndex == -1)
					{
						definition.aofp = text;
						definition.aofs(LinkKind.DDELink);
						// The DDE link gets 65534 as both sheet bounds, and an identical
						// definition found by bgxz is reused instead of adding another.
						firstSheet = 65534;
						lastSheet = 65534;
						int existingIndex = Workbook.bcwu().bgxz(definition);
						if (existingIndex == -1)
						{
							Workbook.bcwu().bgxy(definition);
							bookIndex = Workbook.bcwu().Count - 1;
						}
						else
						{
							bookIndex = existingIndex;
							definition = Workbook.bcwu()[existingIndex];
						}
						referenceIndex = Workbook.bcwl().bzou(bookIndex, firstSheet, lastSheet, true);
					}
					else if (bracketIndex != -1)
					{
						// A leading quote is skipped, and the length passed to the second
						// Substring drops the last character as well. For "'ab]cd'", start is 1
						// and closeIndex is 3, giving book "ab" and sheet "cd"; unquoted "ab]cd"
						// gives the same.
						int start = ((text[0] == '\'') ? 1 : 0);
						int closeIndex = text.IndexOf(']');
						string bookName = text.Substring(start, closeIndex - start).Replace(StringPool.Lookup(-187803666), string.Empty);
						string sheetName = text.Substring(closeIndex + 1, text.Length - closeIndex - start - 1);
						// bgxy with a string returns -1 when the book is absent; a new External
						// definition is then appended and its index is the last one.
						bookIndex = Workbook.bcwu().bgxy(bookName);
						definition = null;
						if (bookIndex == -1)
						{
							definition = new NameDefinition(LinkKind.External);
							definition.aofp = bookName;
							Workbook.bcwu().bgxy(definition);
							bookIndex = Workbook.bcwu().Count - 1;
						}
						else
						{
							definition = Workbook.bcwu()[bookIndex];
						}
						// A sheet name the definition does not know yet is appended by rebuilding
						// its sheet array one element longer. The new sheet's index is the old
						// count, e.g. 2 when two names were present.
						int sheetIndex = definition.aoft(sheetName);
						if (sheetIndex == -1)
						{
							int sheetCount = definition.aofv()?.Length ?? 0;
							string[] sheetNames = new string[sheetCount + 1];
							if (sheetCount != 0)
							{
								Array.Copy(definition.aofv(), 0, sheetNames, 0, definition.aofv().Length);
							}
							sheetNames[sheetCount] = sheetName;
							definition.aofs(sheetNames);
							sheetIndex = sheetCount;
						}
						referenceIndex = Workbook.bcwl().bzou(bookIndex, sheetIndex, sheetIndex, true);
					}
					else
					{
						// bhpd returns the reference index in slot 0 and the book index in slot 1.
						int[] resolved = ReferenceFormatter.bhpd(Workbook, text, false, -1);
						referenceIndex = resolved[0];
						bookIndex = resolved[1];
						definition = Workbook.bcwu()[bookIndex];
					}
				}
				else
				{
					// The marker character is removed and the rest is looked up as a sheet of this
					// workbook; an unknown sheet keeps the default reference.
					text = text.Substring(1);
					Worksheet3 sheet = Workbook.bcwi(text);
					if (sheet != null)
					{
						int sheetIndex = sheet.orp();
						referenceIndex = Workbook.bcwl().bzou(bookIndex, sheetIndex, sheetIndex, true);
						definition = Workbook.bcwu()[bookIndex];
					}
				}
			}
			// Element 0 is the reference index and name indexes follow in read order, so a
			// formula's one-based name number addresses them directly.
			references.Add(referenceIndex);
			externalReferences.Add(references);
			while (true)
			{
				// Following records are peeked by type. 35 adds a name to the current definition
				// and 23 starts another entry through recursion. 89 and 90 are skipped by their
				// length, and any other type ends the loop.
				int recordType = amae.wib();
				if (recordType == 35)
				{
					amae.wid();
					if (definition != null)
					{
						CellReference3 name = new CellReference3(definition);
						name.apdn(amae.wig());
						name.apdn(amae.wie());
						// When apdv is true, the name comes from a fixed table indexed by the
						// value read after skipping 2 bytes. Values 0 to 13 map to pooled strings,
						// and other values add no text.
						if (name.apdv())
						{
							amae.wic(2);
							name.apdm = amae.wii();
							switch (name.apdm)
							{
							case 0:
								name.apdn(StringPool.Lookup(-188251129));
								break;
							case 1:
								name.apdn(StringPool.Lookup(-188251108));
								break;
							case 2:
								name.apdn(StringPool.Lookup(-188250900));
								break;
							case 3:
								name.apdn(StringPool.Lookup(-188250881));
								break;
							case 4:
								name.apdn(StringPool.Lookup(-188250931));
								break;
							case 5:
								name.apdn(StringPool.Lookup(-188250926));
								break;
							case 6:
								name.apdn(StringPool.Lookup(-188250973));
								break;
							case 7:
								name.apdn(StringPool.Lookup(-188250958));
								break;
							case 8:
								name.apdn(StringPool.Lookup(-188250993));
								break;
							case 9:
								name.apdn(StringPool.Lookup(-188250980));
								break;
							case 10:
								name.apdn(StringPool.Lookup(-188250260));
								break;
							case 11:
								name.apdn(StringPool.Lookup(-188250248));
								break;
							case 12:
								name.apdn(StringPool.Lookup(-188250282));
								break;
							case 13:
								name.apdn(StringPool.Lookup(-187941207));
								break;
							}
						}
						else
						{
							// Otherwise the name is a one-byte-length string read from amae's
							// buffer at its current position.
							alzx[0] = amae.why;
							name.apdn(ambb(amae.whx, alzx));
						}
						// An existing name with the same text is reused, otherwise it is appended;
						// either way its index joins the entry's list.
						int nameIndex = definition.aofs(name.apdr(), -1, true);
						if (nameIndex == -1)
						{
							definition.aofu().Add(name);
							nameIndex = definition.aofu().Count - 1;
						}
						references.Add(nameIndex);
					}
					continue;
				}
				if (recordType == 23)
				{
					// wia(-2) is called before the recursive call reads the next entry, and each
					// nested call adds its own IntList to externalReferences.
					amae.wia(-2);
					ReadExternalSheet(reader);
					continue;
				}
				if (recordType == 89)
				{
					amae.wia(amae.whv);
					continue;
				}
				if (recordType != 90)
				{
					break;
				}
				amae.wia(amae.whv);
			}
			amae.wia();
		}
		catch
		{
		}
	}

	/// <summary>
	/// Calls amca, then decodes the record's text from byte 1 to the data end into ExternalNames. A
	/// bcwl reference with book 0 is registered in step: sheets 65534 to 65534 when the text equals
	/// a pooled string, otherwise 0 to 0.
	/// </summary>
	internal override void ambi(EofTrackingReader reader)
	{
		this.amca();
		this.amaz(reader, 1);
		int offset = 0;
		byte length = GetData()[offset];
		offset++;
		int count = GetDataEnd() - 1;
		string text = TextEncoding.GetString(GetData(), offset, count);
		ExternalNames.Add(text);
		if (text == StringPool.Lookup(-187751097))
		{
			Workbook.bcwl().bzou(0, 65534, 65534);
		}
		else
		{
			Workbook.bcwl().bzou(0, 0, 0);
		}
	}

	internal override void ambk(EofTrackingReader reader)
	{
		base.ambk(reader);
		for (int i = 0; i < Workbook.bcvx().Count; i++)
		{
			NameEntry entry = Workbook.bcvx()[i];
			int nameIndex = entry.bjep() - 1;
			int sheetIndex = nameSheetIndexes[i];
			if (sheetIndex >= 1)
			{
				nameIndex = sheetIndex - 1;
			}
			if (nameIndex < 0 || nameIndex >= ExternalNames.Count)
			{
				continue;
			}
			string text = ExternalNames[nameIndex];
			if (text[0] == '\u0003')
			{
				text = text.Substring(1);
			}
			Worksheet3 sheet = Workbook.bcwi(text);
			if (sheet != null)
			{
				entry.bjdg.rrk = sheet.orp() + 1;
			}
		}
	}

	/// <summary>
	/// Called once per name record, in the same order as the workbook's name list, because the
	/// later passes index both by the same i.
	/// </summary>
	internal override void ambf()
	{
		nameSheetIndexes.Add(BitConverter.ToUInt16(Data, 6));
	}

	internal override void ambi()
	{
		if (namesResolved)
		{
			return;
		}
		for (int i = 0; i < ExternalNames.Count; i++)
		{
			string text = ExternalNames[i];
			int start = 0;
			if (text[start] == '\'')
			{
				start++;
			}
			if (text[start] == '\u0003')
			{
				text = text.Substring(1);
				Worksheet3 sheet = Workbook.bcwi(text);
				if (sheet != null)
				{
					CellRef reference = Workbook.bcwl()[i];
					ushort sheetIndex = (ushort)sheet.orp();
					// Both sheet bounds take the same index, so the entry refers to a single
					// sheet.
					reference.bpbd = sheetIndex;
					reference.bpbe = reference.bpbd;
				}
				continue;
			}
			if (text[start] == '\u0001' && text.IndexOf(']') != -1)
			{
				int closeIndex = text.IndexOf(']');
				// Book and sheet are split at ']' with the same Substring lengths and
				// pooled-string removal as in ReadExternalSheet.
				string bookName = text.Substring(start, closeIndex - start).Replace(StringPool.Lookup(-187803666), string.Empty);
				string sheetName = text.Substring(closeIndex + 1, text.Length - closeIndex - start - 1);
				int bookIndex = Workbook.bcwu().bgxy(bookName);
				NameDefinition definition = null;
				if (bookIndex == -1)
				{
					definition = new NameDefinition(LinkKind.External);
					definition.aofp = bookName;
					Workbook.bcwu().bgxy(definition);
					bookIndex = Workbook.bcwu().Count - 1;
				}
				else
				{
					definition = Workbook.bcwu()[bookIndex];
				}
				int sheetIndex = definition.aoft(sheetName);
				if (sheetIndex == -1)
				{
					int sheetCount = definition.aofv()?.Length ?? 0;
					string[] sheetNames = new string[sheetCount + 1];
					if (sheetCount != 0)
					{
						Array.Copy(definition.aofv(), 0, sheetNames, 0, definition.aofv().Length);
					}
					sheetNames[sheetCount] = sheetName;
					definition.aofs(sheetNames);
					sheetIndex = sheetCount;
				}
				CellRef reference = Workbook.bcwl()[i];
				reference.bpbc = (ushort)bookIndex;
				reference.bpbd = (ushort)sheetIndex;
				reference.bpbe = reference.bpbd;
			}
		}
		for (int j = 0; j < nameSheetIndexes.Count; j++)
		{
			int sheetIndex = nameSheetIndexes[j];
			NameEntry entry = Workbook.bcvx()[j];
			// For example, nameSheetIndexes[j] = 2 reads bcwl entry 1, and if its sheet bound is
			// 4, bjdq receives 5.
			if (entry.bjep() == 0 && sheetIndex > 0)
			{
				CellRef reference = Workbook.bcwl()[sheetIndex - 1];
				if (reference != null)
				{
					entry.bjdq(reference.bpbd + 1);
				}
			}
		}
		namesResolved = true;
	}

	/// <summary>
	/// A default request uses code page 1251 and is ignored once any code page has been set; an
	/// explicit code page always replaces TextEncoding. Encoding.GetEncoding throws for a code page
	/// the runtime does not provide.
	/// </summary>
	internal override void lzx(int codePage, bool isDefault)
	{
		if (isDefault)
		{
			if (encodingFixed)
			{
				return;
			}
			codePage = 1251;
		}
		TextEncoding = Encoding.GetEncoding(codePage);
		encodingFixed = true;
	}

	/// <summary>
	/// Parses a drawing-object record: object type at byte 4, flags at 8, and the anchor as
	/// column/offset and row/offset pairs from 10 to 25 (left, top, right, bottom). The macro
	/// length is at 26 and type-specific data starts at 34. The shape is created, anchored and
	/// added to the sheet before its type-specific reader runs.
	/// </summary>
	internal override void ambl(EofTrackingReader reader)
	{
		this.amaz(reader, 4);
		int offset = 0;
		offset += 4;
		int objectType = BitConverter.ToInt16(Data, offset);
		offset += 2;
		offset += 2;
		int flags = BitConverter.ToInt16(Data, offset);
		offset += 2;
		int leftColumn = BitConverter.ToInt16(Data, offset);
		offset += 2;
		int leftOffset = BitConverter.ToInt16(Data, offset);
		offset += 2;
		int topRow = BitConverter.ToInt16(Data, offset);
		offset += 2;
		int topOffset = BitConverter.ToInt16(Data, offset);
		offset += 2;
		int rightColumn = BitConverter.ToInt16(Data, offset);
		offset += 2;
		int rightOffset = BitConverter.ToInt16(Data, offset);
		offset += 2;
		int bottomRow = BitConverter.ToInt16(Data, offset);
		offset += 2;
		int bottomOffset = BitConverter.ToInt16(Data, offset);
		offset += 2;
		int macroLength = BitConverter.ToInt16(Data, offset);
		offset += 2;
		offset += 6;
		// CreateShape returns null only for a type 8 record shorter than 54 bytes, which is then
		// dropped.
		CellData shape = CreateShape(objectType);
		if (shape == null)
		{
			return;
		}
		// On a sheet where oqp() holds, a kind-20 shape is skipped if it spans exactly one row at
		// the top of the oqn/opj range and lies inside its columns. A left column of 255 with a
		// right column of 0 is treated as ending at 256 so the width test can pass.
		if (shape.GetKind() == (ShapeKind4)20 && CurrentCell.oqp())
		{
			CellRange4 range = new CellRange4(CurrentCell.oqn().bnjf, CurrentCell.opj());
			int firstColumn = leftColumn;
			int lastColumn = rightColumn;
			if (firstColumn == 255 && lastColumn == 0)
			{
				lastColumn = 256;
			}
			if (topRow == range.Area().bhlw && bottomRow == range.Area().bhlw + 1 && lastColumn - firstColumn >= 1 && lastColumn <= range.Area().bhlz + 1 && firstColumn >= range.Area().bhly)
			{
				return;
			}
		}
		shape.SetLinkedBounds((Anchor)2, topRow, topOffset, leftColumn, leftOffset, bottomRow, bottomOffset, rightColumn, rightOffset);
		CurrentCell.ork().baui(shape);
		// Flag bits: 0x10 sets the attribute flag, a clear 0x200 sets the wrap flag, and 0x400
		// sets the outline flag. Flags 0x0410 therefore set all three.
		if ((flags & 0x10) != 0)
		{
			shape.SetAttributeFlag(true);
		}
		if ((flags & 0x200) == 0)
		{
			shape.SetWrapFlag(true);
		}
		if ((flags & 0x400) != 0)
		{
			shape.SetOutlineFlag(true);
		}
		// Each reader starts at offset 34. Types without a reader here (0, 10, 13, 15, 16, 18, 20
		// and above) keep only their anchor and flags.
		switch (objectType)
		{
		case 1:
			offset = ReadLineShape(shape, offset);
			break;
		case 2:
		case 3:
		case 4:
		case 5:
			offset = ReadTextShape(shape, offset, false, true, macroLength);
			break;
		case 6:
			offset = ReadTextShape(shape, offset, true, true, macroLength);
			break;
		case 7:
		case 14:
			offset = ReadTextShape(shape, offset, true, true, macroLength);
			break;
		case 11:
		case 12:
		case 19:
			offset = ReadControlShape(shape, offset, true, true, macroLength);
			break;
		case 17:
			offset = ReadControlShape(shape, offset, false, true, macroLength);
			break;
		case 8:
			ReadOleObject(shape, offset, reader, macroLength);
			break;
		case 9:
			offset = ReadTextShape(shape, offset, false, true, macroLength);
			break;
		case 0:
			break;
		case 20:
			break;
		}
		// Chart objects also build a clp from the chart's TargetValue and run bapp with the
		// reader.
		if (objectType == 5)
		{
			new clp(this, reader, Workbook, CurrentCell, ((ViewBinding)(object)shape).TargetValue()).bapp();
		}
	}

	private void ReadOleObject(CellData shape, int offset, EofTrackingReader reader, int macroLength)
	{
		// The shared fill and line block is read first, with no text and no name.
		offset = ReadTextShape(shape, offset, false, false, macroLength);
		// Kind 8 comes from CreateShape's AnnotationField branch; any other kind here comes from
		// the EmbeddedOleObject branch.
		if (shape.GetKind() == (ShapeKind4)8)
		{
			// A nonzero Int32 six bytes past the fill and line block means a formula follows the
			// optional name.
			int formulaFlag = BitConverter.ToInt32(Data, offset + 6);
			CurrentCell.ore().rgn((AnnotationField)(object)shape);
			offset += 16;
			if (offset < Data.Length)
			{
				int nameLength = Data[offset];
				if (nameLength != 0)
				{
					if (offset + nameLength + 1 > RecordLength)
					{
						return;
					}
					alzx[0] = offset;
					string name = ambb(Data, alzx);
					shape.SetName(name);
					offset = alzx[0];
					if (!string.IsNullOrEmpty(name))
					{
						// Names are padded: with its length byte, a name of up to three characters
						// fills 4 bytes, and a longer one is padded to an even size. A 2-character
						// name adds 1 byte, a 5-character name none, and a 6-character name 1.
						int size = name.Length + 1;
						if (size <= 4)
						{
							offset += 4 - size;
						}
						else
						{
							offset += size % 2;
						}
					}
				}
			}
			// The formula block is a 2-byte length, 4 more bytes, then the tokens. The length and
			// tokens are joined into the buffer shape lzx(byte[]) expects, and the 2-byte header
			// of its result is removed before storing.
			if (formulaFlag != 0 && offset + 2 < RecordLength)
			{
				int formulaLength = BitConverter.ToInt16(Data, offset);
				if (formulaLength + 6 + offset <= RecordLength)
				{
					byte[] formula = new byte[formulaLength + 2];
					Buffer.BlockCopy(Data, offset, formula, 0, 2);
					Buffer.BlockCopy(Data, offset + 6, formula, 2, formulaLength);
					formula = lzx(formula);
					byte[] converted = new byte[formula.Length - 2];
					Array.Copy(formula, 2, converted, 0, converted.Length);
					((AnnotationField)(object)shape).ExtraData = converted;
					((AnnotationField)(object)shape).btqy = true;
				}
			}
		}
		else
		{
			// The embedded object is registered with ori() before its fields are read.
			CurrentCell.ori().bady((EmbeddedOleObject)(object)shape);
			offset += 6;
			BitConverter.ToInt32(Data, offset);
			offset += 6;
			offset += 4;
			// A name is read only when the Int32 here is not 5 and its first byte is nonzero, and
			// it is stored only when its first character is not zero.
			if (BitConverter.ToInt32(Data, offset) != 5 && Data[offset] != 0)
			{
				alzx[0] = offset;
				string name = ambb(Data, alzx);
				if (!string.IsNullOrEmpty(name) && name[0] != 0)
				{
					shape.SetName(name);
				}
				offset = alzx[0];
			}
			offset += 12;
			if (offset < RecordLength)
			{
				int progIdLength = BitConverter.ToInt16(Data, offset);
				// If the prog-id length would run past the record, the reader steps back 6 bytes,
				// takes the length from there and clears the wrap flag. The prog id is then read
				// only if it ends before the record end.
				if (progIdLength != 0 && progIdLength + offset > RecordLength)
				{
					if (shape.GetWrapFlag())
					{
						shape.SetWrapFlag(false);
					}
					offset -= 6;
					progIdLength = BitConverter.ToInt16(Data, offset);
				}
				offset += 2;
				if (progIdLength != 0 && progIdLength + offset < RecordLength)
				{
					alzx[0] = offset;
					((EmbeddedOleObject)(object)shape).SetProgId(lzx(Data, alzx, progIdLength));
					offset = alzx[0];
				}
			}
			// The link id is the last 4 bytes of the record, the same bytes CreateShape used to
			// choose this class.
			int linkId = BitConverter.ToInt32(Data, RecordLength - 4);
			((EmbeddedOleObject)(object)shape).SetLinkId(linkId);
		}
		// An image record may follow. The next record type is read, and unless it is 127, the
		// reader moves back 2 bytes and leaves the record for the caller.
		byte[] header = new byte[2];
		if (reader.ReadUInt16(header) != 127)
		{
			reader.SeekRelative(-2);
			return;
		}
		this.amaz(reader, 8);
		offset = 0;
		// The image record holds the format at 0, an unused Int16 at 2, and at 4 the number of
		// image bytes still to copy; copying starts at offset 8.
		int imageFormat = BitConverter.ToInt16(Data, offset);
		offset += 2;
		BitConverter.ToInt16(Data, offset);
		offset += 2;
		int remaining = BitConverter.ToInt32(Data, offset);
		offset += 4;
		if (remaining < 0)
		{
			return;
		}
		MemoryStream imageStream = new MemoryStream();
		int written = 0;
		if (imageFormat == 9)
		{
			// Format 9 gets a 54-byte header written ahead of the data. The bounds keep remaining
			// - 12 + 54 within int: the largest allowed value, int.MaxValue - 42, gives exactly
			// int.MaxValue.
			if (remaining < 12 || remaining > int.MaxValue - 42)
			{
				return;
			}
			// For remaining 1012, imageLength is 1054 and the size written at header byte 34 is
			// 1000. Record bytes 12 and 14 fill header fields 18 and 22, and 12 source bytes are
			// skipped.
			int imageLength = remaining - 12 + 54;
			byte[] bitmapHeader = new byte[54];
			bitmapHeader[0] = 66;
			bitmapHeader[1] = 77;
			Array.Copy(BitConverter.GetBytes(imageLength), 0, bitmapHeader, 2, 4);
			written = 10;
			bitmapHeader[written] = 54;
			written += 4;
			bitmapHeader[written] = 40;
			written += 4;
			Array.Copy(Data, 12, bitmapHeader, written, 2);
			written += 4;
			Array.Copy(Data, 14, bitmapHeader, written, 2);
			written += 4;
			bitmapHeader[written] = 1;
			written += 2;
			bitmapHeader[written] = 24;
			written += 2;
			written += 4;
			Array.Copy(BitConverter.GetBytes(imageLength - 54), 0, bitmapHeader, written, 4);
			written += 4;
			written = 54;
			imageStream.Write(bitmapHeader, 0, written);
			remaining -= 12;
			offset += 12;
		}
		else if (imageFormat == 2)
		{
			// Format 2 skips a leading block whose size is the Int16 at offset 8. When that is 0,
			// eight zero bytes followed by either marker value also mean an 8-byte skip. A skip
			// outside 0..remaining abandons the image.
			int skip = BitConverter.ToInt16(Data, offset);
			if (skip == 0 && offset + 12 < RecordLength && BitConverter.ToInt64(Data, offset) == 0L)
			{
				int marker = BitConverter.ToInt32(Data, offset + 8);
				if (marker == 589825 || marker == 589824)
				{
					skip = 8;
				}
			}
			if (skip < 0 || skip > remaining)
			{
				return;
			}
			offset += skip;
			remaining -= skip;
		}
		// Bytes are copied from this record, then from continuation records loaded with
		// amaz(reader, 0) at offset 0, until remaining reaches 0. For example, remaining 10000
		// with 8204 bytes left in the first record copies 8204, then 1796 from the next. An empty
		// continuation or a negative chunk ends the loop.
		while (remaining > 0)
		{
			int chunk = RecordLength - offset;
			if (chunk > remaining)
			{
				chunk = remaining;
			}
			if (chunk < 0 || (chunk == 0 && offset == 0))
			{
				break;
			}
			if (chunk > 0)
			{
				imageStream.Write(Data, offset, chunk);
			}
			written += chunk;
			remaining -= chunk;
			if (remaining > 0)
			{
				reader.ReadUInt16(header);
				this.amaz(reader, 0);
				offset = 0;
			}
		}
		// The bytes go to the annotation's btrc or to the embedded object's link image, depending
		// on the kind.
		byte[] image = imageStream.ToArray();
		if (shape.GetKind() == (ShapeKind4)8)
		{
			((AnnotationField)(object)shape).btrc(image);
		}
		else
		{
			((EmbeddedOleObject)(object)shape).SetLinkImage(image);
		}
	}

	/// <summary>
	/// Maps the object type to a new shape on CurrentCell.ork(). Unlisted types such as 10 give a
	/// MethodNode, and 6 and 13 both give a SectionLocator. Type 5 registers a ChartItem with orc()
	/// and returns its bwox shape. Type 8 gives an EmbeddedOleObject when byte 50 holds a nonzero
	/// Int32, amau exists and bwkv finds the key made of a pooled prefix and the record's last 4
	/// bytes; otherwise it gives an AnnotationField.
	/// </summary>
	private CellData CreateShape(int objectType)
	{
		switch (objectType)
		{
		case 0:
			return new Frame2(CurrentCell.ork());
		case 1:
			return new fea(CurrentCell.ork());
		case 2:
			return new DataSetCopier(CurrentCell.ork());
		case 3:
			return new eae(CurrentCell.ork());
		case 4:
			return new LineArrowheads(CurrentCell.ork());
		case 5:
		{
			ChartItem chart = new ChartItem(CurrentCell);
			CurrentCell.orc().apvg(chart);
			return chart.bwox();
		}
		case 6:
			return new SectionLocator(CurrentCell.ork());
		case 7:
			return new PropNode(CurrentCell.ork());
		case 8:
			if (54 > GetDataEnd())
			{
				return null;
			}
			if (BitConverter.ToInt32(Data, 50) != 0 && amau != null)
			{
				int linkId = BitConverter.ToInt32(Data, RecordLength - 4);
				string key = StringPool.Lookup(-187817177) + StringConverter.FormatIntSpecG(linkId);
				if (amau.zvl().bwkv(key) != null)
				{
					return new EmbeddedOleObject(CurrentCell.ork());
				}
			}
			return new AnnotationField(CurrentCell.ork());
		case 9:
			return new evf(CurrentCell.ork());
		case 11:
			return new CheckBoxControl(CurrentCell.ork());
		case 12:
			return new LinkedBlob(CurrentCell.ork());
		case 13:
			return new SectionLocator(CurrentCell.ork());
		case 14:
			return new FieldNode(CurrentCell.ork());
		case 15:
			return new fqq(CurrentCell.ork());
		case 16:
			return new PictureShape2(CurrentCell.ork());
		case 17:
			return new GroupShape(CurrentCell.ork());
		case 18:
			return new TextShape(CurrentCell.ork());
		case 19:
			return new BlockGroup(CurrentCell.ork());
		case 20:
			return new DocumentNode(CurrentCell.ork());
		default:
			return new MethodNode(CurrentCell.ork());
		}
	}

	/// <summary>
	/// Reads the line block, then 2 bytes of arrow flags and a direction byte. Returns the offset
	/// after them, or RecordLength when the flags would not fit.
	/// </summary>
	private int ReadLineShape(CellData shape, int offset)
	{
		offset = ReadLineFormat(shape, offset);
		if (offset + 2 > RecordLength)
		{
			return RecordLength;
		}
		int arrowFlags = BitConverter.ToInt16(Data, offset);
		offset += 2;
		TextLayout4 line = shape.LegacyLine;
		cdk arrowLength = cdk.Short;
		ant arrowWidth = ant.Narrow;
		// Bits 4-7 pick the width, bits 8-11 the length and bits 0-3 the style; unlisted values
		// keep Narrow and Short. For example, 0x0212 gives style 2 (Arrow), width Medium and
		// length Long.
		switch ((arrowFlags & 0xF0) >> 4)
		{
		case 0:
			arrowWidth = ant.Narrow;
			break;
		case 1:
			arrowWidth = ant.Medium;
			break;
		case 2:
			arrowWidth = ant.Wide;
			break;
		}
		switch ((arrowFlags & 0xF00) >> 8)
		{
		case 0:
			arrowLength = cdk.Short;
			break;
		case 1:
			arrowLength = cdk.Medium;
			break;
		case 2:
			arrowLength = cdk.Long;
			break;
		}
		// Styles 1 and 2 set only the blho end, while 3 and 4 set both ends with the same length
		// and width. Style 0 and other values add no arrowhead.
		switch (arrowFlags & 0xF)
		{
		case 1:
			line.blho(duj.ArrowOpen);
			line.blho(arrowLength);
			line.blho(arrowWidth);
			break;
		case 2:
			line.blho(duj.Arrow);
			line.blho(arrowLength);
			line.blho(arrowWidth);
			break;
		case 3:
			line.blhm(duj.ArrowOpen);
			line.blho(duj.ArrowOpen);
			line.blho(arrowLength);
			line.blho(arrowWidth);
			line.blhm(arrowLength);
			line.blhm(arrowWidth);
			break;
		case 4:
			line.blhm(duj.Arrow);
			line.blho(duj.Arrow);
			line.blho(arrowLength);
			line.blho(arrowWidth);
			line.blhm(arrowLength);
			line.blhm(arrowWidth);
			break;
		}
		// Direction 1 sets akzy, 3 sets albi, and 2 sets both; the direction field takes 2 bytes.
		int direction = Data[offset];
		switch (direction)
		{
		case 1:
			shape.akzy(true);
			break;
		case 2:
			shape.akzy(true);
			shape.albi(true);
			break;
		case 3:
			shape.albi(true);
			break;
		}
		offset += 2;
		return offset;
	}

	/// <summary>
	/// Reads color, style, weight and automatic flags, and always returns the offset 4 bytes later.
	/// Flag bit 0 selects fill kind 0 and style 255 selects kind 1. Otherwise it sets kind 2 with
	/// the color index, a dash style for styles 1-4, and a width of 0.25 for weight 0 or 1.0, 2.0,
	/// 3.0 for weights 1-3. Other style or weight values keep the current setting.
	/// </summary>
	private int ReadLineFormat(CellData shape, int offset)
	{
		int color = Data[offset];
		offset++;
		int style = Data[offset];
		offset++;
		int weight = Data[offset];
		offset++;
		byte autoFlags = Data[offset];
		offset++;
		if ((autoFlags & 1) != 0)
		{
			shape.GetLine().aaah((FillKind2)0);
			return offset;
		}
		ColumnFormatter2 lineFormat = shape.GetLine();
		if (style == 255)
		{
			lineFormat.aaah((FillKind2)1);
			return offset;
		}
		lineFormat.aaah((FillKind2)2);
		lineFormat.aaat().ajji.anii((ColorModel)3, color);
		switch (style)
		{
		case 1:
			lineFormat.aovh(DashStyle2.Dash);
			break;
		case 2:
			lineFormat.aovh(DashStyle2.RoundDot);
			break;
		case 3:
			lineFormat.aovh(DashStyle2.DashDot);
			break;
		case 4:
			lineFormat.aovh(DashStyle2.DashDotDot);
			break;
		}
		switch (weight)
		{
		case 0:
			lineFormat.aovh(0.25);
			break;
		case 1:
			lineFormat.aovh(1.0);
			break;
		case 2:
			lineFormat.aovh(2.0);
			break;
		case 3:
			lineFormat.aovh(3.0);
			break;
		}
		return offset;
	}

	/// <summary>
	/// Reads back color, fore color, pattern and automatic flags, and returns the offset 4 bytes
	/// later. Automatic fills and pattern 0 leave the fill unchanged, and pattern 1 is a solid fill
	/// in the fore color. Patterns that GetPatternType maps become pattern fills using both colors,
	/// while code 50 means unmapped and nothing is set.
	/// </summary>
	private int ReadFillFormat(CellData shape, int offset)
	{
		int backColor = Data[offset];
		offset++;
		int foreColor = Data[offset];
		offset++;
		int pattern = Data[offset];
		offset++;
		byte autoFlags = Data[offset];
		offset++;
		if ((autoFlags & 1) != 0)
		{
			return offset;
		}
		FillFormatCore fill = shape.GetFill();
		if (pattern != 0)
		{
			if (pattern == 1)
			{
				fill.SetFillType((FillKind2)2);
				fill.GetSolidFill().ajji.anii((ColorModel)3, foreColor);
			}
			else
			{
				FormatCode2 patternType = GetPatternType(pattern);
				if (patternType != (FormatCode2)50)
				{
					fill.SetFillType((FillKind2)5);
					fill.GetPatternFill().vuq(patternType);
					fill.GetPatternFill().vup.anii((ColorModel)3, foreColor);
					fill.GetPatternFill().vuo.anii((ColorModel)3, backColor);
				}
			}
		}
		return offset;
	}

	/// <summary>
	/// Translates pattern numbers 2-18 to FormatCode2 values; every other number gives 50, which
	/// ReadFillFormat treats as unmapped.
	/// </summary>
	private static FormatCode2 GetPatternType(int pattern)
	{
		switch (pattern)
		{
		case 2:
			return (FormatCode2)7;
		case 3:
			return (FormatCode2)9;
		case 4:
			return (FormatCode2)13;
		case 5:
			return (FormatCode2)25;
		case 6:
			return (FormatCode2)24;
		case 7:
			return (FormatCode2)16;
		case 8:
			return (FormatCode2)17;
		case 9:
			return (FormatCode2)46;
		case 10:
			return (FormatCode2)42;
		case 11:
			return (FormatCode2)21;
		case 12:
			return (FormatCode2)20;
		case 13:
			return (FormatCode2)14;
		case 14:
			return (FormatCode2)15;
		case 15:
			return (FormatCode2)44;
		case 16:
			return (FormatCode2)5;
		case 17:
			return (FormatCode2)4;
		case 18:
			return (FormatCode2)3;
		default:
			return (FormatCode2)50;
		}
	}

	/// <summary>
	/// Reads a control object: fill, line, 2 unused bytes, a kind-specific fixed part, an optional
	/// padded name and a macro block. Then comes a link formula (except for kind 19), optional
	/// text, and for kind 12 a check state. Returns the offset after the last part read.
	/// </summary>
	private int ReadControlShape(CellData shape, int offset, bool hasText, bool hasName, int macroLength)
	{
		offset = ReadFillFormat(shape, offset);
		offset = ReadLineFormat(shape, offset);
		BitConverter.ToInt16(Data, offset);
		offset += 2;
		// Kind 12 skips 10 bytes here and 34 more in the final else branch, 44 in all; kinds 11
		// and 19 skip 32 and 38.
		if (shape.GetKind() == (ShapeKind4)12)
		{
			offset += 10;
			BitConverter.ToInt32(Data, offset);
		}
		if (shape.GetKind() == (ShapeKind4)11)
		{
			offset += 32;
		}
		else if (shape.GetKind() == (ShapeKind4)19)
		{
			offset += 38;
		}
		else if (shape.GetKind() == (ShapeKind4)17)
		{
			// Group fields start 4 bytes in and are stored in order. One of them is a flag that is
			// true only when it equals 1, and the part ends 2 bytes after buwa.
			GroupShape group = (GroupShape)(object)shape;
			offset += 4;
			group.buwc(BitConverter.ToUInt16(Data, offset));
			offset += 2;
			group.buvv = BitConverter.ToUInt16(Data, offset);
			offset += 2;
			group.buvw = BitConverter.ToUInt16(Data, offset);
			offset += 2;
			group.buvx = BitConverter.ToUInt16(Data, offset);
			offset += 2;
			group.buvy = BitConverter.ToUInt16(Data, offset);
			offset += 2;
			group.buwc(BitConverter.ToUInt16(Data, offset) == 1);
			offset += 2;
			group.buwa = BitConverter.ToUInt16(Data, offset);
			offset += 2;
			offset += 2;
		}
		else
		{
			offset += 34;
		}
		int nameLength = 0;
		if (hasName)
		{
			alzx[0] = offset;
			nameLength = Data[offset];
			// On a sheet whose state is 6, a kind-12 name with a nonzero length and a zero second
			// byte is not read, and offset stays at the length byte.
			if (shape.GetKind() == (ShapeKind4)12 && CurrentCell.opn() == (SheetState)6 && nameLength != 0 && Data[offset + 1] == 0)
			{
				hasName = false;
			}
			if (hasName)
			{
				string name = ambb(Data, alzx);
				offset = alzx[0];
				if (offset < Data.Length)
				{
					if (!string.IsNullOrEmpty(name))
					{
						shape.SetName(name);
						// Padding follows the same rule as in ReadOleObject, counted from the
						// length byte; an empty name costs one extra byte.
						int size = nameLength + 1;
						if (size <= 4)
						{
							offset += 4 - size;
						}
						else
						{
							offset += size % 2;
						}
					}
					else
					{
						offset++;
					}
				}
			}
		}
		// A zero nameLength, including the case where no name was read, moves back 2 bytes. After
		// an empty name, that cancels the length byte and the extra byte.
		if (nameLength == 0)
		{
			offset -= 2;
		}
		// The macro block is an Int16 size followed by that many bytes.
		int macroSize = BitConverter.ToInt16(Data, offset);
		offset += macroSize + 2;
		if (!(shape.GetKind() == (ShapeKind4)19))
		{
			if (offset >= RecordLength)
			{
				return offset;
			}
			// The link block's Int16 length alone decides where the next part starts. Inside the
			// block, the formula length is 2 bytes in and its tokens 8 bytes in, joined into the
			// length-prefixed buffer that lzx(byte[]) takes.
			int linkLength = BitConverter.ToInt16(Data, offset);
			int nextOffset = offset + linkLength + 2;
			if (linkLength != 0)
			{
				offset += 2;
				int formulaLength = BitConverter.ToInt16(Data, offset);
				offset += 6;
				byte[] formula = new byte[2 + formulaLength];
				Buffer.BlockCopy(Data, offset - 6, formula, 0, 2);
				Buffer.BlockCopy(Data, offset, formula, 2, formulaLength);
				formula = lzx(formula);
				byte[] converted = new byte[formula.Length - 2];
				Buffer.BlockCopy(formula, 2, converted, 0, converted.Length);
				shape.ImageBytes = converted;
			}
			offset = nextOffset;
		}
		int textLength = 0;
		if (hasText)
		{
			// Text is an Int16 length and that many bytes, padded to even; 5 characters advance 8
			// bytes in all.
			textLength = BitConverter.ToInt16(Data, offset);
			offset += 2;
			alzx[0] = offset;
			string text = lzx(Data, alzx, textLength);
			offset = alzx[0] + textLength % 2;
			shape.GetTextFrame().bibt = text;
			shape.GetTextBodyProperties().tjc(StringPool.Lookup(-188250336));
			shape.GetTextBodyProperties().tit(9);
			ShapeKind4 kind = shape.GetKind();
			// The unsigned comparison holds only for kinds 11 and 12, because smaller kinds wrap
			// to large values.
			if ((uint)(kind - 11) <= 1u)
			{
				shape.SetColorScheme(Alignment8.Center);
			}
		}
		if (shape.GetKind() == (ShapeKind4)12)
		{
			ReadCheckState(shape, offset);
		}
		return offset;
	}

	/// <summary>
	/// The byte at offset gives the selected state. Six bytes later, a clear bit 0 in the Int16
	/// enables the effect flag.
	/// </summary>
	private void ReadCheckState(CellData shape, int offset)
	{
		LinkedBlob blob = (LinkedBlob)(object)shape;
		blob.IsSelected = Data[offset] != 0;
		offset += 2;
		offset += 4;
		if ((BitConverter.ToInt16(Data, offset) & 1) == 0)
		{
			shape.SetEffectEnabled(true);
		}
	}

	/// <summary>
	/// Reads the block shared by text-bearing objects: fill, line and a 2-byte options field. When
	/// hasText, 26 bytes follow, holding the text length and alignment options. Then come
	/// kind-specific skips, an optional name, an optional macro formula, and the text with its
	/// formatting runs. Returns Data.Length when fewer than 4 bytes remain after the fill.
	/// </summary>
	private int ReadTextShape(CellData shape, int offset, bool hasText, bool hasName, int macroLength)
	{
		offset = ReadFillFormat(shape, offset);
		if (offset + 4 > Data.Length)
		{
			return Data.Length;
		}
		offset = ReadLineFormat(shape, offset);
		int options = BitConverter.ToInt16(Data, offset);
		// Bit 0 of the options switches kinds 2 and 6 to shape type 2, and bit 1 enables their
		// effect flag. For kind 4 the low byte is a direction, handled as in ReadLineShape.
		switch (shape.GetKind())
		{
		case (ShapeKind4)2:
		case (ShapeKind4)6:
			if ((options & 1) != 0)
			{
				shape.SetShapeType((ShapeKind2)2);
			}
			if ((options & 2) != 0)
			{
				shape.SetEffectEnabled(true);
			}
			break;
		case (ShapeKind4)4:
			switch (Data[offset])
			{
			case 1:
				shape.akzy(true);
				break;
			case 2:
				shape.akzy(true);
				shape.albi(true);
				break;
			case 3:
				shape.albi(true);
				break;
			}
			break;
		case (ShapeKind4)3:
		case (ShapeKind4)5:
			break;
		}
		offset += 2;
		int textLength = 0;
		if (hasText)
		{
			textLength = BitConverter.ToInt16(Data, offset);
			offset += 2;
			offset += 2;
			BitConverter.ToInt16(Data, offset);
			offset += 2;
			BitConverter.ToInt16(Data, offset);
			offset += 2;
			offset += 2;
			int textOptions = BitConverter.ToInt16(Data, offset);
			offset += 2;
			BitConverter.ToInt16(Data, offset);
			offset += 2;
			offset += 12;
			// Bits 1-3 of the text options give the horizontal alignment and bits 4-6 the vertical
			// one; 0x24 gives 2 and 2, centering both ways. Kind 6 with horizontal value 1 also
			// gets insets of 2.88 and 0.
			if (shape.GetKind() == (ShapeKind4)6 && ((textOptions & 0xE) >> 1) == 1)
			{
				shape.GetTextFrame().cdlo.SetLeftInset(2.88);
				shape.GetTextFrame().cdlo.SetRightInset(0.0);
			}
			int horizontal = (textOptions & 0xE) >> 1;
			TextBodyProperties body = shape.GetTextFrame().cdlo;
			switch (horizontal)
			{
			case 1:
				body.SetHorizontalAlignment(Alignment8.Left);
				break;
			case 2:
				body.SetHorizontalAlignment(Alignment8.Center);
				shape.GetTextFrame().bicq().aose(Alignment8.Center);
				break;
			case 3:
				body.SetHorizontalAlignment(Alignment8.Right);
				shape.GetTextFrame().bicq().aose(Alignment8.Right);
				break;
			case 4:
				body.SetHorizontalAlignment(Alignment8.Justify);
				break;
			}
			switch ((textOptions & 0x70) >> 4)
			{
			case 1:
				body.SetVerticalAlignment(Alignment8.Left);
				break;
			case 2:
				body.SetVerticalAlignment(Alignment8.Center);
				break;
			case 3:
				body.SetVerticalAlignment(Alignment8.Right);
				break;
			case 4:
				body.SetVerticalAlignment(Alignment8.Justify);
				break;
			}
		}
		if (shape.GetKind() == (ShapeKind4)9)
		{
			offset += 22;
		}
		// The name is tried only when it fits and the bytes here do not match the macro block. An
		// Int16 v read as a formula length gives v + 6 + v % 2 (14 for v = 7), and equality with
		// macroLength means no name is present.
		if (hasName)
		{
			if (shape.GetKind() == (ShapeKind4)5)
			{
				offset += 18;
			}
			if (offset < RecordLength && offset + Data[offset] < RecordLength)
			{
				int blockSize = BitConverter.ToInt16(Data, offset);
				blockSize = blockSize + 6 + blockSize % 2;
				if (blockSize != macroLength)
				{
					alzx[0] = offset;
					int nameLength = Data[offset];
					string name = ambb(Data, alzx);
					offset = alzx[0];
					if (offset < Data.Length)
					{
						if (!string.IsNullOrEmpty(name))
						{
							shape.SetName(name);
							int size = nameLength + 1;
							if (size <= 4)
							{
								offset += 4 - size;
							}
							else
							{
								offset += size % 2;
							}
						}
						else
						{
							offset++;
						}
					}
				}
			}
		}
		// The macro formula is an Int16 length, 4 more bytes and the tokens, then aligned by
		// AlignOffset.
		if (macroLength > 0 && offset + 6 < RecordLength)
		{
			int formulaLength = BitConverter.ToInt16(Data, offset);
			offset += 6 + formulaLength;
			offset = AlignOffset(offset, formulaLength, 0);
		}
		if (hasText && offset + textLength < RecordLength)
		{
			alzx[0] = offset;
			string text = lzx(Data, alzx, textLength);
			offset = alzx[0];
			// Odd-length text is padded to an even byte count.
			if (text.Length % 2 != 0)
			{
				offset++;
			}
			shape.GetTextFrame().bibt = text;
			// Every run after the first takes the first run's alignment.
			RunList runs = shape.GetTextFrame().bicl();
			for (int i = 1; i < runs.ayhc(); i++)
			{
				runs[i].aose(runs[0].aota());
			}
			// Formatting runs are 8-byte entries with a start at 0 and a font index at 2, and a
			// run ends where the next entry starts. An entry with no following entry in the record
			// ends where it starts, so it is skipped. Font indexes above 4 are lowered by one, and
			// a run covering the whole text sets the body font. For example, entries (0, font 6)
			// and (3, …) give font 5 to characters 0-2.
			while (offset + 8 <= RecordLength)
			{
				int start = BitConverter.ToInt16(Data, offset);
				int fontIndex = BitConverter.ToInt16(Data, offset + 2);
				if (fontIndex > 4)
				{
					fontIndex--;
				}
				int end = start;
				if (offset + 10 < RecordLength)
				{
					end = BitConverter.ToInt16(Data, offset + 8);
				}
				offset += 8;
				if (start >= text.Length || start == end || fontIndex >= Workbook.bcxb().Count || fontIndex < 0)
				{
					continue;
				}
				if (start == 0 && end - start == text.Length)
				{
					shape.GetTextBodyProperties().tij(Workbook.bcxb()[fontIndex], (CopyContext)null);
					continue;
				}
				shape.GetTextFrame().bicb(start, end - start).wpd().tij(Workbook.bcxb()[fontIndex], (CopyContext)null);
			}
		}
		return offset;
	}

	/// <summary>
	/// Skips the padding after a block of length plus extra bytes. A zero length costs 1 byte, a
	/// total up to 4 is padded to 4, and a longer one is padded to even. Length 3 adds 1, 6 adds 0
	/// and 7 adds 1.
	/// </summary>
	private int AlignOffset(int offset, int length, int extra)
	{
		if (length != 0)
		{
			int size = length + extra;
			if (size <= 4)
			{
				offset += 4 - size;
			}
			else
			{
				offset += size % 2;
			}
		}
		else
		{
			offset++;
		}
		return offset;
	}

	internal override void lzx(EofTrackingReader reader)
	{
	}

	/// <summary>
	/// Decodes count bytes of the current data at the shared cursor alzx[0] and moves the cursor
	/// past them.
	/// </summary>
	internal override string lzx(int count)
	{
		string result = TextEncoding.GetString(GetData(), alzx[0], count);
		alzx[0] += count;
		return result;
	}

	internal override string abmb()
	{
		return ambb(GetData(), alzx);
	}

	/// <summary>
	/// Reads a string with a one-byte length prefix and leaves position[0] after it. Bytes 03 'a'
	/// 'b' 'c' at 10 return "abc" with position[0] = 14.
	/// </summary>
	internal override string ambb(byte[] data, int[] position)
	{
		int offset = position[0];
		int length = data[offset];
		offset++;
		position[0] = offset + length;
		return TextEncoding.GetString(data, offset, length);
	}

	internal override string lzx(byte[] data, int offset)
	{
		byte length = Data[offset];
		string text = null;
		if (length != 0)
		{
			alzx[0] = offset;
			text = ambb(data, alzx);
			if (text[0] == '\u0002')
			{
				text = text.Substring(1);
			}
			return NameDefinition.aoga(text);
		}
		return null;
	}

	/// <summary>
	/// Reads a UInt16 count, then up to 1024 UInt16 indexes from byte 2. Each index goes to ranges
	/// when that is given, otherwise to counts.
	/// </summary>
	internal override void lzx(EofTrackingReader reader, RangeCollection ranges, CountSource counts)
	{
		this.amaz(reader, 2);
		ushort count = BitConverter.ToUInt16(GetData(), 0);
		for (int i = 0; i < count && i < 1024; i++)
		{
			int index = BitConverter.ToUInt16(GetData(), 2 * i + 2);
			if (ranges != null)
			{
				ranges.AddFullRange(index);
			}
			else
			{
				counts.akup(index);
			}
		}
	}

	/// <summary>
	/// Reads a row Int16 at 0, a column byte at 2 and an Int16-length string at 4, then sets that
	/// text on the entry afpm returns. Any exception drops the record silently.
	/// </summary>
	internal override void ambn(EofTrackingReader reader)
	{
		this.amaz(reader, 4);
		try
		{
			int row = BitConverter.ToInt16(GetData(), 0);
			byte column = GetData()[2];
			alzx[0] = 4;
			string text = lzx(GetData(), alzx);
			int index = CurrentCell.ord().afpm(row, column);
			CurrentCell.ord()[index].azxp(text);
		}
		catch
		{
		}
	}

	internal override void ambe(EofTrackingReader reader)
	{
		ambq(reader);
	}

	/// <summary>
	/// Reads a one-byte-length string starting at byte 2 through the shared cursor.
	/// </summary>
	internal override string ambb(byte[] data)
	{
		alzx[0] = 2;
		return ambb(data, alzx);
	}

	/// <summary>
	/// Loads the record and reads an Int16-length string from byte 0.
	/// </summary>
	internal override string amba(EofTrackingReader reader)
	{
		this.amaz(reader, 2);
		alzx[0] = 0;
		return lzx(GetData(), alzx);
	}

	internal override void ambb(EofTrackingReader reader)
	{
		this.amay(reader, 2);
	}

	internal override void ambo(EofTrackingReader reader)
	{
		this.amaz(reader, 0);
	}

	internal override void ambm(EofTrackingReader reader)
	{
		this.amaz(reader, 0);
	}

	internal override bool lzx(int[] position, EofTrackingReader reader, ConditionRule rule)
	{
		// Stores a one-byte-length string read at position into the rule.
		rule.cbnb = ambb(Data, position);
		return true;
	}

	/// <summary>
	/// Decodes exactly count bytes with no length prefix and advances position[0] by count.
	/// </summary>
	internal override string lzx(byte[] data, int[] position, int count)
	{
		int offset = position[0];
		position[0] = offset + count;
		return TextEncoding.GetString(data, offset, count);
	}

	/// <summary>
	/// Reads the name as a one-byte-length string at 0, dropping its first character when it starts
	/// with the pooled prefix. The definition text is read right after it, and formulaText gets
	/// what amay makes of the two.
	/// </summary>
	internal override void lzx(EofTrackingReader reader, NameFormula formula)
	{
		this.amaz(reader, 0);
		alzx[0] = 0;
		string name = ambb(Data, alzx);
		if (name.StartsWith(StringPool.Lookup(-187751041)))
		{
			name = name.Substring(1);
		}
		string text = lzx(Data, alzx[0]);
		string value = this.amay(text, name);
		formula.formulaText = value;
	}

	internal override string ambb(byte[] data, int[] position, int count)
	{
		return ambb(data, alzx);
	}

	/// <summary>
	/// Searches from the start plus count up to RecordLength for the terminator byte and, if found,
	/// uses its distance from the start as the count. Start 10, count 4 and a terminator at 20 give
	/// count 10.
	/// </summary>
	internal override string lzx(byte[] data, int[] position, int count, int terminator)
	{
		int start = position[0];
		for (int i = start + count; i < RecordLength; i++)
		{
			if (data[i] == terminator)
			{
				count = i - start;
				break;
			}
		}
		return lzx(data, alzx, count);
	}

	/// <summary>
	/// Reads an Int16-length string, returning empty without moving position when the low length
	/// byte already runs past the data end. Otherwise the count is clipped to the data end while
	/// position[0] still advances by the full length. At offset 4, length 272 with data end 100
	/// decodes 94 bytes and sets position[0] to 278.
	/// </summary>
	internal override string lzx(byte[] data, int[] position)
	{
		int offset = position[0];
		if (offset + data[offset] > GetDataEnd())
		{
			return string.Empty;
		}
		int count = BitConverter.ToInt16(data, offset);
		offset += 2;
		position[0] = offset + count;
		if (offset + count > GetDataEnd())
		{
			count = GetDataEnd() - offset;
		}
		return TextEncoding.GetString(data, offset, count);
	}

	/// <summary>
	/// Reads a UInt16 index at 0 and a one-byte-length string at 2 into a new CellResult.
	/// </summary>
	internal override CellResult ambc(EofTrackingReader reader)
	{
		this.amaz(reader, 3);
		CellResult result = new CellResult();
		ushort index = BitConverter.ToUInt16(GetData(), 0);
		alzx[0] = 2;
		string item = ambb(GetData(), alzx);
		result.xzu(item, index);
		return result;
	}

	/// <summary>
	/// After amaz parses the shared part, bits 0-1 of byte 7 pick a rotation (1 gives 255, 2 gives
	/// 90, 3 gives -90), and bits 16-21 of the Int32 at 8 give the pattern. Bottom border style and
	/// color sit at bits 22-24 and 25-31 of that Int32. Top, left and right styles sit at bits 0-2,
	/// 3-5 and 6-8 of the Int32 at 12, with colors at 9-15, 16-22 and 23-29.
	/// </summary>
	internal override int lzx(CellFormat7 format, byte[] record)
	{
		int result = this.amaz(format, record);
		switch (record[7] & 3)
		{
		case 1:
			format.bmjz(255);
			break;
		case 2:
			format.bmjz(90);
			break;
		case 3:
			format.bmjz(-90);
			break;
		}
		int value = BitConverter.ToInt32(record, 8);
		int pattern = (value >> 16) & 0x3F;
		format.bmis = (BorderStyle4)pattern;
		ambw(format, value);
		ReadBorder(format, BorderSide.BottomBorder, value, 22, 25);
		value = BitConverter.ToInt32(record, 12);
		ReadBorder(format, BorderSide.TopBorder, value, 0, 9);
		ReadBorder(format, BorderSide.LeftBorder, value, 3, 16);
		ReadBorder(format, BorderSide.RightBorder, value, 6, 23);
		this.amay(format, record, 7);
		return result;
	}

	/// <summary>
	/// Extracts a 3-bit style and a 7-bit color at the given shifts. Colors 0-63 use color model 3
	/// and 64-127 use model 1. Value 0x0A00 with shifts 0 and 9 gives style 0 and color 5.
	/// </summary>
	private void ReadBorder(CellFormat7 format, BorderSide side, int value, int styleShift, int colorShift)
	{
		int style = (value >> styleShift) & 7;
		int color = (value >> colorShift) & 0x7F;
		this.amay(format, style, side);
		if (color < 0 || color >= 64)
		{
			format.bmju()[side].uvt.anii((ColorModel)1, color);
		}
		else
		{
			format.bmju()[side].uvt.anii((ColorModel)3, color);
		}
	}

	/// <summary>
	/// Copies the 5-byte token unchanged.
	/// </summary>
	internal virtual void CopyExpressionToken(ByteBuffer5 output, ByteBuffer5 extra)
	{
		output.pwb(rawBuffer, readPosition, 5);
		readPosition += 5;
	}

	/// <summary>
	/// Drops an 11-byte token from the output.
	/// </summary>
	internal virtual void SkipLongToken(ByteBuffer5 output, ByteBuffer5 extra)
	{
		readPosition += 11;
	}

	/// <summary>
	/// Drops a 5-byte token from the output.
	/// </summary>
	internal virtual void SkipShortToken(ByteBuffer5 output, ByteBuffer5 extra)
	{
		readPosition += 5;
	}

	/// <summary>
	/// Copies the 8-byte array token and moves its values into extra. The dimensions come from
	/// arrayPosition as a column byte and an Int16 row count (0 means 256), written as count minus
	/// one. Types 0, 1, 4 and 16 copy 9 bytes per value, and type 2 writes the type byte plus the
	/// re-encoded string. Three columns and two rows write 2 and 1, then six values.
	/// </summary>
	internal virtual void CopyArrayToken(ByteBuffer5 output, ByteBuffer5 extra)
	{
		output.pwb(rawBuffer, readPosition, 8);
		readPosition += 8;
		int columns = rawBuffer[arrayPosition];
		int rows = BitConverter.ToInt16(rawBuffer, arrayPosition + 1);
		arrayPosition += 3;
		if (rows == 0)
		{
			rows = 256;
		}
		extra.pwb((byte)(columns - 1));
		extra.pwb((short)(rows - 1));
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				byte valueType = rawBuffer[arrayPosition];
				switch (valueType)
				{
				case 0:
				case 1:
				case 4:
				case 16:
					extra.pwb(rawBuffer, arrayPosition, 9);
					arrayPosition += 9;
					break;
				case 2:
				{
					extra.pwb(rawBuffer[arrayPosition++]);
					alzx[0] = arrayPosition;
					string text = ambb(rawBuffer, alzx);
					arrayPosition = alzx[0];
					extra.pwb(text, true);
					break;
				}
				}
			}
		}
	}

	/// <summary>
	/// Copies a 3-byte function token.
	/// </summary>
	internal virtual void CopyFunctionToken(ByteBuffer5 output, ByteBuffer5 extra)
	{
		output.pwb(rawBuffer, readPosition, 3);
		readPosition += 3;
	}

	/// <summary>
	/// Copies a 4-byte function token.
	/// </summary>
	internal virtual void CopyVariableFunctionToken(ByteBuffer5 output, ByteBuffer5 extra)
	{
		output.pwb(rawBuffer, readPosition, 4);
		readPosition += 4;
	}

	/// <summary>
	/// Rewrites a 25-byte token as the token byte, a 2-byte reference index, a 2-byte one-based
	/// name index and pwb(2). A negative sheet reference means this workbook: -3 gives sheet 2, and
	/// the name number drops by one. Otherwise reference 2 selects externalReferences[1], whose
	/// element 0 becomes the reference and whose element at the name number becomes the name.
	/// Out-of-range cases fall back to defaultReferenceIndex.
	/// </summary>
	private void ConvertExternalNameToken(ByteBuffer5 output, ByteBuffer5 extra)
	{
		output.pwb(rawBuffer[readPosition]);
		short sheetReference = BitConverter.ToInt16(rawBuffer, readPosition + 1);
		int nameIndex = BitConverter.ToInt16(rawBuffer, readPosition + 11);
		int referenceIndex = defaultReferenceIndex;
		if (sheetReference < 0)
		{
			int sheetIndex = Math.Abs(sheetReference) - 1;
			referenceIndex = Workbook.bcwl().bzou(Workbook.bcwr(), sheetIndex, sheetIndex, true);
			nameIndex--;
		}
		else
		{
			referenceIndex = Math.Abs(sheetReference) - 1;
			if (referenceIndex >= 0 && referenceIndex < externalReferences.Count)
			{
				IntList references = externalReferences[referenceIndex];
				if (nameIndex <= references.GetCount())
				{
					referenceIndex = references[0];
					nameIndex = references[nameIndex];
				}
				else
				{
					referenceIndex = defaultReferenceIndex;
				}
			}
			else
			{
				referenceIndex = defaultReferenceIndex;
			}
		}
		output.pwb(BitConverter.GetBytes(referenceIndex), 0, 2);
		output.pwb(BitConverter.GetBytes(nameIndex + 1), 0, 2);
		output.pwb(2);
		readPosition += 25;
	}

	/// <summary>
	/// Maps a zero-based entry of externalReferences to its bcwl reference. When the entry differs
	/// from lastReference, a new reference spans from the entry's book and first sheet to the sheet
	/// bound of bcwl[lastReference]. Indexes outside the list give defaultReferenceIndex.
	/// </summary>
	private int ResolveSheetReference(int referenceIndex, int lastReference)
	{
		int result = referenceIndex;
		if (referenceIndex >= 0 && referenceIndex < externalReferences.Count)
		{
			result = externalReferences[referenceIndex][0];
			if (referenceIndex != lastReference)
			{
				CellRef first = Workbook.bcwl()[result];
				CellRef last = Workbook.bcwl()[lastReference];
				if (first != null && last != null)
				{
					result = Workbook.bcwl().bzou(first.bpbc, first.bpbd, last.bpbd, true);
				}
			}
		}
		else
		{
			result = defaultReferenceIndex;
		}
		return result;
	}

	/// <summary>
	/// Rewrites a cell reference token. 3D forms read 14 more bytes: a negative sheet reference
	/// takes the sheets at +10 and +12 in this workbook, and other references go through
	/// ResolveSheetReference. Error forms skip 3 bytes and emit pwb(4). Otherwise the top two bits
	/// of the row's second byte move into a fourth byte after the column, so 05 C1 07 becomes 05 01
	/// 07 C0.
	/// </summary>
	private void ConvertCellReference(bool is3D, bool isError, ByteBuffer5 output, ByteBuffer5 extra, bool isShared)
	{
		output.pwb(rawBuffer[readPosition]);
		readPosition++;
		if (is3D)
		{
			short sheetReference = BitConverter.ToInt16(rawBuffer, readPosition);
			int lastSheet = BitConverter.ToInt16(rawBuffer, readPosition + 12);
			if (sheetReference < 0)
			{
				int firstSheet = BitConverter.ToInt16(rawBuffer, readPosition + 10);
				int referenceIndex = Workbook.bcwl().bzou(Workbook.bcwr(), firstSheet, lastSheet, true);
				output.pwb(BitConverter.GetBytes(referenceIndex), 0, 2);
			}
			else
			{
				int referenceIndex = ResolveSheetReference(Math.Abs(sheetReference) - 1, lastSheet);
				output.pwb(BitConverter.GetBytes(referenceIndex), 0, 2);
			}
			readPosition += 14;
		}
		if (isError)
		{
			readPosition += 3;
			output.pwb(4);
			return;
		}
		output.pwb(rawBuffer[readPosition]);
		readPosition++;
		if (isShared)
		{
			WriteColumnByte(output);
		}
		else
		{
			output.pwb((byte)(rawBuffer[readPosition] & 0x3F));
		}
		int rowFlags = rawBuffer[readPosition] & 0xC0;
		readPosition++;
		output.pwb(rawBuffer[readPosition]);
		output.pwb((byte)rowFlags);
		readPosition++;
	}

	/// <summary>
	/// Reads the attribute subtype at +1. Subtypes 2 and 8 skip 4 bytes, and subtype 4 skips 6 plus
	/// twice the UInt16 at +2 (3 skips 12), none of them copied. Every other subtype is copied as 4
	/// bytes, and the second slot, -1, means no zero padding.
	/// </summary>
	internal virtual int[] ReadAttributeToken()
	{
		int size = 4;
		switch (rawBuffer[readPosition + 1])
		{
		case 1:
		case 16:
		case 32:
		case 64:
			size = 4;
			break;
		case 2:
			size = 4;
			readPosition += 4;
			size = 0;
			break;
		case 4:
			size = BitConverter.ToUInt16(rawBuffer, readPosition + 2) * 2 + 6;
			readPosition += size;
			size = 0;
			break;
		case 8:
			size = 4;
			readPosition += 4;
			size = 0;
			break;
		default:
			size = 4;
			break;
		}
		return new int[2] { size, -1 };
	}

	/// <summary>
	/// Area form of ConvertCellReference. Error forms skip 6 bytes and emit pwb(8); otherwise both
	/// rows are copied with their flag bits removed, and each column byte is followed by its row's
	/// flag bits.
	/// </summary>
	private void ConvertAreaReference(bool is3D, bool isError, ByteBuffer5 output, ByteBuffer5 extra, bool isShared)
	{
		output.pwb(rawBuffer[readPosition]);
		readPosition++;
		if (is3D)
		{
			short sheetReference = BitConverter.ToInt16(rawBuffer, readPosition);
			int lastSheet = BitConverter.ToInt16(rawBuffer, readPosition + 12);
			if (sheetReference < 0)
			{
				int firstSheet = BitConverter.ToInt16(rawBuffer, readPosition + 10);
				int referenceIndex = Workbook.bcwl().bzou(Workbook.bcwr(), firstSheet, lastSheet, true);
				output.pwb(BitConverter.GetBytes(referenceIndex), 0, 2);
			}
			else
			{
				int referenceIndex = ResolveSheetReference(Math.Abs(sheetReference) - 1, lastSheet);
				output.pwb(BitConverter.GetBytes(referenceIndex), 0, 2);
			}
			readPosition += 14;
		}
		if (isError)
		{
			readPosition += 6;
			output.pwb(8);
			return;
		}
		output.pwb(rawBuffer[readPosition]);
		readPosition++;
		if (isShared)
		{
			WriteColumnByte(output);
		}
		else
		{
			output.pwb((byte)(rawBuffer[readPosition] & 0x3F));
		}
		int firstRowFlags = rawBuffer[readPosition] & 0xC0;
		readPosition++;
		output.pwb(rawBuffer[readPosition]);
		readPosition++;
		if (isShared)
		{
			WriteColumnByte(output);
		}
		else
		{
			output.pwb((byte)(rawBuffer[readPosition] & 0x3F));
		}
		int lastRowFlags = rawBuffer[readPosition] & 0xC0;
		readPosition++;
		output.pwb(rawBuffer[readPosition]);
		output.pwb((byte)firstRowFlags);
		readPosition++;
		output.pwb(rawBuffer[readPosition]);
		output.pwb((byte)lastRowFlags);
		readPosition++;
	}

	/// <summary>
	/// When bit 0x20 is set, the top two bits are set too, extending the 6-bit value's sign (0x21
	/// becomes 0xE1); otherwise they are cleared (0x61 becomes 0x21).
	/// </summary>
	private void WriteColumnByte(ByteBuffer5 output)
	{
		if ((rawBuffer[readPosition] & 0x20) != 0)
		{
			output.pwb((byte)(rawBuffer[readPosition] | 0xC0));
		}
		else
		{
			output.pwb((byte)(rawBuffer[readPosition] & 0x3F));
		}
	}

	/// <summary>
	/// Copies the first 3 bytes of a 15-byte name token and appends pwb(2).
	/// </summary>
	internal virtual void ConvertNameToken(ByteBuffer5 output, ByteBuffer5 extra)
	{
		output.pwb(rawBuffer, readPosition, 3);
		output.pwb(2);
		readPosition += 15;
	}

	/// <summary>
	/// Copies the token byte, plus 4 more bytes when hasReserved is set. If the stack has room, it
	/// records the Int16 size that follows with the output position of the size field. pwb(2) emits
	/// that field, which lzx(byte[]) patches later.
	/// </summary>
	internal virtual void PushMemoryToken(bool hasReserved, ByteBuffer5 output, ByteBuffer5 extra)
	{
		int reserved = (hasReserved ? 4 : 0);
		output.pwb(rawBuffer, readPosition, 1 + reserved);
		readPosition += reserved + 1;
		if (pendingOffsetIndex + 3 < pendingOffsets.Length)
		{
			pendingOffsetIndex += 2;
			pendingOffsets[pendingOffsetIndex] = BitConverter.ToInt16(rawBuffer, readPosition);
			pendingOffsets[pendingOffsetIndex + 1] = output.pwc();
		}
		output.pwb(2);
		readPosition += 2;
	}

	/// <summary>
	/// Converts one formula. The input is an Int16 token length, the tokens and trailing array
	/// data. The output starts with a 2-byte length patched at the end, holds the rewritten tokens,
	/// and ends with extra's array data.
	/// </summary>
	internal override byte[] lzx(byte[] formula)
	{
		pendingOffsetIndex = -2;
		rawBuffer = formula;
		ByteBuffer5 output = new ByteBuffer5(formula.Length);
		output.pwb(2);
		ByteBuffer5 extra = new ByteBuffer5(formula.Length);
		readPosition = 0;
		int length = BitConverter.ToInt16(formula, readPosition);
		readPosition += 2;
		// When alza is 2 and the Int16 length is negative or larger than the buffer, a one-byte
		// length is used and tokens start at byte 1.
		if (alza == 2 && (length < 0 || length > formula.Length))
		{
			length = formula[readPosition - 2];
			readPosition--;
		}
		// Array constants follow the token bytes, so their cursor starts at the token end.
		arrayPosition = readPosition + length;
		int copyLength = 0;
		int padding = -1;
		int end = readPosition + length;
		for (int tokenStart = readPosition; readPosition < end; tokenStart = readPosition)
		{
			bool isMemoryToken = false;
			copyLength = 0;
			padding = -1;
			byte token = formula[readPosition];
			// Token values that differ by 32 (36, 68, 100) are handled alike. Simple tokens set
			// copyLength and are copied after the switch, while handlers that write their own
			// output leave it at 0.
			switch (token)
			{
			case 1:
			case 2:
				CopyExpressionToken(output, extra);
				break;
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
				copyLength = 1;
				break;
			// String token: the byte-prefixed string is re-encoded through pwb(text, false).
			case 23:
			{
				output.pwb(formula[readPosition]);
				alzx[0] = readPosition + 1;
				string text = ambb(rawBuffer, alzx);
				readPosition = alzx[0];
				output.pwb(text, false);
				break;
			}
			// The second byte picks the size: 25 copies 14 bytes, 29 copies 6, and anything else
			// copies 1.
			case 24:
				copyLength = 1;
				if (formula[readPosition + 1] == 25)
				{
					copyLength = 14;
				}
				else if (formula[readPosition + 1] == 29)
				{
					copyLength = 6;
				}
				else
				{
					copyLength = 1;
				}
				break;
			case 25:
			{
				int[] attribute = ReadAttributeToken();
				copyLength = attribute[0];
				padding = attribute[1];
				break;
			}
			case 26:
				SkipLongToken(output, extra);
				break;
			case 27:
				SkipShortToken(output, extra);
				break;
			case 28:
			case 29:
				copyLength = 2;
				break;
			case 30:
				copyLength = 3;
				break;
			case 31:
				copyLength = 9;
				break;
			case 32:
			case 64:
			case 96:
				CopyArrayToken(output, extra);
				break;
			case 33:
			case 65:
			case 97:
				CopyFunctionToken(output, extra);
				break;
			case 34:
			case 66:
			case 98:
				CopyVariableFunctionToken(output, extra);
				break;
			case 35:
			case 67:
			case 99:
				ConvertNameToken(output, extra);
				break;
			case 36:
			case 68:
			case 100:
				ConvertCellReference(false, false, output, extra, false);
				break;
			case 44:
			case 76:
			case 108:
				ConvertCellReference(false, false, output, extra, true);
				break;
			case 37:
			case 69:
			case 101:
				ConvertAreaReference(false, false, output, extra, false);
				break;
			case 45:
			case 77:
			case 109:
				ConvertAreaReference(false, false, output, extra, true);
				break;
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
				isMemoryToken = true;
				PushMemoryToken(true, output, extra);
				break;
			case 41:
			case 73:
			case 105:
				isMemoryToken = true;
				PushMemoryToken(false, output, extra);
				break;
			case 42:
			case 74:
			case 106:
				ConvertCellReference(false, true, output, extra, false);
				break;
			case 43:
			case 75:
			case 107:
				ConvertAreaReference(false, true, output, extra, false);
				break;
			// Rewritten as 2 combined with the token's 0x60 bits, its next two bytes, then 128,
			// consuming 3 input bytes.
			case 56:
			case 88:
			case 120:
				output.pwb((byte)(2 | (formula[readPosition] & 0x60)));
				output.pwb(formula[readPosition + 1]);
				output.pwb(formula[readPosition + 2]);
				output.pwb((byte)128);
				readPosition += 3;
				break;
			case 57:
			case 89:
			case 121:
				ConvertExternalNameToken(output, extra);
				break;
			case 58:
			case 90:
			case 122:
				ConvertCellReference(true, false, output, extra, false);
				break;
			case 60:
			case 92:
			case 124:
				ConvertCellReference(true, true, output, extra, false);
				break;
			case 59:
			case 91:
			case 123:
				ConvertAreaReference(true, false, output, extra, false);
				break;
			case 61:
			case 93:
			case 125:
				ConvertAreaReference(true, true, output, extra, false);
				break;
			// Unknown token bytes are skipped one at a time with no output.
			default:
				readPosition++;
				break;
			}
			if (copyLength != 0)
			{
				output.pwb(formula, readPosition, copyLength);
				readPosition += copyLength;
				if (padding != -1)
				{
					for (int j = 0; j < padding; j++)
					{
						output.pwb((byte)0);
					}
				}
			}
			// Each finished non-memory token counts down the innermost memory token by its length
			// plus one. At zero or below, that token's size field is set to the output written
			// after it and the pair is popped. A field at output 10 with output now at 25 gets 13.
			if (pendingOffsetIndex >= 0 && !isMemoryToken)
			{
				int consumed = readPosition - tokenStart + 1;
				pendingOffsets[pendingOffsetIndex] -= consumed;
				if (pendingOffsets[pendingOffsetIndex] <= 0)
				{
					output.pwb(pendingOffsets[pendingOffsetIndex + 1], BitConverter.GetBytes(output.pwc() - pendingOffsets[pendingOffsetIndex + 1] - 2), 0, 2);
					pendingOffsetIndex -= 2;
				}
			}
		}
		// The 2-byte header becomes the output length minus 2, set before extra's array data is
		// appended after the tokens.
		output.pwb(0, BitConverter.GetBytes(output.pwc() - 2), 0, 2);
		if (extra.pwc() != 0)
		{
			output.pwb(extra.pvz, 0, extra.pwc());
		}
		return output.pwb();
	}
}
