/// <summary>
/// Reads per-glyph variation data from a table laid out as the OpenType gvar table and, for one
/// glyph, collects the delta terms whose regions apply in a given variation context. Load parses
/// the header, the glyph offset array and the shared tuples once. GetGlyph then decodes glyphs
/// lazily and caches them. Reading moves the position of the shared input stream.
/// </summary>
internal sealed class DataProvider
{
	private BinaryInput input;

	private ushort axisCount;

	private long[] glyphOffsets;

	private TableOptions[] sharedTuples;

	private BoundsInfo[] glyphCache;

	public DataProvider()
	{
	}

	public static DataProvider Load(BinaryInput input)
	{
		// Start of the table; every stored offset is relative to it.
		long position = input.BaseStream.Position;
		DataProvider provider = new DataProvider();
		provider.input = input;
		// The two leading 16-bit fields are read and discarded.
		input.ReadUInt16();
		input.ReadUInt16();
		provider.axisCount = input.ReadUInt16();
		ushort tupleCount = input.ReadUInt16();
		uint tupleOffset = input.ReadUInt32();
		ushort glyphCount = input.ReadUInt16();
		// Bit 0 of the flags selects 32-bit offsets; otherwise each 16-bit value counts 2-byte
		// units, so a stored 10 means 20 bytes.
		bool longOffsets = (input.ReadUInt16() & 1) != 0;
		long dataOffset = input.ReadUInt32();
		// Holds one entry more than the glyph count, so each glyph's data length is the gap to the
		// next entry. Entries are absolute: start 1000, data offset 200 and offset 20 give 1220.
		provider.glyphOffsets = new long[glyphCount + 1];
		for (int i = 0; i <= glyphCount; i++)
		{
			long offset = ((!longOffsets) ? ((long)(input.ReadUInt16() * 2)) : ((long)input.ReadUInt32()));
			provider.glyphOffsets[i] = position + dataOffset + offset;
		}
		// With no shared tuples the array stays null.
		if (tupleCount != 0)
		{
			input.BaseStream.Position = position + tupleOffset;
			provider.sharedTuples = new TableOptions[tupleCount];
			for (int j = 0; j < tupleCount; j++)
			{
				provider.sharedTuples[j] = TableOptions.Read(input, provider.axisCount);
			}
		}
		provider.glyphCache = new BoundsInfo[glyphCount];
		return provider;
	}

	public BoundsInfo GetGlyph(ushort glyphIndex, int pointCount, EvalContext context)
	{
		// Results are cached by glyph index, but a null result is not stored and is read again on
		// each call.
		return glyphCache[glyphIndex] ?? (glyphCache[glyphIndex] = ReadGlyph(glyphIndex, pointCount, context));
	}

	private BoundsInfo ReadGlyph(int glyphIndex, int pointCount, EvalContext context)
	{
		long offset = glyphOffsets[glyphIndex];
		// A glyph whose next offset equals its own has no data and yields null.
		if (glyphIndex + 1 >= glyphOffsets.Length || glyphOffsets[glyphIndex + 1] - offset == 0L)
		{
			return null;
		}
		input.BaseStream.Position = offset;
		CoefficientTable table = CoefficientTable.Read(input, offset, axisCount, sharedTuples);
		BoundsInfo result = new BoundsInfo();
		for (int i = 0; i < table.GetTuples().Length; i++)
		{
			// Tuples whose region scalar is zero in this context are skipped. The others are read
			// with pointCount + 4 points and carry that scalar.
			double scalar = table.GetTuples()[i].GetRegion().GetScalar(context);
			if (!MathUtil.IsZero(scalar))
			{
				ColumnTerm term = table.ReadTerm(i, pointCount + 4, true);
				term.SetScalar(scalar);
				result.Add(term);
			}
		}
		return result;
	}
}
