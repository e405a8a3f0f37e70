/*
 * Reads ASN.1-encoded objects from a stream one tag at a time and returns parser objects rather
 * than fully built values. Each read takes a tag byte, its tag number and its length. It then
 * either builds a content object for a universal primitive type or creates a nested RawSource over
 * the object's contents and passes that to a parser chosen by tag class and number. Definite
 * lengths are read through a LengthLimitedStream and indefinite ones through an
 * IndefiniteLengthStream. Every nested source shares the same buffer array.
 */
using System;
using System.IO;

internal sealed class RawSource
{
    private readonly Stream stream;
    /// <summary>
    /// Upper bound passed to every length read and limited stream; a definite-length nested source
    /// uses its content's remaining count instead.
    /// </summary>
    private readonly int limit;
    /// <summary>
    /// Sixteen buffer slots shared with every nested source and passed on to primitive object
    /// creation.
    /// </summary>
    private readonly byte[][] buffers;

    /// <summary>
    /// Takes its limit from DerSequenceReader.FindLimit applied to the stream.
    /// </summary>
    public RawSource(Stream stream) : this(stream, DerSequenceReader.FindLimit(stream))
    {
    }

    public RawSource(byte[] data) : this(new MemoryStream(data, false), data.Length)
    {
    }

    public RawSource(Stream stream, int limit) : this(stream, limit, new byte[16][])
    {
    }

