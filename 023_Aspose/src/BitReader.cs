/// <summary>
/// Reads image data built from a byte array or a byte source, with optional stride and height, and
/// answers the base sizing hooks with fixed constants. It reads every offset kind through
/// ReadUInt64 and casts the result to long.
/// </summary>
internal sealed class BitReader : ArrayReader
{
	public BitReader(byte[] imageData) : base(imageData) { }

	public BitReader(ByteSource imageDataProvider)
		: base(imageDataProvider) { }

	public BitReader(byte[] imageData, int scanlineStride)
		: base(imageData, scanlineStride) { }

	public BitReader(byte[] imageData, int scanlineStride, int height)
		: base(imageData, scanlineStride, height) { }

	#region Properties

	protected internal override byte GetByteOrder()
	{
		return 8;
	}

	protected internal override byte GetCountBytes()
	{
		return 8;
	}

	protected internal override byte GetAlignBytes()
	{
		return 8;
	}

	protected internal override byte GetStrideBytes()
	{
		return 20;
	}
	#endregion // Properties

	#region Methods

	/// <summary>
	/// All three offset readers take this path, whatever width their names give.
	/// </summary>
	internal override long ReadUInt32Offset(long index) => (long)ReadUInt64(index);

	internal override long ReadUInt32Tail(long index) => (long)ReadUInt64(index);

	internal override long ReadUInt16Offset(long index) => (long)ReadUInt64(index);
	#endregion // Methods
}
