/// <summary>
/// Writes a font descriptor dictionary and, for fonts that carry data, the font file object it
/// points to. The constructor picks the file writer from the font's category. Write emits the
/// descriptor first, then fills the file stream from the font and writes that object, then writes
/// the extra stream when cons.anpi() holds. The descriptor references these objects through
/// DescribeIndex, so the same fontFile and encodedStream instances must serve both steps.
/// </summary>
sealed class FontDescriptor : ContentNodeBase
{
	private FontResource font;
	private TokenBase fontFile;
	private EncodedStreamWriter encodedStream;

	internal FontDescriptor(RenderContext2 context, FontResource graphicGenerator) : base(context)
	{
		this.font = graphicGenerator;
		switch (graphicGenerator.GetOptions())
		{
			case FontCategory.Type1Compact:
			case FontCategory.OpenType:
				fontFile = new TargetAttributeWriter(context, StringDecoder.DecodeString(312835844));
				break;
			case FontCategory.TrueType:
				fontFile = new ContentLengthElement(context);
				break;
			// Standard fonts get no file object, so the descriptor leaves out the file entry and
			// Write skips it.
			case FontCategory.Standard:
				break;
			default:
				throw new global::System.InvalidOperationException(StringDecoder.DecodeString(312834092));
		}
		// The same cons.anpi() check guards creation here and use in Write and WriteDescriptor;
		// encodedStream stays null when it is false.
		if (cons.anpi())
		{
			encodedStream = new EncodedStreamWriter(context);
		}
	}

	public override void Write(IndexWriter writer)
	{
		WriteDescriptor(writer);
		if (fontFile != null)
		{
			// Font bytes are copied into the object's stream before it is written, so the object
			// is serialized with its content.
			font.WriteContent(fontFile.GetStream());
			fontFile.Write(writer);
		}
		if (cons.anpi())
		{
			encodedStream.WriteByte(128);
			encodedStream.Write(writer);
		}
	}

	private void WriteDescriptor(IndexWriter writer)
	{
		writer.WriteEntry(this);
		writer.BeginDictionary();
		writer.WriteEntry(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312834292));
		writer.WriteEntry(StringDecoder.DecodeString(312835857), string.Format(StringDecoder.DecodeString(312833094), font.GetDisplayName()));
		writer.WriteEntry(StringDecoder.DecodeString(312835873), 80);
		writer.WriteEntry(StringDecoder.DecodeString(312835890), font.GetDescender());
		writer.WriteEntry(StringDecoder.DecodeString(312835781), font.GetAscender());
		writer.WriteEntry(StringDecoder.DecodeString(312835799), font.GetCapHeight());
		writer.WriteEntry(StringDecoder.DecodeString(312835812), font.GetDescriptorFlags());
		writer.WriteEntry(StringDecoder.DecodeString(312835833), font.GetItalicAngle());
		writer.WriteEntry(StringDecoder.DecodeString(312835716), font.GetBoundingBox());
		if (cons.anpi())
		{
			writer.WriteEntry(StringDecoder.DecodeString(312835732), encodedStream.DescribeIndex());
		}
		if (fontFile != null)
		{
			writer.WriteEntry(fontFile.GetKeyword(), fontFile.DescribeIndex());
		}
		writer.EndDictionary();
		writer.WriteFooter();
	}
}
