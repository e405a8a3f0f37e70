/// <summary>
/// Records a code, flags and a byte range given as offset and length; WriteBytes copies that range,
/// measured from a caller-supplied base offset, out of a source array into a ByteBuffer at a given
/// position.
/// </summary>
internal sealed class DataSegment
{
	private readonly int code;

	private readonly int flags;

	private readonly int offset;

	private readonly int length;

	public DataSegment(int code, int flags, int offset, int length)
	{
		this.code = code;
		this.flags = flags;
		this.offset = offset;
		this.length = length;
	}

	internal void WriteBytes(ByteBuffer buffer, byte[] source, int position, int baseOffset)
	{
		byte[] value = ReadBytes(source, baseOffset);
		buffer.WriteAt(position, value);
	}

	internal int GetCode()
	{
		return code;
	}

	internal int GetFlags()
	{
		return flags;
	}

	/// <summary>
	/// Array.Copy throws if baseOffset + offset + length runs past the end of source.
	/// </summary>
	private byte[] ReadBytes(byte[] source, int baseOffset)
	{
		byte[] array = new byte[length];
		int sourceIndex = baseOffset + offset;
		System.Array.Copy(source, sourceIndex, array, 0, array.Length);
		return array;
	}
}
