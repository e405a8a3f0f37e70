/// <summary>
/// Reads a run of string entries from an ordered list of byte chunks, where one entry may run
/// across chunk ends, and hands each entry to the workbook's item store. CurveSettings holds curve
/// values that start in a default state. They can be filled from one of nine shared presets and
/// matched back to one of them. EntryHeaderWriter fills a fixed-layout record body from a
/// worksheet's flags, tab color and code name. KeyHelper builds fixed key specs from pooled text,
/// stores single values in a dictionary under one key, and writes and reads pairs of big numbers on
/// streams in a fixed order.
/// </summary>
internal sealed class RecordReader3
{
	/// <summary>
	/// Ordered list of byte[] chunks. Reading moves to the next chunk when data runs past the end
	/// of the current one, so entries depend on this order.
	/// </summary>
	private System.Collections.ArrayList chunks;

	/// <summary>
	/// Supplies the item store (bctj) that ReadAllEntries fills.
	/// </summary>
	[Tracked]
	private Workbook3 workbook;

	/// <summary>
	/// Chunk being read now. It stays in step with bufferIndex, except after ReadFrom, which takes
	/// the buffer from the caller.
	/// </summary>
	internal byte[] currentBuffer;

	/// <summary>
	/// Index in chunks of currentBuffer. ReadNext increments it each time it crosses into the next
	/// chunk and returns null once it passes the last one.
	/// </summary>
	internal int bufferIndex;

	/// <summary>
	/// Read position in currentBuffer. It starts at 8 so that ReadAllEntries begins after the first
	/// chunk's 8-byte header, whose bytes 4 to 7 hold the entry count.
	/// </summary>
	internal int bufferOffset = 8;

	internal RecordReader3(System.Collections.ArrayList chunks, Workbook3 workbook)
	{
		this.chunks = chunks;
		this.workbook = workbook;
	}

