using System.IO;

/// <summary>
/// Reads encoded objects from a stream: identifier octets, a definite length, then the contents.
/// </summary>
internal class Asn1InputStream
{
    private static readonly object EndOfContents = new object();

    private readonly Stream input;

    public Asn1InputStream(Stream input)
    {
        this.input = input;
    }

    public Asn1InputStream(byte[] input)
        : this(new MemoryStream(input, false))
    {
    }

    /// <summary>
    /// Returns null at the end of the stream.
    /// </summary>
    public PdfObject ReadObject()
    {
        object next = ReadNext();
        if (next == EndOfContents)
        {
            throw new IOException("unexpected end-of-contents marker");
        }
        return (PdfObject)next;
    }

    private object ReadNext()
    {
        int first = input.ReadByte();
        if (first < 0)
        {
            return null;
        }
        if (first == 0)
        {
            if (ReadByteOrFail() != 0)
            {
                throw new IOException("malformed end-of-contents marker");
            }
            return EndOfContents;
        }
        int tagNo = first & 0x1F;
        if (tagNo == 0x1F)
        {
            tagNo = 0;
            int b;
            do
            {
                b = ReadByteOrFail();
                tagNo = (tagNo << 7) | (b & 0x7F);
            }
            while ((b & 0x80) != 0);
        }
        int length = ReadLength();
        if (length < 0)
        {
            throw new IOException("indefinite length encoding of tag " + tagNo + " not supported");
        }
        byte[] contents = new byte[length];
        int read = 0;
        while (read < length)
        {
            int n = input.Read(contents, read, length - read);
            if (n <= 0)
            {
                throw new EndOfStreamException("object truncated");
            }
            read += n;
        }
        return Build(first & 0xC0, (first & 0x20) != 0, tagNo, contents);
    }

    private static PdfObject Build(int tagClass, bool constructed, int tagNo, byte[] contents)
    {
        if (tagClass == 0 && !constructed)
        {
            switch (tagNo)
            {
                case 5:
                    if (contents.Length != 0)
                    {
                        throw new IOException("malformed NULL encoding encountered");
                    }
                    return EmptyBinaryBlock.Instance;
                case 6:
                    return new ObjectIdentifier(contents);
            }
        }
        if (tagClass == 0x40)
        {
            return new EncodedObject(constructed, tagNo, contents);
        }
        throw new IOException("unknown tag " + tagNo + " encountered");
    }

    private int ReadByteOrFail()
    {
        int b = input.ReadByte();
        if (b < 0)
        {
            throw new EndOfStreamException("EOF found inside tag value.");
        }
        return b;
    }

    /// <summary>
    /// Returns -1 for the indefinite form (0x80).
    /// </summary>
    private int ReadLength()
    {
        int length = ReadByteOrFail();
        if (length == 0x80)
        {
            return -1;
        }
        if (length > 127)
        {
            int size = length & 0x7F;
            if (size > 4)
            {
                throw new IOException("DER length more than 4 bytes: " + size);
            }
            length = 0;
            for (int i = 0; i < size; i++)
            {
                length = (length << 8) | ReadByteOrFail();
            }
            if (length < 0)
            {
                throw new IOException("corrupted stream - negative length found");
            }
        }
        return length;
    }
}
