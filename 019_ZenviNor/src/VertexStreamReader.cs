/// <summary>
/// Wraps one vertex entry selection and assigns each selected entry a processor chosen by element
/// type. Integer elements get an IndexBufferWriter. FLOAT32 elements get a NormalReader or a
/// FloatAttributeFilter when the input layout gives their attribute a nonzero size. Anything else
/// gets a plain AttributeProcessor2. Bind must run first, because it builds and initializes the
/// processors array that every later method indexes. CanWrite then stores the collector's indices
/// in a field that CheckIndices and WriteEntry share, so it must come before them.
/// </summary>
internal sealed class VertexStreamReader : IndexedSelectionBase
{
	private int identifier;

	private IndexResultCollector collector;

	private AttributeProcessor2[] processors;

	private int[] indices;

	public VertexStreamReader(IndexResultCollector collector, int identifier)
		: base(identifier)
	{
		this.collector = collector;
		this.identifier = identifier;
	}

	public override bool Bind(EntryListBase entries, EntityIndex entityIndex)
	{
		if (!base.Bind(entries, entityIndex))
		{
			return false;
		}
		if (!CreateReaders())
		{
			return false;
		}
		// Processor i is initialized with the entry index at the same position i, and the first
		// failure aborts the whole bind.
		for (int i = 0; i < GetCount(); i++)
		{
			int n = GetIndex(i);
			if (!processors[i].Initialize(entries, n))
			{
				return false;
			}
		}
		return true;
	}

	public override bool HasEntry(int id)
	{
		// GetLevel maps an id to a processor slot, and a negative result means the id is not
		// selected.
		int num = GetLevel(id);
		if (num < 0)
		{
			return false;
		}
		processors[num].Lock();
		return true;
	}

	protected bool CreateReaders()
	{
		// The array is sized to the selection count before any reader is created, so positions
		// line up with GetIndex.
		processors = new AttributeProcessor2[GetCount()];
		for (int i = 0; i < GetCount(); i++)
		{
			processors[i] = CreateReader(i);
			if (processors[i] == null)
			{
				return false;
			}
		}
		return true;
	}

	protected AttributeProcessor2 CreateReader(int position)
	{
		int num = GetIndex(position);
		DataAccessor accessor = GetContext().GetSource().GetEntityAt(num);
		switch (accessor.GetElementType())
		{
		case ArrayElementType.INT8:
		case ArrayElementType.UINT8:
		case ArrayElementType.INT16:
		case ArrayElementType.UINT16:
		case ArrayElementType.INT32:
		case ArrayElementType.UINT32:
			return new IndexBufferWriter();
		case ArrayElementType.FLOAT32:
		{
			// This stays 0 for any attribute kind outside the four cases, which leads to the plain
			// processor below.
			int num3 = 0;
			VertexLayout layout = GetContext().GetInput();
			if (accessor.GetAttributeKind() == VertexAttribute2.Normal)
			{
				num3 = layout.GetNormalSize();
			}
			switch (accessor.GetAttributeKind())
			{
			case VertexAttribute2.Normal:
				num3 = layout.GetNormalSize();
				break;
			case VertexAttribute2.Color:
				num3 = layout.GetColorSize();
				break;
			case VertexAttribute2.Position:
				num3 = layout.GetPositionSize();
				break;
			case VertexAttribute2.TexCoord:
				num3 = layout.GetTexCoordSize();
				break;
			}
			if (num3 > 0)
			{
				if (accessor.GetAttributeKind() == VertexAttribute2.Normal)
				{
					return new NormalReader();
				}
				return new FloatAttributeFilter();
			}
			// A zero size, such as a normal when the layout has no normal size, falls through to
			// the plain AttributeProcessor2.
			break;
		}
		}
		return new AttributeProcessor2();
	}

	public override bool Save(BitWriter9 writer)
	{
		if (!base.Save(writer))
		{
			return false;
		}
		for (int i = 0; i < processors.Length; i++)
		{
			// Each processor contributes one byte, in array order, after the base data, so reading
			// it back needs the same processor count.
			writer.Write((byte)(int)processors[i].GetDataType());
		}
		return true;
	}

	public override bool CanWrite(BitWriter9 writer)
	{
		// A null collector or a failed fetch blocks writing, and on success the fetched indices
		// are kept for CheckIndices and WriteEntry.
		if (collector == null || !collector.TryGetIndices(out indices))
		{
			return false;
		}
		return base.CanWrite(writer);
	}

	protected override bool CheckIndices()
	{
		for (int i = 0; i < processors.Length; i++)
		{
			if (!processors[i].ValidateIndices(indices))
			{
				return false;
			}
		}
		return true;
	}

	protected override bool WriteEntry(BitWriter9 writer)
	{
		// Processors write in array order, and the loop stops at the first one that reports
		// failure.
		for (int i = 0; i < processors.Length; i++)
		{
			if (!processors[i].ProcessIndices(indices, writer))
			{
				return false;
			}
		}
		return true;
	}

	protected override bool ValidateEntry(BitWriter9 writer)
	{
		for (int i = 0; i < processors.Length; i++)
		{
			if (!processors[i].ValidateOutput(writer))
			{
				return false;
			}
		}
		return true;
	}

	public override DataAccessor GetEntry(int id)
	{
		int num = GetLevel(id);
		if (num < 0)
		{
			return null;
		}
		return processors[num].Accessor;
	}

	public override byte GetElementSize()
	{
		return 0;
	}
}
