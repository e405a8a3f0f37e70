using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Raw bytes of a CFF encoding table
/// </summary>
internal sealed class CffEncodingData : ValueSource
{
    private byte[] data;

    /// <summary>
    /// Gets the length of the encoding data.
    /// </summary>
    [SpecialName]
    public override int GetTag()
    {
        int length = this.data.Length;
        return length;
    }

    public override int SetTag(int value)
    {
        // The size comes from the data read, so the given value is only returned and never stored.
        return value;
    }

    public override void SetValue(OffsetWriter writer)
    {
        writer.Write(this.data);
    }

    public static CffEncodingData Read(BinaryOffsetReader input)
    {
        CffEncodingData currIndexData = new CffEncodingData();

        // Sizing reads ahead, so the position is saved and restored. This makes the copied bytes
        // start at the table's first byte.
        long lastStreamPos = input.GetBaseStream().Position;

        int count = GetEncodingSize(input);

        input.GetBaseStream().Position = lastStreamPos;
        currIndexData.data = input.ReadBytes(count);
        return currIndexData;
    }

    /// <summary>
    /// Calculates size of the encoding data.
    /// </summary>
    private static int GetEncodingSize(BinaryOffsetReader input)
    {
        long lastStreamPos = input.GetBaseStream().Position;

        short containerByte = input.ReadShort();

        // The low 7 bits give the format, and bit 0x80 flags supplements. For example, 0x81 is
        // format 1 with supplements.
        int format = containerByte & 0x7f;

        bool hasSupplements = (containerByte & 0x80) != 0;

        int containerOffset = GetFormatSize(input, format);

        if (hasSupplements)
        {
            // Going to the Offset position
            input.GetBaseStream().Position = lastStreamPos + containerOffset;
            containerOffset += GetSupplementsSize(input);
        }

        return containerOffset;
    }

    /// <summary>
    /// Calculates size of container based on container data encoding format.
    /// </summary>
    private static int GetFormatSize(BinaryOffsetReader input, int format)
    {
        switch (format)
        {
            case 0: return GetFormat0Size(input);
            case 1: return GetFormat1Size(input);
        }

        // Only formats 0 and 1 are sized. Any other format makes Read throw.
        throw new InvalidOperationException("Unknown CFF encoding format.");
    }

    /// <summary>
    /// Calculates size of container based on data encoding format 0.
    /// </summary>
    private static int GetFormat0Size(BinaryOffsetReader input)
    {
        short charCount = input.ReadShort();
        // For example, a count of 5 gives 7 bytes.
        return 2 + charCount;
    }

    /// <summary>
    /// Calculates size of container based on data encoding format 1.
    /// </summary>
    private static int GetFormat1Size(BinaryOffsetReader input)
    {
        short charCount = input.ReadShort();
        // Two bytes per entry, so a count of 5 gives 12 bytes.
        return 2 + charCount * 2;
    }

    /// <summary>
    /// Calculates the size of the supplements that follow the encoding data.
    /// </summary>
    private static int GetSupplementsSize(BinaryOffsetReader input)
    {
        short count = input.ReadShort();

        // 1 byte for the count and 3 bytes per supplement
        return 1 + count * 3;
    }
}
