/// <summary>
/// Reads a block whose payload, after what the base constructor consumes, is two 32-bit values:
/// width, then height. ToDisplayString formats the type, width and height.
/// </summary>
internal sealed class BitmapBlock : FlaggedBlock
{
	public BitmapBlock(BitReader4 reader, ulong size) : base(reader, BlockKind.ispe, size)
	{
		this.Width = (uint)reader.ReadBits(32);
		this.Height = (uint)reader.ReadBits(32);
	}

	public string ToDisplayString()
	{
		return string.Format(StringTable.GetString(1523032944), new object[]
		{
			this.type,
			this.Width,
			this.Height
		});
	}

	public uint Width;

	public uint Height;
}