	/// <summary>
	/// Reads the entry count from the first chunk, then calls ReadNext that many times and gives
	/// each entry its zero-based index before storing it. A null from ReadNext ends the loop early,
	/// and the entries already stored are kept. Nothing here resets bufferIndex or bufferOffset, so
	/// the reader must still be at chunk 0, offset 8.
	/// </summary>
	internal void ReadAllEntries()
	{
		try
		{
			byte[] buffer = (byte[])chunks[0];
			currentBuffer = buffer;
			int count = System.BitConverter.ToInt32(currentBuffer, 4);
			IItemStore store = workbook.bctj;
			for (int i = 0; i < count; i++)
			{
				CellStyleRef entry = ReadNext();
				if (entry == null)
				{
					break;
				}
				entry.bjzy = i;
				store.SetName(entry);
			}
		}
		catch
		{
			// Any failure while reading, such as an index past the end of a short chunk, is
			// reported as an IO-kind FormulaException; the caught exception is not passed on.
			throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-187944542));
		}
	}

	/// <summary>
	/// Moves the reader to a given chunk index and offset and reads one entry. The buffer passed in
	/// becomes currentBuffer, but continuation still goes to chunks[index + 1], so index should be
	/// that buffer's place in chunks.
	/// </summary>
	internal CellStyleRef ReadFrom(int index, byte[] buffer, int offset)
	{
		bufferIndex = index;
		currentBuffer = buffer;
		bufferOffset = offset;
		return ReadNext();
	}

	/// <summary>
	/// Counts the bytes left from the current position to the end of the last chunk. It sums in a
	/// long and clamps to int.MaxValue so a huge total cannot wrap negative. For example, a
	/// 100-byte chunk read up to offset 90, followed by chunks of 50 and 20 bytes, gives 10 + 50 +
	/// 20 = 80.
	/// </summary>
	private int RemainingBytes()
	{
		long total = currentBuffer.Length - bufferOffset;
		for (int i = bufferIndex + 1; i < chunks.Count; i++)
		{
			total += ((byte[])chunks[i]).Length;
		}
		return (total > int.MaxValue) ? int.MaxValue : (int)total;
	}

	/// <summary>
	/// Reads one entry at the current position and leaves the position just after it. The layout is
	/// a 2-byte character count and one option byte, then a 2-byte run count if bit 8 is set and a
	/// 4-byte extra size if bit 4 is set. The characters come next, then 4 bytes per run, then the
	/// extra bytes. It returns null when the chunks run out partway, or when the extra size is
	/// negative or larger than what remains.
	/// </summary>
	internal CellStyleRef ReadNext()
	{
		// An entry that starts exactly at a chunk's end begins at offset 0 of the next chunk, with
		// no option byte to skip there.
		if (bufferOffset >= currentBuffer.Length)
		{
			bufferIndex++;
			bufferOffset = 0;
			if (bufferIndex >= chunks.Count)
			{
				return null;
			}
			currentBuffer = (byte[])chunks[bufferIndex];
		}
		int remaining;
		// The output holds two bytes per character whether the stored form uses one byte or two.
		byte[] chars = new byte[(remaining = System.BitConverter.ToUInt16(currentBuffer, bufferOffset)) * 2];
		// Only bits 1, 4 and 8 of the option byte are kept; bit 1 clear means one byte per
		// character.
		int options = currentBuffer[bufferOffset + 2] & 0xD;
		bufferOffset += 3;
		bool compressed = (options & 1) == 0;
		int extSize = 0;
		int runSize = 0;
		if ((options & 8) != 0)
		{
			// The stored count is in runs of 4 bytes each, so a count of 3 gives a runSize of 12.
			runSize = System.BitConverter.ToUInt16(currentBuffer, bufferOffset) * 4;
			bufferOffset += 2;
		}
		if ((options & 4) != 0)
		{
			extSize = System.BitConverter.ToInt32(currentBuffer, bufferOffset);
			bufferOffset += 4;
			if (extSize < 0)
			{
				return null;
			}
		}
		// An empty string still skips its run and extra bytes by moving the offset, without
		// copying them or crossing chunks, and yields a plain entry.
		if (remaining == 0)
		{
			CellStyleRef empty = new CellStyleRef(string.Empty, 0);
			bufferOffset += extSize + runSize;
			return empty;
		}
		int position = 0;
		while (remaining > 0)
		{
			int available = currentBuffer.Length - bufferOffset;
			// Single-byte characters go into the low byte of each two-byte slot. The high byte
			// stays zero from array creation, so 0x41 becomes 0x41 0x00 in UTF-16LE.
			if (compressed)
			{
				if (available >= remaining)
				{
					for (int i = 0; i < remaining; i++)
					{
						chars[position + 2 * i] = currentBuffer[i + bufferOffset];
					}
					bufferOffset += remaining;
					remaining = 0;
					continue;
				}
				// The text crosses a chunk end, so what fits is copied and reading continues in
				// the next chunk. For example, 5 characters with 3 bytes left copies 3, leaving
				// remaining at 2 and position at 6.
				for (int j = 0; j < available; j++)
				{
					chars[position + 2 * j] = currentBuffer[j + bufferOffset];
				}
				remaining -= available;
				position += available * 2;
				bufferIndex++;
				if (bufferIndex >= chunks.Count)
				{
					return null;
				}
				currentBuffer = (byte[])chunks[bufferIndex];
				// A chunk that continues a string starts with its own option byte, whose bit 1 can
				// switch between one and two bytes per character midway; reading resumes at offset
				// 1.
				compressed = (currentBuffer[0] & 1) == 0;
				bufferOffset = 1;
				continue;
			}
			// In two-byte form, remaining counts characters, so the bytes needed are twice that.
			int byteCount = remaining + remaining;
			if (available >= byteCount)
			{
				System.Array.Copy(currentBuffer, bufferOffset, chars, position, byteCount);
				bufferOffset += byteCount;
				remaining = 0;
				continue;
			}
			System.Array.Copy(currentBuffer, bufferOffset, chars, position, available);
			// available is in bytes, so it is halved to count characters.
			remaining -= available / 2;
			position += available;
			bufferIndex++;
			if (bufferIndex >= chunks.Count)
			{
				return null;
			}
			currentBuffer = (byte[])chunks[bufferIndex];
			compressed = (currentBuffer[0] & 1) == 0;
			bufferOffset = 1;
		}
		string text;
		// A single character whose high byte is 0xDB is a lone high-surrogate code unit, which
		// Encoding.Unicode.GetString would replace; building the char directly keeps its value.
		if (chars.Length == 2 && chars[1] == 219)
		{
			text = ((char)System.BitConverter.ToUInt16(chars, 0)).ToString() ?? string.Empty;
		}
		else
		{
			text = System.Text.Encoding.Unicode.GetString(chars);
		}
		CellStyleRef entry;
		if (runSize == 0 && extSize == 0)
		{
			entry = new CellStyleRef(text, 0);
		}
		else
		{
			byte[] extData = null;
			byte[] runData = null;
			// Run bytes follow the text. Unlike text continuation, they resume at offset 0 of the
			// next chunk, with no option byte.
			if (runSize > 0)
			{
				runData = new byte[runSize];
				position = 0;
				while (runSize > 0)
				{
					int available = currentBuffer.Length - bufferOffset;
					if (available >= runSize)
					{
						System.Array.Copy(currentBuffer, bufferOffset, runData, position, runSize);
						bufferOffset += runSize;
						runSize = 0;
						continue;
					}
					System.Array.Copy(currentBuffer, bufferOffset, runData, position, available);
					runSize -= available;
					position += available;
					bufferIndex++;
					if (bufferIndex >= chunks.Count)
					{
						return null;
					}
					currentBuffer = (byte[])chunks[bufferIndex];
					bufferOffset = 0;
				}
			}
			if (extSize > 0)
			{
				// Checks the declared extra size against all bytes left before allocating, so an
				// oversized value returns null instead of creating a large array.
				if (extSize > RemainingBytes())
				{
					return null;
				}
				extData = new byte[extSize];
				position = 0;
				while (extSize > 0)
				{
					int available = currentBuffer.Length - bufferOffset;
					if (available >= extSize)
					{
						System.Array.Copy(currentBuffer, bufferOffset, extData, position, extSize);
						bufferOffset += extSize;
						extSize = 0;
						continue;
					}
					System.Array.Copy(currentBuffer, bufferOffset, extData, position, available);
					extSize -= available;
					position += available;
					bufferIndex++;
					if (bufferIndex >= chunks.Count)
					{
						return null;
					}
					currentBuffer = (byte[])chunks[bufferIndex];
					bufferOffset = 0;
				}
			}
			// Chooses the entry type by what was present: ExtendedRecord when extra data exists
			// (run data may be null), RelocatableSection when only run data exists, and otherwise
			// a plain CellStyleRef.
			entry = ((extData == null) ? ((runData == null) ? new CellStyleRef(text, 0) : new RelocatableSection(text, runData, 0)) : new ExtendedRecord(text, runData, extData));
		}
		return entry;
	}
}
internal sealed class CurveSettings
{
	internal int Length;

