using GalnoRas.Metadata.Formats.Image;

internal sealed partial class TiffTagConverter
{
    /// <summary>
    /// The byte order chosen here is used for every multi-byte value this converter packs.
    /// </summary>
    public TiffTagConverter(bool bigEndian) => converter = new ByteConverter(bigEndian);

    /// <summary>
    /// Converts a typed tag into a raw record whose data length is the packed byte count. An
    /// unlisted tag type returns null.
    /// </summary>
    public TiffTag2 ConvertTag(TiffTag tag)
    {
        byte[] value;
        switch (tag.TagType)
        {
        case TiffTagType.Byte:                  // 8-bit unsigned integer
            value = ((TiffByteTag)tag).TagValue;
            break;
        case TiffTagType.Ascii:                 // 8-bit byte that contains a 7-bit ASCII code; the last byte
                                                // must be NUL (binary zero)
            string stringValue = ((TiffAsciiTag)tag).TagValue;
            // GDM-3154 Null-terminated string values are mandatory.
            if (!stringValue.EndsWith("\0", System.StringComparison.Ordinal))
                stringValue += "\0";
            // The terminator is added before encoding so it counts in the data length, e.g. "abc"
            // becomes 4 bytes.
            value = converter.StringToAsciiBytes(stringValue);
            break;
        case TiffTagType.Short:                 // 16-bit unsigned integer
            value = PackArray(((TiffShortTag)tag).TagValue, 2, converter.UInt16ToBytes);
            break;
        case TiffTagType.Long:                  // 32-bit unsigned integer
            value = PackArray(((TiffLongTag)tag).TagValue, 4, converter.UInt32ToBytes);
            break;
        // Each rational takes 8 bytes: the 4-byte numerator, then the 4-byte denominator. Two
        // rationals make 16 bytes.
        case TiffTagType.Rational:              // Two LONGs: the first represents the numerator of a fraction,
                                                // the second the denominator
            value = PackArray(((TiffRationalTag)tag).TagValue, 8, EncodeRational);
            break;
        case TiffTagType.SByte:                 // An 8-bit signed (twos-complement) integer
            // Bits are reinterpreted, so -1 is stored as 0xFF.
            value = ToUnsignedBytes(((TiffSByteTag)tag).TagValue);
            break;
        case TiffTagType.Undefined:             // An 8-bit byte that may contain anything, depending on the
                                                // definition of the field
            value = ((TiffUndefinedTag)tag).TagValue;
            break;
        case TiffTagType.SShort:                // A 16-bit (2-byte) signed (twos-complement) integer
            value = PackArray(((TiffSShortTag)tag).TagValue, 2, converter.Int16ToBytes);
            break;
        case TiffTagType.SLong:                 // A 32-bit (4-byte) signed (twos-complement) integer
            value = PackArray(((TiffSLongTag)tag).TagValue, 4, converter.Int32ToBytes);
            break;
        case TiffTagType.SRational:             // Two SLONG's: the first represents the numerator of a
                                                // fraction, the second the denominator
            value = PackArray(((TiffSRationalTag)tag).TagValue, 8, EncodeSRational);
            break;
        case TiffTagType.Float:                 // Single precision (4-byte) IEEE format
            value = PackArray(((TiffFloatTag)tag).TagValue, 4, converter.SingleToBytes);
            break;
        case TiffTagType.Double:                // Double precision (8-byte) IEEE format
            value = PackArray(((TiffDoubleTag)tag).TagValue, 8, converter.DoubleToBytes);
            break;
        default:
            return null;
        }

        var dataTag = new TiffTag2(tag.TagID, tag.TagType);
        // The length is the byte count, not the element count, e.g. three SHORTs give 6.
        dataTag.SetDataLength((uint)value.Length);
        dataTag.SetData(value);
        return dataTag;
    }

    public TiffTag[] ToTiffTags(System.Collections.Generic.ICollection<TiffTag2> dataTags)
    {
        var tagList = new System.Collections.Generic.List<TiffTag>(dataTags.Count);
        foreach (var dataTag in dataTags)
        {
            // Records that convert to null are dropped, so the result can be shorter than the
            // input.
            var tag = ConvertTag(dataTag);
            if (tag != null)
                tagList.Add(tag);
        }
        return tagList.ToArray();
    }

    public TiffTag2[] ToTagRecords(GalnoRas.Metadata.Common.IReadOnlyList<TiffTag> tags)
    {
        var dataTagList = new System.Collections.Generic.List<TiffTag2>(tags.Count);
        foreach (var tag in tags)
        {
            var dataTag = ConvertTag(tag);
            if (dataTag != null)
                dataTagList.Add(dataTag);
        }
        return dataTagList.ToArray();
    }

    /// <summary>
    /// The element count is rounded down, so trailing bytes that don't fill an element are ignored,
    /// e.g. 7 bytes of size 2 give 3 elements.
    /// </summary>
    private T[] UnpackArray<T>(
        byte[] value,
        int elementSize,
        DecodeDelegate<T> unpack)
    {
        var tagValue = new T[value.Length / elementSize];
        for (int i = 0; i < tagValue.Length; i++)
            tagValue[i] = unpack(converter.Slice(value, i * elementSize, elementSize));
        return tagValue;
    }

    /// <summary>
    /// Reinterprets bits without range checks, so 0xFF becomes -1.
    /// </summary>
    private sbyte[] ToSignedBytes(byte[] value)
    {
        // to avoid OverflowException when explicit converting from byte to sbyte.
        var tagValue = new sbyte[value.Length];
        for (int i = 0; i < value.Length; i++)
            tagValue[i] = unchecked((sbyte)value[i]);
        return tagValue;
    }

    /// <summary>
    /// Only the first elementSize bytes of each packed element are copied, so pack must return at
    /// least that many. An empty array gives an empty result.
    /// </summary>
    private byte[] PackArray<T>(
        T[] tagValue,
        int elementSize,
        EncodeDelegate<T> pack)
    {
        byte[] bytes = new byte[tagValue.Length * elementSize];
        int index = 0;
        while (index < tagValue.Length)
        {
            System.Array.Copy(pack(tagValue[index]), 0, bytes, index * elementSize, elementSize);
            ++index;
        }
        return bytes;
    }

    private byte[] ToUnsignedBytes(sbyte[] tagValue)
    {
        // to avoid OverflowException when explicit converting from sbyte to byte.
        var bytes = new byte[tagValue.Length];
        for (int i = 0; i < tagValue.Length; i++)
            bytes[i] = unchecked((byte)tagValue[i]);
        return bytes;
    }

    private byte[] EncodeRational(
        TiffRational tagValue)
    {
        return PackArray(new uint[]
        {
            tagValue.Numerator,
            tagValue.Denominator
        }, 4, converter.UInt32ToBytes);
    }

    private byte[] EncodeSRational(
        TiffSRational tagValue)
    {
        return PackArray(new int[]
        {
            tagValue.Numerator,
            tagValue.Denominator
        }, 4, converter.Int32ToBytes);
    }

    private readonly ByteConverter converter;

    private delegate byte[] EncodeDelegate<in T>(T value);

    private delegate T DecodeDelegate<out T>(byte[] data);
}
