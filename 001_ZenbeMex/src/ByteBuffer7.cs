/// <summary>
/// Wraps a RawBuffer and passes byte writes, block reads, offset, remaining count, initialization
/// and closing straight to it. The size constructor initializes the new buffer with a null source.
/// The copy constructor, used by Clone, builds its RawBuffer from the original's and skips
/// Initialize. CopyFrom casts its source to ByteBuffer7, and Text reports both counts multiplied by
/// 8.
/// </summary>
internal sealed class ByteBuffer7 : ByteWriter3, IChainable
{
	private readonly RawBuffer buffer;

	public ByteBuffer7(int extent, int lengthPlate)
	{
		buffer = new RawBuffer(extent, lengthPlate);
		Initialize(null);
	}

	public ByteBuffer7(ByteBuffer7 original)
	{
		buffer = new RawBuffer(original.buffer);
	}

	public void CopyFrom(IChainable source)
	{
		ByteBuffer7 other = (ByteBuffer7)source;
		buffer.CopyFrom((IChainable)other.buffer);
	}

	public IChainable Clone()
	{
		return new ByteBuffer7(this);
	}

	public string Text()
	{
		return StringTable.GetString(1246038499) + (buffer.Remaining() * 8).ToString() + StringTable.GetString(1247037317) + (buffer.Offset() * 8).ToString();
	}

	public int Offset()
	{
		return buffer.Offset();
	}

	public int Remaining()
	{
		return buffer.Remaining();
	}

	public void Initialize(BufferSource source)
	{
		buffer.Initialize(source);
	}

	public void Close()
	{
		buffer.Close();
	}

	public void WriteByte(byte value)
	{
		buffer.WriteByte(value);
	}

	public void Write(byte[] data, int offset, int count)
	{
		buffer.Write(data, offset, count);
	}

	public int ReadBlock(byte[] output, int offset)
	{
		return buffer.ReadBlock(output, offset);
	}
}
