/*
 * Recognises and parses a big-endian binary block. Probe checks an eight-byte marker. Open reads a
 * fixed header, counted lists of name, object and layer entries, a fixed tail and the remaining
 * bytes into a CadRecord. Every multi-byte number is read big-endian. Open reads the stream
 * strictly forward, so its steps must stay in this order.
 */
using ZenviNor;

/// <summary>
/// Reads a styled text block from a stream.
/// </summary>
[StringValue]
internal sealed class FontFileReader : IStreamProbe
{
    private const int Signature = 943868237;
    private const int TypeKey = 1954108264;

    /// <summary>
    /// Checks if the stream starts with the expected signature and type key.
    /// </summary>
    /// <param name="container">The source stream.</param>
    /// <param name="sourceByteOrder">The source byte order.</param>
    /// <returns>True when the block can be read.</returns>
    public bool Probe(StreamContainer container, int sourceByteOrder)
    {
        var result = false;

        // A read that yields fewer than eight bytes gives false rather than an exception.
        // Otherwise both big-endian words must equal the two constants.
        var bytes = new byte[8];
        if (container.Read(bytes) == 8)
        {
            var signature = BigEndianConverter.ReadInt32BigEndian(bytes, 0);
            var typeKey = BigEndianConverter.ReadInt32BigEndian(bytes, 4);
            result = signature == Signature && typeKey == TypeKey;
        }

        return result;
    }

