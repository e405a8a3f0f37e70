/*
 * A 64-byte block; Clone goes through the copy constructor, which passes the shared DefaultBytes
 * to the base and then calls CopyFrom on the source.
 */
#pragma warning disable 1591
internal sealed class FixedByteBlock : ByteArrayBase
{
	public FixedByteBlock() : base(DefaultBytes)
	{
	}
	
	public FixedByteBlock(FixedByteBlock value) : base(DefaultBytes)
	{
		CopyFrom(value);
	}
	
	private static readonly byte[] DefaultBytes = new byte[64];
	
	public override string BlockName()
	{
		return StringTable.Get(1246067955);
	}
	
	public override int BlockSize()
	{
		return 64;
	}
	
	public override IChainable Clone()
	{
		return new FixedByteBlock(this);
	}
}
#pragma warning restore 1591
