/// <summary>
/// Parses a CFF font program from a byte reader into a FontModel. Build reads the header, then the
/// Name, Top DICT, String and Global Subr INDEXes in stream order, and parses entry 0 of the Top
/// DICT INDEX. Offsets from that Top DICT are used to jump to the CharStrings INDEX and, for CID
/// fonts, to the font DICT INDEX. The helper readers all share this one byte reader and font, so
/// each one starts wherever the stream was left or seeks first. The last step stores the subroutine
/// bias in the header.
/// </summary>
internal sealed class ContentReader
{
	private FontByteReader reader;

	private FontModel font;

	/// <summary>
	/// The header-size byte read at offset 2. The first INDEX starts at this offset, so any header
	/// bytes beyond the four read here are skipped.
	/// </summary>
	private byte headerSize;

	private IndexReader indexReader;

	private DictionaryParser dictionaryParser;

	private CharsetReader charsetReader;

	private EncodingReader encodingReader;

	private PayloadSerializer payloadSerializer;

	public ContentReader(FontByteReader reader, FontModel font)
	{
		this.reader = reader;
		this.font = font;
		this.indexReader = new IndexReader(reader);
		this.dictionaryParser = new DictionaryParser(this, reader);
		this.charsetReader = new CharsetReader(font, reader);
		this.encodingReader = new EncodingReader(font, reader);
		this.payloadSerializer = new PayloadSerializer(font, reader);
	}

	public FontModel Build()
	{
		// The two version bytes and the offset-size byte are read only to advance the stream and
		// are not kept.
		reader.ReadByte();
		reader.ReadByte();
		this.headerSize = reader.ReadByte();
		reader.ReadOffsetSize();
		// The header can be longer than the four bytes consumed, so the stream is moved to the
		// stated header size before the first INDEX.
		reader.Seek((long)this.headerSize);
		this.font.GetTables().GetHeader().SetHeaderSize((int)this.headerSize);
		// These four INDEXes lie back to back after the header, so they must be read in exactly
		// this order with no seek between them.
		this.indexReader.Read(this.font.GetTables().GetNameIndex());
		this.indexReader.Read(this.font.GetTables().GetTopDictIndex());
		this.indexReader.Read(this.font.GetTables().GetStringIndex());
		this.indexReader.Read(this.font.GetTables().GetGlobalSubrIndex());
		this.font.SetTopDictionary(new FontDictionary(true));
		int offset, length;
		// Only entry 0 of the Top DICT INDEX is parsed, so any further fonts in the set are
		// ignored.
		this.font.GetTables().GetTopDictIndex().GetRange(0, out offset, out length);
		this.dictionaryParser.Parse(this.font.GetTopDictionary(), this.font.GetTables().GetTopDictIndex().GetData(), offset, length);
		// CharStringsOffset comes from the Top DICT parsed just above, so this seek is only valid
		// after that parse.
		reader.Seek(this.font.GetTopDictionary().GetEntries().CharStringsOffset);
		this.indexReader.Read(this.font.GetTables().GetCharStringsIndex());
		this.charsetReader.Read(this.font.GetTables().GetCharset());
		// Non-CID fonts read an encoding, while CID fonts read their font DICTs and select data
		// instead.
		if (!this.font.IsCidFont())
		{
			this.encodingReader.Read(this.font.GetTables().GetEncoding());
		}
		if (this.font.IsCidFont())
		{
			reader.Seek(this.font.GetTopDictionary().GetEntries().FontDictArrayOffset);
			this.indexReader.Read(this.font.GetTables().GetFontDictIndex());
			// The array is sized to the INDEX count, and each slot is filled with a dictionary
			// built with false, unlike the Top DICT, which is built with true.
			this.font.SetFontDictionaries(new FontDictionary[this.font.GetTables().GetFontDictIndex().GetCount()]);
			for (int i = 0; i < this.font.GetTables().GetFontDictIndex().GetCount(); i++)
			{
				this.font.GetFontDictionaries()[i] = new FontDictionary(false);
				this.font.GetTables().GetFontDictIndex().GetRange(i, out offset, out length);
				this.dictionaryParser.Parse(this.font.GetFontDictionaries()[i], this.font.GetTables().GetFontDictIndex().GetData(), offset, length);
			}
			this.payloadSerializer.WritePayload(this.font.GetTables().GetFontDictSelect());
		}
		this.font.GetTables().GetHeader().SetSubroutineBias(this.SelectBlockSize((ushort)this.font.GetTables().GetGlobalSubrIndex().GetCount()));
		return this.font;
	}

	/// <summary>
	/// Returns the Type 2 charstring subroutine bias for a subroutine count, and 0 when
	/// CharStringType is 1. For example, 500 subroutines give 107, 1240 give 1131, and 33900 give
	/// 32768.
	/// </summary>
	internal int SelectBlockSize(ushort count)
	{
		int bias;
		if (this.font.GetTopDictionary().GetEntries().CharStringType == 1)
		{
			bias = 0;
		}
		else if (count < 1240)
		{
			bias = 107;
		}
		else if (count < 33900)
		{
			bias = 1131;
		}
		else
		{
			bias = 32768;
		}
		return bias;
	}
}
