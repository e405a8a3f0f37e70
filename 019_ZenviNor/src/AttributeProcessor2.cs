/// <summary>
/// Writes element bytes from a DataAccessor into a BitWriter9 for a list of indices, with virtual
/// hooks that derived types override. Initialize binds the processor to an EntryListBase and
/// fetches the accessor for an index from its source. SetAccessor binds an accessor directly
/// instead. MapAttributes fills an index stack that GetMapCount and GetMappedIndex read back. After
/// Lock, TryProcess also consults RequiresFinalize and CanFinalize.
/// </summary>
internal class AttributeProcessor2
{
	private EntryListBase entries;

	protected DataAccessor accessor;

	internal DataAccessor auxiliaryAccessor;

	private bool isLocked;

	/// <summary>
	/// -1 means the accessor came from SetAccessor rather than from an entry index passed to
	/// Initialize.
	/// </summary>
	private int currentIndex = -1;

	private IntStack mappedIndices = new IntStack();

	public AttributeProcessor2()
	{
	}

	public virtual bool Initialize(EntryListBase entryList, int index)
	{
		entries = entryList;
		accessor = entryList.GetSource().ehhn(index);
		currentIndex = index;
		return true;
	}

	public virtual bool SetAccessor(DataAccessor dataAccessor)
	{
		accessor = dataAccessor;
		currentIndex = -1;
		return true;
	}

	public virtual bool ValidateIndices(int[] indices)
	{
		return true;
	}

	public virtual bool ProcessIndices(int[] indices, BitWriter9 writer)
	{
		if (!WriteIndices(indices, writer))
		{
			return false;
		}
		return true;
	}

	public virtual bool Complete(BitWriter9 writer)
	{
		return true;
	}

	/// <summary>
	/// Fails at the first sample whose resolved index is -1 or whose entry the resampler does not
	/// support; a resampler with zero samples gives true.
	/// </summary>
	protected bool CheckAttributes(ResamplerBase2 attributes)
	{
		for (int i = 0; i < attributes.GetSampleCount(); i++)
		{
			int num = entries.GetSource().ehhj(attributes.__n379b4b7ca629a4eebed160be(i));
			if (num == -1)
			{
				return false;
			}
			if (!attributes.Supports(entries.GetEntryItem(num)))
			{
				return false;
			}
		}
		return true;
	}

	public bool TryProcess(int[] indices, BitWriter9 writer)
	{
		if (!WriteIndices(indices, writer))
		{
			return false;
		}
		// Only applies after Lock; with the base RequiresFinalize returning false, this check
		// never fails unless a derived type overrides it.
		if (isLocked && RequiresFinalize() && !CanFinalize())
		{
			return false;
		}
		return true;
	}

	public virtual bool RequiresFinalize()
	{
		return false;
	}

	public int GetMapCount()
	{
		return mappedIndices.bwwa();
	}

	public int GetMappedIndex(int position)
	{
		return mappedIndices[position];
	}

	public void Lock()
	{
		isLocked = true;
	}

	public virtual AttributeKind2 GetDataType()
	{
		return default(AttributeKind2);
	}

	public DataAccessor GetAccessor()
	{
		return accessor;
	}

	public int GetCurrentIndex()
	{
		return currentIndex;
	}

	public EntryListBase GetContext()
	{
		return entries;
	}

	/// <summary>
	/// Pushes resolved indices in sample order; on a -1 it returns false but keeps the indices
	/// already pushed.
	/// </summary>
	protected virtual bool MapAttributes(ResamplerBase2 attributes)
	{
		for (int i = 0; i < attributes.GetSampleCount(); i++)
		{
			int num = entries.GetSource().ehhj(attributes.__n379b4b7ca629a4eebed160be(i));
			if (num == -1)
			{
				return false;
			}
			mappedIndices.bwwd(num);
			entries.IsEntryValid(num);
		}
		return true;
	}

	protected virtual bool WriteIndices(int[] indices, BitWriter9 writer)
	{
		// One buffer sized by caav() is reused for every element; each index is passed through
		// MapIndex before its bytes are written.
		int num = accessor.caav();
		byte[] array = new byte[num];
		for (int i = 0; i < indices.Length; i++)
		{
			int num2 = accessor.MapIndex(indices[i]);
			accessor.WriteElementBytes(num2, array);
			writer.Write(array, num);
		}
		return true;
	}

	protected virtual bool CanFinalize()
	{
		return false;
	}

	protected bool GetIsLocked()
	{
		return isLocked;
	}

	/// <summary>
	/// Example: with gvho access and djau 3, a Normal attribute gives tygk and a TexCoord attribute
	/// gives tygj; with djau 5 and any other attribute the result is ugre; with djau 1 the result
	/// is ugre when ehho is below 40, otherwise uixz. A djau of 10 or more, or any other access
	/// mode, gives gzbm.
	/// </summary>
	protected static TransformKind GetPrimitiveKind(int index, EntryListBase entryList)
	{
		int num = entryList.GetInput().djau();
		if (num >= 10)
		{
			return TransformKind.gzbm;
		}
		if (entryList.__nb09452d116ddfaded0d12cae() == AccessMode.gvho)
		{
			DataAccessor dataAccessor = entryList.GetSource().ehhn(index);
			if (dataAccessor.caaz() == VertexAttribute2.TexCoord && num < 4)
			{
				return TransformKind.tygj;
			}
			if (dataAccessor.caaz() == VertexAttribute2.Normal)
			{
				if (num < 4)
				{
					return TransformKind.tygk;
				}
				return TransformKind.gzbm;
			}
			if (num >= 8)
			{
				return TransformKind.gzbm;
			}
			if (num >= 2 || entryList.GetSource().ehho() < 40)
			{
				return TransformKind.ugre;
			}
			return TransformKind.uixz;
		}
		return TransformKind.gzbm;
	}
}
