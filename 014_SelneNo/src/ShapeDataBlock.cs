/// <summary>
/// A record whose body is read as a list of unsigned 16-bit values after seeking to size; GetLength
/// and GetData depend on ReadBody having run first.
/// </summary>
internal sealed class ShapeDataBlock : RecordBase
{
	private ushort[] values;

	private FontData fontData;

	internal ShapeDataBlock(long offset, long length, FontData font) : base(offset, length)
	{
		fontData = font;
	}

	public int GetLength()
	{
		return values.Length;
	}

	public ushort[] GetData()
	{
		return values;
	}

	internal override void ReadBody(BigEndianReader5 reader)
	{
		reader.Seek(size);
		values = RecordBase.ReadUShortList(reader).ToArray();
	}
}
