/// <summary>
/// Chunk that parses up to four sub-blocks and a table of element offsets, then exposes them
/// through getters and an indexer. Until ReadFrom runs, the getters return null and the item list
/// is empty.
/// </summary>
internal class DataRecord2 : Chunk
{
	protected ItemRef Head;

	protected CmapTable Middle;

	protected CmapTable Tail;

	protected CmapTable Extra;

	protected System.Collections.Generic.List<Element3> items = new System.Collections.Generic.List<Element3>();

	internal DataRecord2(long offset, int length)
		: base(offset, length)
	{
	}

	public ItemRef GetHead()
	{
		return Head;
	}

	public CmapTable GetMiddle()
	{
		return Middle;
	}

	public CmapTable GetTail()
	{
		return Tail;
	}

	public CmapTable GetExtra()
	{
		return Extra;
	}

	public int Count()
	{
		return items.Count;
	}

	public Element3 this[int index] => items[index];

	public Element3[] ToItems()
	{
		return items.ToArray();
	}

	internal override string GetTypeName()
	{
		return ResourceStrings.GetString(-1405641469);
	}

	internal override void ReadFrom(RecordWriter6 reader)
	{
		// The reader is repositioned only when reader.d() is not already civ + 2. After that, the
		// four sizes, the offset list and then the blocks are read in that order.
		if (reader.d() != civ + 2u)
		{
			reader.d((long)(civ + 2u));
		}
		int headSize = reader.jpb();
		int middleSize = reader.jpb();
		int tailSize = reader.jpb();
		int extraSize = reader.jpb();
		System.Collections.Generic.List<ushort> offsets = BlockBase.d(reader);
		Head = BlockBase.d<ItemRef>(new ItemRef(civ, headSize), reader);
		// Middle and Extra stay null when their size is zero, while Head and Tail are always
		// parsed.
		if (middleSize != 0)
		{
			Middle = BlockBase.d<CmapTable>(new CmapTable(civ, middleSize), reader);
		}
		Tail = BlockBase.d<CmapTable>(new CmapTable(civ, tailSize), reader);
		if (extraSize != 0)
		{
			Extra = BlockBase.d<CmapTable>(new CmapTable(civ, extraSize), reader);
		}
		for (int i = 0; i < offsets.Count; i++)
		{
			ushort offset = offsets[i];
			// A zero offset keeps a null placeholder, so item positions match offset-table
			// positions, and Count and the indexer include these nulls. An offset of 16 yields an
			// Element3 at civ + 16.
			if (offset == 0)
			{
				items.Add(null);
			}
			else
			{
				items.Add(BlockBase.d<Element3>(new Element3(civ + (uint)offset), reader));
			}
		}
	}
}
