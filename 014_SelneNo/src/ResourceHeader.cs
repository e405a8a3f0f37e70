/*
 * Holds the fields of a binary resource header and fills them by parsing a little-endian stream.
 * Read first walks a fixed 80-byte block of numbers, arrays, a digest and a guard value. It then
 * reads length-prefixed UTF-16 strings, each preceded by a zero guard word, and finally an
 * optional tail whose presence depends on two members of the category value. Every parsed value
 * goes through the public setters, so the array length checks also apply during parsing. Any guard
 * or checksum mismatch stops parsing with InvalidOperationException.
 */
using System;
using System.IO;

internal sealed class ResourceHeader
{
    // Fields
    private uint headerId;
    private uint contentLength;
    private ColorType2 category;
    private ImageFormat3 format;
    private DigestBlock2 digest;
    private CompressionMode3 mode;
    private bool isCompressed;
    private LayoutKind layout;
    private FlagSet flags;
    private uint trailerValue;
    private ImageFormat3 secondaryFormat;
    private string title;
    private uint stamp;
    private uint checksum;
    private string name;
    private string comment;
    private string author;
    private uint count;
    private string label;
    private string description;
    private uint[] matrix;
    private uint[] coefficients;
    private uint[] offsets;

    // Methods
    internal ResourceHeader(BinaryReader input)
    {
        // A null reader leaves every field at its default, so the header can be filled through the
        // setters or by a later Read call.
        if (input != null)
            Read(input);
    }

    public uint GetHeaderId()
    {
        return this.headerId;
    }

    public void SetHeaderId(uint value)
    {
        this.headerId = value;
    }

    public uint GetContentLength()
    {
        return this.contentLength;
    }

    public void SetContentLength(uint value)
    {
        this.contentLength = value;
    }

    public ColorType2 GetCategory()
    {
        return this.category;
    }

    public void SetCategory(ColorType2 value)
    {
        this.category = value;
    }

    public ImageFormat3 GetFormat()
    {
        return this.format;
    }

    public void SetFormat(ImageFormat3 value)
    {
        this.format = value;
    }

    public DigestBlock2 GetDigest()
    {
        return this.digest;
    }

    public void SetDigest(DigestBlock2 value)
    {
        this.digest = value;
    }

    public CompressionMode3 GetMode()
    {
        return this.mode;
    }

    public void SetMode(CompressionMode3 value)
    {
        this.mode = value;
    }

    public bool GetIsCompressed()
    {
        return this.isCompressed;
    }

    public void SetIsCompressed(bool value)
    {
        this.isCompressed = value;
    }

    public LayoutKind GetLayout()
    {
        return this.layout;
    }

    public void SetLayout(LayoutKind value)
    {
        this.layout = value;
    }

    public FlagSet GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(FlagSet value)
    {
        this.flags = value;
    }

    public uint[] GetMatrix()
    {
        return this.matrix;
    }

    public void SetMatrix(uint[] value)
    {
        // Rejects null and any length other than 4. Coefficients follow the same rule and offsets
        // require exactly 2, which matches what Read supplies.
        if (value == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312650919));

        if (value.Length != 4)
            throw new ArgumentException(StringDecoder.DecodeString(312650938));

