/// <summary>
/// Supplies fixed sizes of 8 for byte order, count and alignment and 20 for stride, writes every
/// count and value as a 64-bit unsigned integer, and emits a short header.
/// </summary>
internal sealed class CompactWriter : BaseReader2
{
	public CompactWriter(ByteSource source) : base(source)
	{
	}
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
	internal override void WriteCount(long value)
	{
		this.Write((ulong)value);
	}
	internal override void WriteValue(ulong value)
	{
		this.Write(value);
	}
	internal override void WriteCount(ulong value)
	{
		this.Write(value);
	}
	protected internal override void WriteHeader()
	{
		this.Write((ushort)((ByteLayout)this).GetByteOrder());
		this.Write((short)43);
		this.Write((ushort)this.GetByteOrder());
		this.Write((ushort)0);
		// Ends the header with a 64-bit value: the current position plus 8.
		WriteCount(this.GetPosition() + this.GetByteOrder());
	}
}
