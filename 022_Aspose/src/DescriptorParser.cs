/*
 * Builds a ProfileBase descriptor either from text holding size, signedness and a byte-order
 * token, or from three big-endian binary fields whose byte widths the caller supplies. Both paths
 * map the values onto BigEndianDescriptor, DimensionPair2 or IntPair, whose constructors take size
 * and signedness in differing orders.
 */
using Aspose.PSD;

internal static class DescriptorParser
{
    /// <summary>
    /// Parses a descriptor written as text.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <param name="tokenTables">The token tables.</param>
    /// <returns>The parsed descriptor.</returns>
    public static ProfileBase ParseTextDescriptor(StreamContainer streamContainer, TokenCharTables tokenTables)
    {
        tokenTables.SkipWhitespace(streamContainer);

        string decomposed = StreamHelper2.ReadUntilAnyDefaultEncoding(streamContainer, new string[] { StringTable.DecodeString(2109502555), StringTable.DecodeString(2109502531) }, false);
        // A missing part or an unparsable number lands in the catch and is reported with the raw
        // text; "8 1" fails because it has no third part.
        string[] parts = decomposed.Split(' ');
        long size;
        int signedness;
        bool bigEndian;
        try
        {
            size = long.Parse(parts[0]);
            signedness = int.Parse(parts[1]);
            bigEndian = parts[2] == StringTable.DecodeString(2109502539);
        }
        catch
        {
            throw new AiParseException(StringTable.DecodeString(2109502579) + decomposed);
        }

        if (bigEndian)
        {
            return new BigEndianDescriptor(signedness, size);
        }
        else
        {
            // size is narrowed to int here, so a value above int.MaxValue wraps.
            return new DimensionPair2((int)size, signedness);
        }
    }

    public static ProfileBase ParseSizedDescriptor(StreamContainer streamContainer, int[] lengths)
    {
        int type;
        byte[] dtBytes;
        // A zero-width type field means no type is stored, and the type defaults to 1, the
        // BigEndianDescriptor case.
        if (lengths[0] == 0)
        {
            type = 1;
        }
        else
        {
            dtBytes = new byte[lengths[0]];
            streamContainer.Read(dtBytes);
            dtBytes = PadToFourBytes(dtBytes);
            type = BigEndianConverter.ReadInt32(dtBytes, 0);
        }

        dtBytes = new byte[lengths[1]];
        streamContainer.Read(dtBytes);
        dtBytes = PadToFourBytes(dtBytes);
        int size = BigEndianConverter.ReadInt32(dtBytes, 0);

        dtBytes = new byte[lengths[2]];
        streamContainer.Read(dtBytes);
        dtBytes = PadToFourBytes(dtBytes);
        int signedness = BigEndianConverter.ReadInt32(dtBytes, 0);

        switch (type)
        {
            case 0:
                return new DimensionPair2(size, signedness);
            case 1:
                return new BigEndianDescriptor(signedness, size);
            case 2:
                return new IntPair(size, signedness);
            default:
                // Type codes other than 0, 1 and 2 give null rather than an exception.
                return null;
        }
    }

    /// <summary>
    /// Right-aligns short arrays in a zeroed four-byte buffer so a big-endian read keeps the value:
    /// {0x01, 0x02} becomes 00 00 01 02, which reads as 258; arrays of four or more bytes are
    /// returned as they are.
    /// </summary>
    private static byte[] PadToFourBytes(byte[] bytes)
    {
        if (bytes.Length >= 4)
        {
            return bytes;
        }

        var result = new byte[4];
        System.Array.Copy(bytes, 0, result, result.Length - bytes.Length, bytes.Length);
        return result;
    }
}
