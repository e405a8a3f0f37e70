/// <summary>
/// Reads an unsigned 16-bit value lazily from the base reader. CreateValue seeks to the stored
/// offset before reading, so earlier reads elsewhere in the stream do not shift it. ToString
/// formats GetValue's result.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class UInt16Reader : LazyValue<int>
{
	public UInt16Reader(System.IO.Stream a, int b) : base(a, b){}
	public UInt16Reader(System.IO.Stream a, long b, long c) : base(a, b, c){}
	[DefaultConstructor]
	public UInt16Reader(){}
	protected override int CreateValue()
	{
		this.GetReader().BaseStream.Position = (long)this.GetOffset();
		return this.GetReader().ReadUInt16();
	}

	public override string ToString()
	{
		return this.GetValue().ToString();
	}
}
