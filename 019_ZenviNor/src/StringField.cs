/// <summary>
/// Reads or writes a string stored as a short length followed by its encoded text. One constructor
/// sets up reading from a buffer at a bit position, the other sets up writing through a writer.
/// </summary>
internal sealed class StringField
{
	private readonly BitWriter5 writer;

	private readonly BitBuffer buffer;

	private long position;

	private readonly DimensionData source;

	public StringField(BitBuffer buffer, long position, DimensionData source)
	{
		this.position = position;
		this.buffer = buffer;
this.source = source;
	}

	public StringField(BitWriter5 writer, DimensionData source)
	{
		this.source = source;
		this.writer = writer;
	}

	public long GetPosition()
	{
		return position;
	}

	public string ReadString()
	{
		ShortStreamAccessor accessor = new ShortStreamAccessor(buffer, GetPosition());
		short length = accessor.ReadShort();
		position = accessor.GetOffset();
		EncodedString2 encodedString = new EncodedString2(buffer, position, length, source);
		string result = encodedString.ReadString();
		// Position now sits after the text, so the next ReadString call reads the following
		// string.
		position = encodedString.GetBitPosition();
		return result;
	}

	public void WriteString(string value)
	{
		EncodedString2 encodedString = new EncodedString2(writer, value, source);
		ShortStreamAccessor accessor = new ShortStreamAccessor(writer);
		// The length goes before the text, the order ReadString expects.
		accessor.WriteShort((short)encodedString.GetLength(), true);
		encodedString.WriteString();
	}
}