	internal EntryMode Mode;

	internal double Rotation;

	internal int Offset;

	internal int Spacing;

	internal double Ratio;

	internal double Margin;

	internal double Tolerance;

	internal int Tag;

	/// <summary>
	/// Stays true until the argument constructor, SetLevel, CopyFrom or a geometry setter switches
	/// the object to explicit values.
	/// </summary>
	internal bool IsDefault = true;

	internal int Limit = 100000;

	internal bool Enabled = true;

	internal int Remainder = 100000;

	internal double Scale = 100000.0;

	internal double Cap = 100000.0;

	internal CurveSettings()
	{
	}

	/// <summary>
	/// Sets nine fields and marks the object non-default. Ratio, Margin, Tolerance and Tag stay 0
	/// and Scale stays 100000, and Matches compares these too. rotation and cap arrive as int and
	/// are stored as double.
	/// </summary>
	internal CurveSettings(int length, int remainder, int spacing, int limit, int offset, int rotation, int cap, EntryMode mode, bool enabled)
	{
		IsDefault = false;
		Length = length;
		Remainder = remainder;
		Spacing = spacing;
		Limit = limit;
		Rotation = rotation;
		Cap = cap;
		Mode = mode;
		Enabled = enabled;
		Offset = offset;
	}

	/// <summary>
	/// All nine presets share length 6350, rotation 5400000, cap -100000, Standard mode and Enabled
	/// false. They differ in remainder, spacing, limit and offset, and no two are equal, so at most
	/// one can match in ChooseLevel. They are shared instances read by SetLevel, so they are copied
	/// rather than changed.
	/// </summary>
	internal static CurveSettings Preset1 = new CurveSettings(6350, 52000, 300, 35000, 0, 5400000, -100000, EntryMode.Standard, false);

