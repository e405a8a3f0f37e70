using System;
using System.Collections;

/// <summary>
/// Stack of windows over byte arrays; Pop never removes the bottom window, and popped Segment slots
/// are kept and reused by later pushes.
/// </summary>
internal sealed class ByteWindowStack
{
	#region fields
	ArrayList segments = new ArrayList();
	int current = -1;
	/// <summary>
	/// Highest slot index ever created; slots up to this index are reused instead of reallocated.
	/// </summary>
	int allocated = -1;
	#endregion
	#region Constructor

    /// <summary>
    /// Creates new instance of the class
    /// </summary>
    public ByteWindowStack()
    {

    }
	/// <summary>Creates new instance of the class</summary>
	/// <param name="data">Input data</param>
	public ByteWindowStack(byte[] data)
	{
		Push(data);
	}

    /// <summary>
    /// Creates new instance of the class
    /// </summary>
    /// <param name="data">Input data</param>
    /// <param name="offset">Offset in the input data</param>
    /// <param name="count">Item's count</param>
    public ByteWindowStack(byte[] data, int offset, int count)
    {
        Push(data, offset, count);
    }
	
	#endregion
	#region privateMethods
	/// <summary>Writes new data</summary>
	/// <param name="data">Input data</param>
	/// <param name="offset">Offset in the input data</param>
	/// <param name="count">Length</param>
	public void Push(byte[] data, int offset, int count)
    {
        // Only grows the list when every existing slot is in use; otherwise the next slot is
        // overwritten.
        if (current >= allocated)
        {
            current++;
            allocated++;
            segments.Add(new Segment());
        }
        else
        {
            current++;
        }
        GetCurrentData().Data = data;
        GetCurrentData().Offset = offset;
        GetCurrentData().Length = count;

    }
	
	/// <summary>Writes new data</summary>
	/// <param name="data">Input data</param>
	public void Push(byte[] data)
	{
		// Throws on a null array because Length is read before pushing.
		Push(data, 0, data.Length);
	}

    /// <summary>
    /// Switches to the previous data
    /// </summary>
    public void Pop()
    {
        // Stops at index 0 so the first window stays current; with nothing pushed, current stays
        // -1 and later reads throw.
        if (current > 0)
        {
            current--;
        }
    }
	
	#endregion
	#region privateHelpers
	/// <summary>Gets current data</summary>
	/// <returns></returns>
    private Segment GetCurrentData()
    {
        // With no window pushed, current is -1 and this throws.
        return ((Segment)segments[current]);
    }

    /// <summary>
    /// Length of the current data
    /// </summary>
    public long CurrentLength()
    {
        return (GetCurrentData().Length);
    }
	
	#endregion
	#region Indexer
	[System.Runtime.CompilerServices.IndexerName("Item")]
    public byte this[int idx]
    {
        get
        {
            // Only the upper bound is checked; a negative index reaches the backing array at
            // Offset plus idx.
            if (idx >= GetCurrentData().Length)
            {
                throw new IndexOutOfRangeException();
            }
            // Indexes are relative to the window, so idx 0 reads Data[Offset].
            return (GetCurrentData().Data[GetCurrentData().Offset + idx]);
        }
        set
        {
            if (idx >= GetCurrentData().Length)
            {
                throw new IndexOutOfRangeException();
            }
            GetCurrentData().Data[GetCurrentData().Offset + idx] = (byte)value;
        }
    }

    private sealed class Segment
    {
        public byte[] Data;
        public int Offset;
        public int Length;
    }
	#endregion
}
