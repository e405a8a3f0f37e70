using System.Drawing.Imaging;

/// <summary>
/// A range table.
/// </summary>
internal sealed class LookupTable2 : NameRecord2
{
	private ushort firstIndex;
	
	private ushort entryCount;
	
	private ushort[] values;
	
	internal LookupTable2(CodecOptions options)
		: base((ushort) 3, (ushort) 1, options)
	{
	}

	internal LookupTable2(ushort platformId, ushort encodingId, CodecOptions options)
		: base(platformId, encodingId, options)
	{
	}

	internal override void WriteTo(RecordWriter6 stream)
	{
		// The first two values are read and discarded only to advance past them.
		stream.jpb();
		stream.jpb();
		this.firstIndex = stream.jpb();
		this.entryCount = stream.jpb();
		// A zero count gives an empty table, and every lookup then returns 0.
		this.values = new ushort[this.entryCount];
		for (int li = 0; li < this.entryCount; li++)
		{
			this.values[li] = stream.jpb();
		}
		base.WriteTo(stream);
	}

	/// <summary>
	///	Returns the value stored for the index. 
	/// </summary>
	/// <param name="index">index</param>
	/// <returns>The stored value, or 0 if the index lies outside the range.</returns>
	public override int GetOffset(int index)
	{
		// Valid indices are firstIndex up to firstIndex+entryCount-1. For example, with first 10
		// and count 3, only 10 to 12 hit the table.
		if (index < this.firstIndex || index >= this.firstIndex + this.entryCount)
		{
			return 0; 
		}

		return this.values[index - this.firstIndex];
	}
}