	internal static CurveSettings Preset2 = new CurveSettings(6350, 50000, 300, 55000, 0, 5400000, -100000, EntryMode.Standard, false);

	internal static CurveSettings Preset3 = new CurveSettings(6350, 50000, 300, 90000, 0, 5400000, -100000, EntryMode.Standard, false);

	internal static CurveSettings Preset4 = new CurveSettings(6350, 50000, 300, 38500, 50800, 5400000, -100000, EntryMode.Standard, false);

	internal static CurveSettings Preset5 = new CurveSettings(6350, 50000, 300, 55500, 50800, 5400000, -100000, EntryMode.Standard, false);

	internal static CurveSettings Preset6 = new CurveSettings(6350, 50000, 300, 90000, 50800, 5400000, -100000, EntryMode.Standard, false);

	internal static CurveSettings Preset7 = new CurveSettings(6350, 50000, 275, 40000, 101600, 5400000, -100000, EntryMode.Standard, false);

	internal static CurveSettings Preset8 = new CurveSettings(6350, 50000, 300, 55500, 101600, 5400000, -100000, EntryMode.Standard, false);

	internal static CurveSettings Preset9 = new CurveSettings(6350, 50000, 295, 92000, 101600, 5400000, -100000, EntryMode.Standard, false);

	/// <summary>
	/// Runs before a geometry setter changes one field. A default object first gets a full set of
	/// explicit values, and the setter's value then goes on top. Length and Spacing are not set
	/// here and keep their current values.
	/// </summary>
	private void MakeCustom()
	{
		if (IsDefault)
		{
			IsDefault = false;
			Remainder = 45000;
			Limit = 65000;
			Rotation = 5400000.0;
			Cap = -100000.0;
			Mode = EntryMode.Standard;
			Enabled = false;
			Offset = 50800;
		}
	}

	/// <summary>
	/// Returns None while IsDefault is true, otherwise the preset whose compared fields all equal
	/// this object's, and otherwise Custom. Matches uses exact equality, so after
	/// SetLevel(Level.Preset5) this returns Preset5, but any later change, even to Tag, gives
	/// Custom.
	/// </summary>
	public Level ChooseLevel()
	{
		if (IsDefault)
		{
			return Level.None;
		}
		if (Matches(GetPreset(Level.Preset6)))
		{
			return Level.Preset6;
		}
		if (Matches(GetPreset(Level.Preset9)))
		{
			return Level.Preset9;
		}
		if (Matches(GetPreset(Level.Preset3)))
		{
			return Level.Preset3;
		}
		if (Matches(GetPreset(Level.Preset5)))
		{
			return Level.Preset5;
		}
		if (Matches(GetPreset(Level.Preset8)))
		{
			return Level.Preset8;
		}
		if (Matches(GetPreset(Level.Preset2)))
		{
			return Level.Preset2;
		}
		if (Matches(GetPreset(Level.Preset4)))
		{
			return Level.Preset4;
		}
		if (Matches(GetPreset(Level.Preset7)))
		{
			return Level.Preset7;
		}
		if (Matches(GetPreset(Level.Preset1)))
		{
			return Level.Preset1;
		}
		return Level.Custom;
	}

	public void SetLevel(Level level)
	{
		// None only raises the flag; the stored values are kept, not reset.
		if (level == Level.None)
		{
			IsDefault = true;
			return;
		}
		IsDefault = false;
		// Level.Custom has no preset here and GetPreset returns null for it, so the current
		// values are kept.
		CurveSettings preset = GetPreset(level);
		if (preset != null)
		{
			CopyFrom(preset);
		}
	}

