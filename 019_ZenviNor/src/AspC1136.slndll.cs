/*
 * Reads a fixed-layout header from the start of a stream into the conversion options. ReadBody
 * reads four 4-byte offsets from position 20, each bounded below by the one before it, and stores
 * them as two pairs. It then fills slots 0 to 9 of options.GetHandlers() with 10-byte headers,
 * jumping to fixed positions between groups, reads the code page, and passes the bytes from 94 to
 * 1727 to a DwgReader. The filled handler array then becomes the SegmentOffsets settings.
 */
using System.IO;

internal sealed class ImageReader2 : HandlerBase
{
	private ConversionOptions options;

	private Stream stream;

	private DwgReader dwgReader;

	private CadDocument2 document;

	public ImageReader2(Stream stream, ConversionOptions options, CadDocument2 document)
	{
		this.stream = stream;
		this.options = options;
		dwgReader = (DwgReader)DwgObjectReaderFactory.CreateFactory(options.GetHost());
		this.document = document;
	}

	public override void ReadBody()
	{
		stream.Position = 20L;
		int firstOffset = ReadOffset(stream, 1, 150);
		int secondOffset = ReadOffset(stream, firstOffset, 146);
		options.SetPrimaryTable(new IntegerPair(firstOffset, secondOffset));
		int thirdOffset = ReadOffset(stream, secondOffset, 142);
		ByteConverter.ReadBytes(stream, 4);
		int fourthOffset = ReadOffset(stream, thirdOffset, 138);
		ByteConverter.ReadBytes(stream, 4);
		options.SetSecondaryTable(new IntegerPair(thirdOffset, fourthOffset));
		options.GetHandlers()[0] = ReadHeader(stream);
		options.GetHandlers()[1] = ReadHeader(stream);
		options.GetHandlers()[2] = ReadHeader(stream);
		options.GetHandlers()[3] = ReadHeader(stream);
		options.GetHandlers()[4] = ReadHeader(stream);
		stream.Position = 1007L;
		options.GetHandlers()[5] = ReadHeader(stream);
		// This must run before ReadEmbeddedData, which reads the code page back from the options.
		options.SetCodePage(CodePageMapper2.ToCodePage(ByteConverter.ReadInt162(stream, 2)));
		stream.Position = 94L;
		ReadEmbeddedData();
		stream.Position = 1280L;
		options.GetHandlers()[6] = ReadHeader(stream);
		ByteConverter.ReadBytes(stream, 8);
		options.GetHandlers()[7] = ReadHeader(stream);
		ByteConverter.ReadBytes(stream, 6);
		options.GetHandlers()[8] = ReadHeader(stream);
		stream.Position = 1695L;
		options.GetHandlers()[9] = ReadHeader(stream);
		options.SetSettings(new SegmentOffsets(options.GetHandlers()));
	}

	/// <summary>
	/// The fallback read restores the position, so the next read starts after the rejected 4 bytes.
	/// For example, a value of 0 against a minimum of 1 is replaced by the int at Length - 150.
	/// </summary>
	private static int ReadOffset(Stream source, int minimum, int offsetFromEnd)
	{
		int value = ByteConverter.ReadInt32(source, 4);
		if (value < minimum)
		{
			long position = source.Position;
			source.Position = source.Length - offsetFromEnd;
			value = ByteConverter.ReadInt32(source, 4);
			source.Position = position;
		}
		return value;
	}

	private static ObjectHeader2 ReadHeader(Stream source)
	{
		short type = ByteConverter.ReadInt162(source, 2);
		int size = ByteConverter.ReadInt32(source, 4);
		return new ObjectHeader2(ByteConverter.ReadInt32(source, 4), type, size);
	}

	private void ReadEmbeddedData()
	{
		// The position is 94 here, so this reads 1727 - 94 = 1633 bytes.
		byte[] buf = ByteConverter.ReadBytes(stream, (int)(1727 - stream.Position));
		dwgReader.CreateFromBytes(buf, document, options.GetCodePage(), options.GetHost()).clld();
	}
}