        this.matrix = value;
    }

    public uint[] GetOffsets()
    {
        return this.offsets;
    }

    public void SetOffsets(uint[] value)
    {
        if (value == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312650842));

        if (value.Length != 2)
            throw new ArgumentException(StringDecoder.DecodeString(312650833));

        this.offsets = value;
    }

    public uint GetCount()
    {
        return this.count;
    }

    public void SetCount(uint value)
    {
        this.count = value;
    }

    public uint[] GetCoefficients()
    {
        return this.coefficients;
    }

    public void SetCoefficients(uint[] value)
    {
        if (value == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312650865));

        if (value.Length != 4)
            throw new ArgumentException(StringDecoder.DecodeString(312650938));

        this.coefficients = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public string GetDescription()
    {
        return this.description;
    }

    public void SetDescription(string value)
    {
        this.description = value;
    }

    public string GetComment()
    {
        return this.comment;
    }

    public void SetComment(string value)
    {
        this.comment = value;
    }

    public string GetAuthor()
    {
        return this.author;
    }

    public void SetAuthor(string value)
    {
        this.author = value;
    }

    public string GetName()
    {
        return this.name;
    }

    public void SetName(string value)
    {
        this.name = value;
    }

    public uint GetChecksum()
    {
        return this.checksum;
    }

    public void SetChecksum(uint value)
    {
        this.checksum = value;
    }

    public uint GetStamp()
    {
        return this.stamp;
    }

    public void SetStamp(uint value)
    {
        this.stamp = value;
    }

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle(string value)
    {
        this.title = value;
    }

    public ImageFormat3 GetSecondaryFormat()
    {
        return this.secondaryFormat;
    }

    public void SetSecondaryFormat(ImageFormat3 value)
    {
        this.secondaryFormat = value;
    }

    public uint GetTrailerValue()
    {
        return this.trailerValue;
    }

    public void SetTrailerValue(uint value)
    {
        this.trailerValue = value;
    }

    internal void Read(BinaryReader input)
    {
        if (input == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312650756));

        // Byte offsets of the fixed part are: 0 id, 4 content length, 8 category, 12 format, 16
        // ten-byte digest, 26 mode, 27 compressed flag, 28 layout, 32 flags and 34 guard value. A
        // stream that ends early makes these Read calls throw EndOfStreamException.
        this.SetHeaderId(input.ReadUInt32());
        this.SetContentLength(input.ReadUInt32());
        this.SetCategory((ColorType2)input.ReadUInt32());
        this.SetFormat((ImageFormat3)((int)input.ReadUInt32()));
        this.SetDigest(new DigestBlock2(input.ReadBytes(10)));
        this.SetMode((CompressionMode3)input.ReadByte());
        // Only the byte value 1 counts as compressed; any other value, not only 0, reads as false.
        this.SetIsCompressed(input.ReadByte() == 1);
        this.SetLayout((LayoutKind)((int)input.ReadUInt32()));
        this.SetFlags((FlagSet)input.ReadUInt16());

        // The word at offset 34 must equal 20556. Any other value stops parsing before the arrays
        // are read.
        if (input.ReadUInt16() != 20556)
            throw new InvalidOperationException(StringDecoder.DecodeString(312650779));

        // Offsets 36 to 79 hold four matrix values, two offsets, the count and four coefficients,
        // taking 16 + 8 + 4 + 16 bytes.
        this.SetMatrix(ReadUInt32Array(input, 4));
        this.SetOffsets(ReadUInt32Array(input, 2));
        this.SetCount(input.ReadUInt32());
        this.SetCoefficients(ReadUInt32Array(input, 4));

        // Each string comes after a guard word that must be zero, followed by a byte-length
        // prefix. A 6-byte label therefore spans offsets 80 to 89, counting both words.
        if (input.ReadUInt16() != 0)
            throw new InvalidOperationException(StringDecoder.DecodeString(312651733));

        this.SetLabel(ReadString(input));

        if (input.ReadUInt16() != 0)
            throw new InvalidOperationException(StringDecoder.DecodeString(312651649));

        this.SetDescription(ReadString(input));

        if (input.ReadUInt16() != 0)
            throw new InvalidOperationException(StringDecoder.DecodeString(312651597));

        this.SetComment(ReadString(input));

        if (input.ReadUInt16() != 0)
            throw new InvalidOperationException(StringDecoder.DecodeString(312651641));

        this.SetAuthor(ReadString(input));
        // The tail is read only when the category's book member is 2. Otherwise parsing ends after
        // the author, and the tail fields keep whatever values they already had.
        if (this.GetCategory().book == 2)
        {
            if (input.ReadUInt16() != 0)
                throw new InvalidOperationException(StringDecoder.DecodeString(312651557));

            ushort size = input.ReadUInt16();
            // The raw name bytes are kept in a local because the checksum below is computed over
            // exactly these bytes.
            byte[] bytes = input.ReadBytes((int)size);
            this.SetName(ReadString(bytes));

            // A second level, read only when the category's boom member is also 2, adds the
            // checksum, stamp, title, secondary format and trailer value.
            if (this.GetCategory().boom == 2)
            {
                this.SetChecksum(input.ReadUInt32());

                // The checksum is stored before this comparison, so a header that fails here still
                // carries the value read from the stream.
                if (this.GetChecksum() != ComputeChecksum(bytes))
                    throw new InvalidOperationException(StringDecoder.DecodeString(312651473));

                this.SetStamp(input.ReadUInt32());

                if (input.ReadUInt16() != 0)
                    throw new InvalidOperationException(StringDecoder.DecodeString(312651409));

                this.SetTitle(ReadString(input));
                this.SetSecondaryFormat((ImageFormat3)((int)input.ReadUInt32()));
                this.SetTrailerValue(input.ReadUInt32());
            }
        }
    }

    /// <summary>
    /// Adds every byte into a uint, which wraps modulo 2^32, then XORs the sum with a fixed
    /// constant. For bytes 1, 2, 3 the sum 6 gives 0x50475344.
    /// </summary>
    private static uint ComputeChecksum(byte[] buffer)
    {
        uint checksum = 0;
        for (int i = 0; i < buffer.Length; ++i)
            checksum += buffer[i];

        return checksum ^ 0x50475342u;
    }

    private static string ReadString(byte[] buffer)
    {
        // Encoding.Unicode is UTF-16 little-endian, so two bytes form one character. A single
        // trailing NUL, if present, is dropped, so the bytes 41 00 00 00 give "A".
        string value = System.Text.Encoding.Unicode.GetString(buffer);
        if (value.Length > 0)
        {
            if (value[value.Length - 1] == '\0')
                value = value.Substring(0, value.Length - 1);
        }

        return value;
    }

    private string ReadString(BinaryReader input)
    {
        // The prefix is a 16-bit byte count, so one string holds at most 65535 bytes.
        // BinaryReader.ReadBytes can return fewer bytes if the stream ends.
        ushort size = input.ReadUInt16();
        byte[] bytes = input.ReadBytes((int)size);
        return ReadString(bytes);
    }

    private static uint[] ReadUInt32Array(BinaryReader input, int count)
    {
        // Reads count consecutive little-endian uint values in stream order and returns an array
        // of exactly count elements.
        uint[] tmp = new uint[count];
        for (int i = 0; i < count; i++)
        {
            tmp[i] = input.ReadUInt32();
        }

        return tmp;
    }
}