	/// <summary>
	/// Maps each preset level to its shared instance; None, Custom and any other value give null.
	/// </summary>
	private static CurveSettings GetPreset(Level level)
	{
		switch (level)
		{
		case Level.Preset1:
			return Preset1;
		case Level.Preset4:
			return Preset4;
		case Level.Preset7:
			return Preset7;
		case Level.Preset2:
			return Preset2;
		case Level.Preset5:
			return Preset5;
		case Level.Preset8:
			return Preset8;
		case Level.Preset3:
			return Preset3;
		case Level.Preset6:
			return Preset6;
		case Level.Preset9:
			return Preset9;
		default:
			return null;
		}
	}

	/// <summary>
	/// Returns the complement of the converted stored value, and SetRemainder stores the converted
	/// complement, so a round trip is only as exact as the two conversions.
	/// </summary>
	public double GetRemainder()
	{
		double num = 1.0;
		return num - UnitConverter3.mtn(Remainder);
	}

	public void SetRemainder(double value)
	{
		MakeCustom();
		Remainder = UnitConverter3.mtk(1.0 - value);
	}

	/// <summary>
	/// Limit is converted with mtp when read and mto when written.
	/// </summary>
	public double GetLimitValue()
	{
		return UnitConverter3.mtp(Limit);
	}

	public void SetLimitValue(double value)
	{
		MakeCustom();
		Limit = UnitConverter3.mto(value);
	}

	/// <summary>
	/// Length and Offset use mtd in both directions, on the int when reading and on the double when
	/// writing.
	/// </summary>
	public double GetLength()
	{
		return UnitConverter3.mtd(Length);
	}

	public void SetLength(double value)
	{
		MakeCustom();
		Length = UnitConverter3.mtd(value);
	}

	public double GetRotation()
	{
		return Rotation;
	}

	public void SetRotation(double value)
	{
		MakeCustom();
		Rotation = value;
	}

	public double GetOffset()
	{
		return UnitConverter3.mtd(Offset);
	}

	/// <summary>
	/// Like the other geometry setters, this calls MakeCustom before storing the value.
	/// </summary>
	public void SetOffset(double value)
	{
		MakeCustom();
		Offset = UnitConverter3.mtd(value);
	}

	/// <summary>
	/// The setters from here on do not call MakeCustom, so they change a value without clearing
	/// IsDefault.
	/// </summary>
	internal EntryMode GetMode()
	{
		return Mode;
	}

	internal void SetMode(EntryMode value)
	{
		Mode = value;
	}

	internal int GetSpacing()
	{
		return Spacing;
	}

	internal void SetSpacing(int value)
	{
		Spacing = value;
	}

	public double GetRatio()
	{
		return Ratio;
	}

	public void SetRatio(double value)
	{
		Ratio = value;
	}

	internal double GetMargin()
	{
		return Margin;
	}

	internal void SetMargin(double value)
	{
		Margin = value;
	}

	internal double GetTolerance()
	{
		return Tolerance;
	}

	internal void SetTolerance(double value)
	{
		Tolerance = value;
	}

	public bool IsEnabled()
	{
		return Enabled;
	}

	public void SetEnabled(bool value)
	{
		Enabled = value;
	}

	internal int GetTag()
	{
		return Tag;
	}

	internal void SetTag(int value)
	{
		Tag = value;
	}

	internal double GetScale()
	{
		return Scale;
	}

	internal void SetScale(double value)
	{
		Scale = value;
	}

	internal double GetCap()
	{
		return Cap;
	}

	internal void SetCap(double value)
	{
		Cap = value;
	}

	/// <summary>
	/// Copies every field including IsDefault, so copying a preset leaves the object non-default.
	/// </summary>
	internal void CopyFrom(CurveSettings source)
	{
		IsDefault = source.IsDefault;
		Length = source.Length;
		Rotation = source.Rotation;
		Offset = source.Offset;
		Spacing = source.Spacing;
		Limit = source.Limit;
		Ratio = source.Ratio;
		Margin = source.Margin;
		Enabled = source.Enabled;
		Mode = source.Mode;
		Remainder = source.Remainder;
		Tag = source.Tag;
		Tolerance = source.Tolerance;
		Scale = source.Scale;
		Cap = source.Cap;
	}

