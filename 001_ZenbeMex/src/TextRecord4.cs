/// <summary>
/// Stores one string as a length-prefixed, zero-terminated UTF-16 record. WriteBody writes the byte
/// length plus 2, then the text (null written as empty), then two zero bytes, so "ab" gives a
/// length of 6. ReadBody reads code units until a zero or until the length is used up. Stopping
/// early skips 24 more bytes.
/// </summary>
internal sealed class TextRecord4 : RecordBase
{
	private string text;

	internal TextRecord4()
	{ }

	internal TextRecord4(string text)
	{
		this.text = text;
	}
	internal override void ReadBody(System.IO.BinaryReader reader)
	{
		int length = reader.ReadInt32();
		int start = (int)reader.BaseStream.Position;
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		while (reader.BaseStream.Position - start < length)
		{
			char ch = (char)reader.ReadUInt16();
			if (ch == 0)
			{
				break;
			}
			builder.Append(ch);
		}
		text = builder.ToString();
		if (reader.BaseStream.Position - start < length)
		{
			reader.ReadBytes(16);
			reader.ReadInt32();
			reader.ReadInt32();
		}
	}
	internal override void WriteBody(System.IO.BinaryWriter writer)
	{
		byte[] bytes = System.Text.Encoding.Unicode.GetBytes(text != null ? text : string.Empty);
		writer.Write(bytes.Length + 2);
		writer.Write(bytes);
		writer.Write((byte)0);
		writer.Write((byte)0);
	}

	internal override System.Guid RecordTypeId
	{
		get { return RecordBase.TextRecordId; }
	}

	internal string GetText()
	{
		return text;
	}

}