    internal RawSource(Stream stream, int limit, byte[][] buffers)
    {
        // Every constructor chain ends here, so an unreadable stream is rejected on every path.
        if (!stream.CanRead)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077903684), StringTable2.Lookup(-2077905481));
        }

        this.stream = stream;
        this.limit = limit;
        this.buffers = buffers;
    }

    public IArchiveHolder ReadObject()
    {
        // A negative ReadByte result means end of stream, which is reported as null rather than as
        // an error.
        int tag = stream.ReadByte();
        if (tag < 0)
        {
            return null;
        }
        return ReadTagged(tag);
    }

    internal IArchiveHolder ReadTagged(int tag)
    {
        SetEofDetection(false);

        int tagNo = DerSequenceReader.ReadTagNumber(stream, tag);
        // The extra argument is true only for tag numbers 3, 4, 8, 16 and 17, the same numbers the
        // parser switches below handle.
        int length = DerSequenceReader.ReadLength(stream, limit,
            tagNo == 3 || tagNo == 4 || tagNo == 16 || tagNo == 17 || tagNo == 8);

        // A negative length marks indefinite-length encoding, which is only accepted when the
        // constructed bit 0x20 of the tag is set.
        if (length < 0)
        {
            if ((tag & 32) == 0)
            {
                throw new IOException(StringTable2.Lookup(-2077903010));
            }

            RawSource indefiniteSource = new RawSource(new IndefiniteLengthStream(stream, limit), limit, buffers);
            // Bits 0xC0 hold the tag class: a nonzero class gets a tagged parser, while universal
            // types go through CreateParser.
            int indefiniteClass = tag & 192;
            if (indefiniteClass != 0)
            {
                return new TaggedIndefiniteParser(indefiniteClass, tagNo, indefiniteSource);
            }
            return indefiniteSource.CreateParser(tagNo);
        }

        LengthLimitedStream content = new LengthLimitedStream(stream, length, limit);
        // Mask 0xE0 covers the class and constructed bits, so zero means universal primitive. For
        // example, tag 0x04 is read directly as a body, while 0x30 falls through to a nested
        // source.
        if ((tag & 224) == 0)
        {
            return ReadTypedBody(tagNo, content);
        }

        // The nested source is bounded by the content's remaining count, so reads through it stop
        // at the end of this object.
        RawSource subSource = new RawSource(content, content.GetRemainingCount(), buffers);
        int tagClass = tag & 192;
        if (tagClass != 0)
        {
            bool isConstructed = (tag & 32) != 0;
            return new TaggedParser(tagClass, tagNo, isConstructed, subSource);
        }
        return subSource.CreateSegmentParser(tagNo);
    }

    /// <summary>
    /// The primitive form needs this source's stream to be a LengthLimitedStream, as ReadTagged
    /// builds it; the constructed form reads all child objects first.
    /// </summary>
    internal AsnObject ReadPrimitive(int tagClass, int tagNo, bool isConstructed)
    {
        if (!isConstructed)
        {
            byte[] contents = ((LengthLimitedStream)stream).ReadRemaining();
            return SourceStream.CreateFromBytes(tagClass, tagNo, contents);
        }

        ItemList5 items = ReadSequence();
        return SourceStream.CreateFromList(tagClass, tagNo, items);
    }

    internal AsnObject ReadPrimitive(int tagClass, int tagNo)
    {
        ItemList5 items = ReadSequence();
        return SourceStream.CreateTaggedList(tagClass, tagNo, items);
    }

    /// <summary>
    /// Used for definite-length universal constructed objects. Numbers 16 and 17 map to different
    /// adapters than in CreateParser, and unknown numbers throw.
    /// </summary>
    internal IArchiveHolder CreateSegmentParser(int tagNo)
    {
        switch (tagNo)
        {
            case 3:
                return new ZipStreamReader(this);
            case 8:
                return new FactoryAdapter(this);
            case 4:
                return new StreamSource4(this);
            case 17:
                return new UnorderedSetAdapter(this);
            case 16:
                return new DocumentPositionAdapter(this);
            default:
                throw new AsnParsingException(StringTable2.Lookup(-2077905492) + tagNo.ToString(StringTable2.Lookup(-2076896503)));
        }
    }

    /// <summary>
    /// Used for indefinite-length universal objects.
    /// </summary>
    internal IArchiveHolder CreateParser(int tagNo)
    {
        switch (tagNo)
        {
            case 3:
                return new ZipStreamReader(this);
            case 8:
                return new FactoryAdapter(this);
            case 4:
                return new StreamSource4(this);
            case 16:
                return new SequenceAdapter(this);
            case 17:
                return new SourceAdapter(this);
            default:
                throw new AsnParsingException(StringTable2.Lookup(-2077905468) + tagNo.ToString(StringTable2.Lookup(-2076896503)));
        }
    }

    internal IArchiveHolder ReadBodyFromStream(int tagNo)
    {
        return ReadTypedBody(tagNo, (LengthLimitedStream)stream);
    }

    /// <summary>
    /// BIT STRING (3) and OCTET STRING (4) contents get stream wrappers, and 8, 16 and 17 throw in
    /// primitive form. Other numbers are built at once, with argument errors rethrown as parsing
    /// errors.
    /// </summary>
    internal IArchiveHolder ReadTypedBody(int tagNo, LengthLimitedStream content)
    {
        switch (tagNo)
        {
            case 3:
                return new BitStringContent(content);
            case 8:
                throw new AsnParsingException(StringTable2.Lookup(-2077905901));
            case 4:
                return new OctetStringContent(content);
            case 17:
                throw new AsnParsingException(StringTable2.Lookup(-2077905828));
            case 16:
                throw new AsnParsingException(StringTable2.Lookup(-2077905771));
            default:
                try
                {
                    return DerSequenceReader.CreatePrimitiveObject(tagNo, content, buffers);
                }
                catch (ArgumentException e)
                {
                    throw new AsnParsingException(StringTable2.Lookup(-2077903042), e);
                }
        }
    }

    /// <summary>
    /// Only tag numbers 0 to 30 fit in a single tag byte. Clearing bit 0x20 lets both forms match
    /// while class bits still count, so 0x30 and 0x10 both match 16.
    /// </summary>
    internal IArchiveHolder ReadExpected(int tagNo)
    {
        if (tagNo < 0 || tagNo > 30)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077905718) + tagNo.ToString(), StringTable2.Lookup(-2077905683));
        }

        int tag = stream.ReadByte();
        if (tag < 0)
        {
            return null;
        }

        if ((tag & ~32) != tagNo)
        {
            throw new IOException(StringTable2.Lookup(-2077905126) + tag.ToString());
        }

        return ReadTagged(tag);
    }

    internal IColumnLayout ReadTypedValue()
    {
        int tag = stream.ReadByte();
        if (tag < 0)
        {
            return null;
        }

        // Only non-universal tags are accepted here, and the parser built for the tag must
        // implement IColumnLayout for the cast to succeed.
        int tagClass = tag & 192;
        if (tagClass == 0)
        {
            throw new AsnParsingException(StringTable2.Lookup(-2077905104));
        }

        return (IColumnLayout)ReadTagged(tag);
    }

    /// <summary>
    /// Reads objects until the stream ends and converts each parser to its object with Archive; an
    /// empty stream gives an ItemList5 built with 0.
    /// </summary>
    internal ItemList5 ReadSequence()
    {
        int tag = stream.ReadByte();
        if (tag < 0)
        {
            return new ItemList5(0);
        }

        ItemList5 items = new ItemList5();
        do
        {
            IArchiveHolder item = ReadTagged(tag);
            items.Add((NodeBase2)item.Archive());
            tag = stream.ReadByte();
        }
        while (tag >= 0);

        return items;
    }

    /// <summary>
    /// Only an IndefiniteLengthStream has end-of-contents detection; for any other stream this does
    /// nothing.
    /// </summary>
    private void SetEofDetection(bool enabled)
    {
        IndefiniteLengthStream indefiniteStream = stream as IndefiniteLengthStream;
        if (indefiniteStream != null)
        {
            indefiniteStream.SetEndOfContentsDetection(enabled);
        }
    }
}