	/// <summary>
	/// Compares every value field except IsDefault, with exact equality for the doubles; other must
	/// not be null.
	/// </summary>
	internal bool Matches(CurveSettings other)
	{
		if (Length != other.Length)
		{
			return false;
		}
		if (Rotation != other.Rotation)
		{
			return false;
		}
		if (Offset != other.Offset)
		{
			return false;
		}
		if (Spacing != other.Spacing)
		{
			return false;
		}
		if (Limit != other.Limit)
		{
			return false;
		}
		if (Ratio != other.Ratio)
		{
			return false;
		}
		if (Margin != other.Margin)
		{
			return false;
		}
		if (Enabled != other.Enabled)
		{
			return false;
		}
		if (Mode != other.Mode)
		{
			return false;
		}
		if (Remainder != other.Remainder)
		{
			return false;
		}
		if (Tag != other.Tag)
		{
			return false;
		}
		if (Tolerance != other.Tolerance)
		{
			return false;
		}
		if (Scale != other.Scale)
		{
			return false;
		}
		if (Cap != other.Cap)
		{
			return false;
		}
		return true;
	}
}
/// <summary>
/// Builds the body of a record with type code 147 from a worksheet.
/// </summary>
internal sealed class EntryHeaderWriter : RecordBase3
{
	internal EntryHeaderWriter()
	{
		typeCode = 147;
	}

	/// <summary>
	/// Fills a body of 23 bytes plus two per code-name character, for example 35 bytes for a
	/// six-character name. Byte 0 holds flags starting from 9, and byte 1 holds a second flag set.
	/// Bytes 3 onward take the tab color through cagq, bytes 11 to 18 are 0xFF, and the name is
	/// written from byte 19; byte 2 stays zero.
	/// </summary>
	internal void WriteHeader(Worksheet3 sheet)
	{
		string codeName = sheet.codeName;
		int size = 23;
		if (codeName != null)
		{
			size += codeName.Length * 2;
		}
		bodyBytes = new byte[size];
		// Adds 0x10 for a Dialog sheet state, and 0x40 and 0x80 follow the two oru() flags.
		int flags = 9;
		if (sheet.opn() == SheetState.Dialog)
		{
			flags |= 0x10;
		}
		if (sheet.oru().auba)
		{
			flags |= 0x40;
		}
		if (sheet.oru().aubb)
		{
			flags |= 0x80;
		}
		bodyBytes[0] = (byte)flags;
		// The second flag byte gets value 1 when oqm().bmok() is false and value 4 when opq() is
		// true.
		flags = 0;
		if (!sheet.oqm().bmok())
		{
			flags++;
		}
		if (sheet.opq())
		{
			flags |= 4;
		}
		bodyBytes[1] = (byte)flags;
		RecordBase3.cagq(bodyBytes, 3, sheet.tabColor, 64, sheet.oph());
		for (int i = 11; i <= 18; i++)
		{
			bodyBytes[i] = byte.MaxValue;
		}
		int end = BinaryCodec.WriteString(bodyBytes, 19, codeName);
	}
}
/// <summary>
/// Static initializers run in declaration order, so each text field must stay above the key built
/// from it. A key moved above its text would pass null to CreateKey.
/// </summary>
internal abstract class KeyHelper
{
	internal static readonly BigNumber2 DefaultName = BigNumber2.anvb;

	private static readonly string KeyAText = StringPool.Lookup(-188375577);

	internal static readonly CodeSpec KeyA = CreateKey(KeyAText);

	private static readonly string KeyBText = StringPool.Lookup(-188402322);

	internal static readonly CodeSpec KeyB = CreateKey(KeyBText);

	private static readonly string KeyCText = StringPool.Lookup(-188402057);

	internal static readonly CodeSpec KeyC = CreateKey(KeyCText);

	private static readonly string KeyDText = StringPool.Lookup(-188413316);

	internal static readonly CodeSpec KeyD = CreateKey(KeyDText);

	private static readonly string KeyEText = StringPool.Lookup(-188415931);

