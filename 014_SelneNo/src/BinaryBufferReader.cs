/// <summary>
/// Reads fixed-size numbers, NUL-terminated strings and 4×4 matrices from a byte array one after
/// another. Each read moves the shared position forward by the bytes it used. A string is decoded
/// up to its terminator, and the cursor then skips the terminator plus padding up to a multiple of
/// four bytes.
/// </summary>
[Tag]
internal class BinaryBufferReader
{
	protected byte[] buffer;

	protected int position;

	private ParameterKind owner;

	public BinaryBufferReader(byte[] data)
	{
		buffer = data;
		position = 0;
	}

	public ParameterKind GetOwner()
	{
		return this.owner;
	}

	public void SetOwner(ParameterKind value)
	{
		this.owner = value;
	}

	public virtual void ResetState()
	{
	}

	protected int ReadInt32()
	{
		int result = BinaryConverter.ReadInt32FromBytes(this.buffer, this.position);
		this.position += 4;
		return result;
	}

	protected uint ReadUInt32()
	{
		uint result = BinaryConverter.ReadUInt32FromBytes(this.buffer, this.position);
		this.position += 4;
		return result;
	}

	protected double ReadDouble()
	{
		double result = BinaryConverter.ReadDoubleFromBytes(this.buffer, this.position);
		this.position += 8;
		return result;
	}

	protected byte ReadByte()
	{
		byte result = this.buffer[this.position];
		this.position += 1;
		return result;
	}

	protected string ReadAnsiString(SurfaceState mode)
	{
		int length = this.GetAnsiLength();
		string result = BinaryConverter.DecodeStringSegment(this.buffer, this.position, length, mode, CodePage.Default);
		// The terminator is counted before padding: "abc" gives 3+1=4 with no padding, while
		// "abcd" gives 5 plus 3 = 8.
		length++;
		int remainder = length % 4;
		if (remainder != 0)
		{
			length += 4 - remainder;
		}
		position += length;
		return result;
	}

	protected string ReadUnicodeString(SurfaceState mode)
	{
		int length = this.GetUnicodeLength();
		string result = BinaryConverter.DecodeUnicodeSegment(this.buffer, this.position, length / 2, mode);
		// Length is in bytes, so length/2 characters are decoded; two characters give 4+2=6 bytes,
		// padded to 8.
		length += 2;
		if (length % 4 == 0)
		{
			position += length;
		}
		else
		{
			position += length + (4 - length % 4);
		}
		return result;
	}

	private int GetAnsiLength()
	{
		for (int i = position; i < buffer.Length; i++)
		{
			if (buffer[i] == 0)
			{
				return i - position;
			}
		}
		// With no terminator found this returns 0, so the string is empty and only padding is
		// skipped, 4 bytes for either reader.
		return 0;
	}

	private int GetUnicodeLength()
	{
		int last = buffer.Length - 1;
		// Steps two bytes from position, so only a zero pair aligned with position ends the
		// string.
		for (int i = position; i < last; i += 2)
		{
			if (buffer[i] == 0 && buffer[i + 1] == 0)
			{
				return i - position;
			}
		}
		return 0;
	}

	protected Matrix4 ReadMatrix4x4()
	{
		Matrix4 result = new Matrix4();
		for (int row = 0; row < 4; row++)
		{
			for (int column = 0; column < 4; column++)
			{
				result.GetElements()[row, column] = ReadDouble();
			}
		}
		return result;
	}
}
