/// <summary>
/// Wraps a native pointer as a bounds-checked array. The indexer asks NativeArrays for the length
/// on every access and throws IndexOutOfRangeException for an index below zero or at or past that
/// length. Otherwise it reads the element through NativeArrays.GetElement. SetPointer points the
/// same wrapper at a different native block.
/// </summary>
internal struct NativePointerArray
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private nint pointer;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public nint this[int index]
	{
		get
		{
			if (index >= GetLength() || index < 0)
			{
				throw new System.IndexOutOfRangeException();
			}
			return NativeArrays.GetElement(pointer, index);
		}
	}

	public NativePointerArray(nint pointer)
	{
		this.pointer = pointer;
	}

	public nint GetPointer()
	{
		return pointer;
	}

	public void SetPointer(nint pointer)
	{
		this.pointer = pointer;
	}

	public int GetLength()
	{
		return NativeArrays.GetLength(pointer);
	}
}