	internal static readonly CodeSpec KeyE = CreateKey(KeyEText);

	private static BigNumber2 ParseNumber(string text)
	{
		BigNumber2 result = new BigNumber2(1, ByteEncoder2.akki(text));
		return result;
	}

	/// <summary>
	/// Parses the text into a positive number and derives a second number from it with anwl(1). It
	/// then builds a CodeSpec from the number, DefaultName and the derived value.
	/// </summary>
	private static CodeSpec CreateKey(string text)
	{
		BigNumber2 prime = ParseNumber(text);
		BigNumber2 half = prime.anwl(1);
		CodeSpec result = new CodeSpec(prime, DefaultName, half);
		return result;
	}

	/// <summary>
	/// StoreBytes and StoreByte write the same dictionary key, so whichever runs last replaces the
	/// other.
	/// </summary>
	public static void StoreBytes(System.Collections.IDictionary table, byte[] value)
	{
		table[Keys2.biet] = EncodeLengthPrefixed(value);
	}

	public static void StoreByte(System.Collections.IDictionary table, byte value)
	{
		table[Keys2.biet] = EncodeByte(value);
	}

	public static byte[] LoadBytes(System.Collections.IDictionary table)
	{
		byte[] data = StreamIO.azdz(table, Keys2.biet);
		if (data != null)
		{
			return DecodeBytes(data);
		}
		return null;
	}

	/// <summary>
	/// Returns the stored byte widened to short (0 to 255), or -1 when the entry is absent.
	/// </summary>
	public static short LoadInt16(System.Collections.IDictionary table)
	{
		byte[] data = StreamIO.azdz(table, Keys2.biet);
		if (data != null)
		{
			return DecodeByte(data);
		}
		return -1;
	}

	public static byte[] EncodeLengthPrefixed(byte[] value)
	{
		// Values must be 1 to 255 bytes long; a null, empty or longer value throws
		// ProtocolException2 with code 80.
		if (value == null || value.Length < 1 || value.Length > 255)
		{
			throw new ProtocolException2((byte)80);
		}
		return StreamIO.azec(value);
	}

	public static byte[] EncodeByte(byte value)
	{
		return StreamIO.azdz(value);
	}

	public static byte[] DecodeBytes(byte[] data)
	{
		byte[] result = StreamIO.azea(data);
		// An empty decoded value is rejected with code 50.
		if (result.Length < 1)
		{
			throw new ProtocolException2((byte)50);
		}
		return result;
	}

	public static byte DecodeByte(byte[] data)
	{
		return StreamIO.azdz(data);
	}

	/// <summary>
	/// Index 0 to 4 selects one of the fixed keys; any other index gives null.
	/// </summary>
	public static CodeSpec GetKeyByIndex(short index)
	{
		return index switch
		{
			0 => KeyA, 
			1 => KeyB, 
			2 => KeyC, 
			3 => KeyD, 
			4 => KeyE, 
			_ => null, 
		};
	}

	/// <summary>
	/// Returns true at the first known code; an empty array gives false.
	/// </summary>
	public static bool AnyKnownCode(int[] codes)
	{
		for (int i = 0; i < codes.Length; i++)
		{
			if (IsKnownCode(codes[i]))
			{
				return true;
			}
		}
		return false;
	}

