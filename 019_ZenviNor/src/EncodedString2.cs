using ZenviNor;

/// <summary>
/// Class represents a some text.
/// </summary>
internal sealed class EncodedString2
{
	/// <summary>
	/// Text for write.
	/// </summary>
	private readonly string text;
	/// <summary>
	/// Length
	/// </summary>
	private readonly int length;
	/// <summary>
	/// Settings to load/save.
	/// </summary>
	private readonly DimensionData settings;
	/// <summary>
	/// Writer for write string.
	/// </summary>
	private readonly BitWriter5 writer;
	/// <summary>
	/// Reader for read string.
	/// </summary>
	private readonly BitBuffer reader;
	/// <summary>
	/// Offset.
	/// </summary>
	private long offset;

	/// <summary>
	/// Initialize instance for reading.
	/// </summary>
	/// <param name="reader">Steam for reading.</param>
	/// <param name="offset">Pointer to string for reading.</param>
	/// <param name="length">Length of string for reading.</param>
	/// <param name="settings">Settings to load/save.</param>
	public EncodedString2(BitBuffer reader, long offset, int length, DimensionData settings)
	{
		this.offset = offset;
		this.reader = reader;
		this.length = length;
		this.settings = settings;
	}

	/// <summary>
	/// Initialize for writing.
	/// </summary>
	/// <param name="writer">Steam for writing.</param>
	/// <param name="text">Text for write.</param>
	/// <param name="settings">Settings to load/save.</param>
	public EncodedString2(BitWriter5 writer, string text, DimensionData settings)
	{
		this.writer = writer;
		this.length = CalculateLength(text);
		this.settings = settings;
		this.text = text;
	}

	public long GetBitPosition()
	{
		return this.offset;
	}

	public int GetLength()
	{
		return this.length;
	}

	/// <summary>
	/// Reads a text.
	/// </summary>
	/// <returns>Some text.</returns>
	public string ReadString()
	{
		string result = string.Empty;
		if (this.length > 0)
		{
			// The length counts chars, and exactly that many bytes are read, so one byte per char
			// is assumed.
			byte[] buff = ByteConverter.ReadBytesFromBits(reader, GetBitPosition(), length);
			// Moves the position past the bytes read, so the next ReadString continues after this
			// string.
			this.offset = this.offset + this.length * 8;
			result = ByteConverter.DecodeString(buff, this.settings.GetStyle());
		}
		return result;
	}

	/// <summary>
	/// Writes a text, nothing for an empty string.
	/// </summary>
	public void WriteString()
	{
		// An empty or null text was stored as length 0, so nothing is written for it.
		if (this.length == 0)
		{
			return;
		}

		// Encoding uses the style from settings with the default code page.
		var buff = ByteConverter.EncodeString(this.text, this.settings.GetStyle(), CodePages.Default);
		this.writer.AppendBits(ByteConverter.BitVectorFromBytes(buff, 0, null));
	}

	/// <summary>
	/// Calculates length of a text.
	/// </summary>
	/// <param name="val">Sequence of chars.</param>
	/// <returns>Length.</returns>
	private static int CalculateLength(string val)
	{
		// Null and empty both give 0, so null is never encoded.
		return string.IsNullOrEmpty(val) ? 0 : val.Length;
	}
}
