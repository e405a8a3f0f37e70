/// <summary>
/// Reads a header record from a byte array starting at a given offset, filling public integer
/// fields and a fixed-point triple through BinaryRecord helpers. The base record is given the range
/// that ends 8 bytes past the offset.
/// </summary>
internal sealed class HeaderRecord2 : TagRecord
{
	public int headerId;

	public int dataLength;

	public int version;

	public FixedPointTriple signature;

	public int reserved;

	public int count;

	public int offsetValue;

	protected internal HeaderRecord2(int type, byte[] data, int offset, int length) : base(type, data, offset, offset + 8)
	{
		this.headerId = BinaryRecord.ReadInt(data, offset);
		this.dataLength = BinaryRecord.ReadInt(data, offset + 4);
		this.version = BinaryRecord.ReadInt(data, offset + 4);
		this.signature = BinaryRecord.ReadTriple(data, offset + 4);
		this.reserved = BinaryRecord.ReadInt(data, offset + 12);
		this.count = BinaryRecord.ReadInt(data, offset + 4);
		this.offsetValue = BinaryRecord.ReadInt(data, offset + 4);
	}
}