	public static bool IsKnownCode(int code)
	{
		switch (code)
		{
		case 17:
		case 18:
		case 19:
		case 20:
		case 21:
		case 22:
		case 24:
		case 27:
		case 45:
		case 50:
		case 51:
		case 52:
		case 56:
		case 57:
		case 58:
		case 64:
		case 68:
		case 69:
		case 70:
		case 103:
		case 106:
		case 107:
		case 108:
		case 109:
		case 135:
		case 136:
		case 137:
		case 142:
		case 143:
		case 144:
		case 145:
		case 153:
		case 154:
		case 155:
		case 158:
		case 159:
		case 162:
		case 163:
		case 166:
		case 167:
		case 170:
		case 171:
		case 178:
		case 179:
		case 180:
		case 181:
		case 189:
		case 190:
		case 191:
		case 195:
		case 196:
		case 197:
		case 49276:
		case 49277:
		case 49280:
		case 49281:
		case 49284:
		case 49285:
		case 49296:
		case 49297:
		case 49302:
		case 49303:
		case 49310:
		case 49311:
		case 49314:
		case 49315:
		case 49318:
		case 49319:
		case 49322:
		case 49323:
		case 52394:
		case 52397:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Field and lower values must be equal. The extra value is compared only when both keys have
	/// one, so a key without it equals one that has it if the other two match.
	/// </summary>
	public static bool KeysEqual(CodeSpec first, CodeSpec second)
	{
		if (!first.GetField().Equals(second.GetField()))
		{
			return false;
		}
		if (!first.GetLower().Equals(second.GetLower()))
		{
			return false;
		}
		if (first.GetExtra() != null && second.GetExtra() != null)
		{
			return first.GetExtra().Equals(second.GetExtra());
		}
		return true;
	}

	public static byte[] Serialize(PixelSource2 source, Bitmap2 bitmap)
	{
		BitmapRowAccessor accessor = new BitmapRowAccessor();
		accessor.Enqueue(bitmap);
		byte[] result = FieldSize.baxz(accessor.Peek(source));
		return result;
	}

	/// <summary>
	/// Builds a key pair from a KeyRequest over the given random source and spec.
	/// </summary>
	public static KeyPair CreateRequest(RandomSource3 random, CodeSpec spec)
	{
		QueryBinder binder = new QueryBinder();
		binder.SetSource(new KeyRequest(random, spec));
		KeyPair result = binder.BuildResult();
		return result;
	}

	/// <summary>
	/// Writes only the first key's bbkx value to the stream and returns the second key.
	/// </summary>
	public static Bitmap2 ReadResult(RandomSource3 random, CodeSpec spec, System.IO.Stream output)
	{
		KeyPair pair = CreateRequest(random, spec);
		BigNumber2 data = ((PixelSource2)pair.GetFirstKey()).bbkx();
		WriteName(data, output);
		return (Bitmap2)pair.GetSecondKey();
	}

	/// <summary>
	/// Writes the spec's field and lower values, then the first key's value, in that order, and
	/// returns the second key. ReadKey followed by ReadName reads them in that same order.
	/// </summary>
	public static Bitmap2 SendAndRead(RandomSource3 random, CodeSpec spec, System.IO.Stream output)
	{
		KeyPair pair = CreateRequest(random, spec);
		PixelSource2 source = (PixelSource2)pair.GetFirstKey();
		WriteKey(spec, output);
		BigNumber2 value = source.bbkx();
		WriteName(value, output);
		return (Bitmap2)pair.GetSecondKey();
	}

	public static BigNumber2 ReadName(System.IO.Stream input)
	{
		BigNumber2 result = new BigNumber2(1, StreamIO.azeg(input));
		return result;
	}

	/// <summary>
	/// Reads two numbers in the order WriteKey writes them: field, then lower.
	/// </summary>
	public static CodeSpec ReadKey(System.IO.Stream input)
	{
		BigNumber2 first = ReadName(input);
		BigNumber2 second = ReadName(input);
		CodeSpec result = new CodeSpec(first, second);
		return result;
	}

	/// <summary>
	/// A key that the validator does not accept is rejected with ProtocolException2 code 71.
	/// </summary>
	public static CodeSpec ReadVerifiedKey(KeyValidator validator, System.IO.Stream input)
	{
		CodeSpec spec = ReadKey(input);
		if (!validator.angx(spec))
		{
			throw new ProtocolException2((byte)71);
		}
		return spec;
	}

	/// <summary>
	/// Turns the number into bytes with FieldSize.baxz and writes them with StreamIO.azea; ReadName
	/// builds a positive number from bytes read with azeg.
	/// </summary>
	public static void WriteName(BigNumber2 value, System.IO.Stream output)
	{
		StreamIO.azea(FieldSize.baxz(value), output);
	}

	public static void WriteKey(CodeSpec spec, System.IO.Stream output)
	{
		WriteName(spec.GetField(), output);
		WriteName(spec.GetLower(), output);
	}
}