    /// <summary>
    /// Reads the block from the stream.
    /// </summary>
    /// <param name="container">The source stream.</param>
    /// <param name="sourceByteOrder">The source byte order.</param>
    /// <returns>The record read from the stream.</returns>
    public ChunkDescriptor Open(StreamContainer container, int sourceByteOrder)
    {
        // The 12-byte lead-in holds the block size at offset 8. nOffsBeg marks the position after
        // the lead-in, so the size covers only the bytes that follow it.
        byte[] bytes = PsdStreamHelper.ReadExactBytes(container, 12L);
        var nSize = BigEndianConverter.ReadInt32BigEndian(bytes, 8);
        var nOffsBeg = container.Position;

        // This fixed 54-byte part holds flags at 0, six doubles at 2 through 49, a 16-bit value at
        // 50 and the name count at 52.
        bytes = PsdStreamHelper.ReadExactBytes(container, 54L);
        var record = new CadRecord();
        record.SetFlags(BigEndianConverter.ReadInt16BigEndian(bytes, 0));

        var matrix = new double[6];
        for (var i0 = 0; i0 < 6; i0++)
        {
            matrix[i0] = BigEndianConverter.ReadDoubleBigEndian(bytes, 2 + i0 * 8);
        }

        record.SetMatrixValues(matrix);
        record.SetScaleX(BigEndianConverter.ReadInt16BigEndian(bytes, 50));

        var nameCount = BigEndianConverter.ReadInt16BigEndian(bytes, 52);
        // Counts are signed 16-bit values, and a negative one is rejected with
        // InvalidDataException before any array is sized from it.
        if (nameCount < 0)
        {
            throw new System.IO.InvalidDataException("Invalid name record count.");
        }

        var names = new NameRecord[nameCount];
        // Each name entry is 6 fixed bytes, three padded Unicode strings of varying length, then
        // 10 more fixed bytes, so entries can only be read one after another.
        for (var i1 = 0; i1 < nameCount; i1++)
        {
            bytes = PsdStreamHelper.ReadExactBytes(container, 6L);
            var name = new NameRecord();
            name.SetId(BigEndianConverter.ReadInt16BigEndian(bytes, 0));
            name.SetSize(BigEndianConverter.ReadInt32BigEndian(bytes, 2));
            name.SetFontName(PsdStreamHelper.ReadPaddedUnicodeString(container));
            name.SetFamilyName(PsdStreamHelper.ReadPaddedUnicodeString(container));
            name.SetStyleName(PsdStreamHelper.ReadPaddedUnicodeString(container));

            bytes = PsdStreamHelper.ReadExactBytes(container, 10L);
            name.SetCharset(BigEndianConverter.ReadInt16BigEndian(bytes, 0));
            name.SetCodePage(BigEndianConverter.ReadInt32BigEndian(bytes, 2));
            name.SetFlagBits(BigEndianConverter.ReadInt32BigEndian(bytes, 6));

            names[i1] = name;
        }

        record.SetNameRecords(names);

        bytes = PsdStreamHelper.ReadExactBytes(container, 2L);
        var objectCount = BigEndianConverter.ReadInt16BigEndian(bytes, 0);
        if (objectCount < 0)
        {
            throw new System.IO.InvalidDataException("Invalid object record count.");
        }

        var objects = new FileHeader[objectCount];
        for (var i2 = 0; i2 < objectCount; i2++)
        {
            var header = new FileHeader();
            // Each object header is 26 bytes. Six fields fill bytes 0 to 23, byte 24 is the
            // compression flag and byte 25, the last, is the indexed flag.
            bytes = PsdStreamHelper.ReadExactBytes(container, 26L);
            header.SetFlags((short)BigEndianConverter.ReadUInt16BigEndian(bytes, 0));
            header.SetReserved(BigEndianConverter.ReadInt16BigEndian(bytes, 2));
            header.SetWidth(BigEndianConverter.ReadInt32BigEndian(bytes, 4));
            header.SetHeight(BigEndianConverter.ReadInt32BigEndian(bytes, 8));
            header.SetDepth(BigEndianConverter.ReadInt32BigEndian(bytes, 12));
            header.SetStride(BigEndianConverter.ReadInt32BigEndian(bytes, 16));
            header.SetSize(BigEndianConverter.ReadInt32BigEndian(bytes, 20));
            header.SetIsCompressed(bytes[24] > 0);
            header.SetIsIndexed(bytes[bytes.Length - 1] > 0);

            objects[i2] = header;
        }

        record.SetObjectRecords(objects);

        // These 28 bytes hold a 16-bit value, six 32-bit values at offsets 2 to 22, and the layer
        // count at 26.
        bytes = PsdStreamHelper.ReadExactBytes(container, 28L);
        record.SetPaddingFlags(BigEndianConverter.ReadInt16BigEndian(bytes, 0));
        record.SetWidth(BigEndianConverter.ReadInt32BigEndian(bytes, 2));
        record.SetHeight(BigEndianConverter.ReadInt32BigEndian(bytes, 6));
        record.SetOriginX(BigEndianConverter.ReadInt32BigEndian(bytes, 10));
        record.SetOriginY(BigEndianConverter.ReadInt32BigEndian(bytes, 14));
        record.SetExtent(BigEndianConverter.ReadInt32BigEndian(bytes, 18));
        record.SetRotation(BigEndianConverter.ReadInt32BigEndian(bytes, 22));
        var layerCount = BigEndianConverter.ReadInt16BigEndian(bytes, 26);
        if (layerCount < 0)
        {
            throw new System.IO.InvalidDataException("Invalid layer record count.");
        }

        // Reserved
        PsdStreamHelper.ReadExactBytes(container, 4L);

        // Layer entries are 4 bytes each, but only the first two bytes of each are used, cast to a
        // char.
        bytes = PsdStreamHelper.ReadExactBytes(container, 4 * layerCount);
        var layers = new PaddingChar[layerCount];
        for (var i3 = 0; i3 < layerCount; i3++)
        {
            var layer = new PaddingChar();
            var value = BigEndianConverter.ReadInt16BigEndian(bytes, i3 * 4);
            layer.SetFillChar((char)value);

            layers[i3] = layer;
        }

        record.SetLayerRecords(layers);

        // Whatever lies between here and the block's end is read as the tail. Example: a block
        // starting at 100 with size 400, read up to 300, leaves 200 bytes. At least 32 bytes are
        // required because the tail is read up to index 31, and the value must fit the int cast.
        var remaining = nOffsBeg + nSize - container.Position;
        if (nSize < 0 || remaining < 32 || remaining > int.MaxValue)
        {
            throw new System.IO.InvalidDataException("Invalid text block size.");
        }

        bytes = PsdStreamHelper.ReadExactBytes(container, (int)remaining);
        record.SetColorIndex(BigEndianConverter.ReadInt16BigEndian(bytes, 0));
        record.SetLineWeight(bytes[25]);
        record.SetBoundsLeft(bytes[27]);
        record.SetBoundsTop(bytes[29]);
        record.SetBoundsRight(bytes[31]);
        // The whole tail is kept as well as the fields picked out of it.
        record.SetRawBytes(bytes);

        return record;
    }
}
