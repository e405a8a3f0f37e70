/*
 * Helpers for raw EXIF/TIFF tag entries: sizing an image file directory, reading a tag as text,
 * and reading, writing or shifting a tag's numeric value. Numeric access goes through the given
 * byte converter, so byte order follows the file, and chooses between 2 and 4 bytes from the tag's
 * unit size unless the tag holds its data elsewhere.
 */
using System;
using System.Text;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Raw;

internal static class ExifTagHelper
{
    public static readonly Encoding TextEncoding = Encoding.UTF8;

    public static uint GetIfdSize(ushort dirEntriesNumber)
    {
        // A directory is a 2-byte entry count, 12 bytes per entry and a 4-byte offset to the next
        // directory, so 10 entries give 2 + 120 + 4 = 126.
        uint result = (uint)(2 + dirEntriesNumber * 12 + 4);
        return result;
    }

    public static string GetString(RawTagEntry tag)
    {
        if (tag.GetTagType() != RawTagType.Ascii 
            && tag.GetTagType() != RawTagType.Byte 
            && tag.GetTagType() != RawTagType.Undefined)
        {
            throw new GalnoRasMetadataException("String type tag expected", new ArgumentOutOfRangeException("tag"));
        }

        byte[] tagActualData = tag.GetData();
        Guard.ThrowIfNull(tagActualData, "tag.ActualData");

        // Trailing NUL terminators are trimmed from the decoded UTF-8 text.
        var tagData = System.Text.Encoding.UTF8.GetString(tag.GetData()).TrimEnd('\0');

        return tagData;
    }

    public static void OffsetValue(RawTagEntry tag, long value, ByteConverter byteConverter)
    {
        uint unsignedLong = GetValue(tag, byteConverter);

        // The sum is computed as a long and cut to 32 bits, so a negative value moves backward and
        // going below zero wraps: 100 plus -20 gives 80, while 10 plus -20 gives 4294967286.
        // SetValue then rejects results too large for a 2-byte tag.
        SetValue(tag, byteConverter, (uint)(unsignedLong + value));
    }

    public static uint GetValue(RawTagEntry tag, ByteConverter byteConverter)
    {
        // When data lives outside the entry, the value field holds a 4-byte offset and is read as
        // such whatever the unit size.
        if (tag.HasExternalData())
        {
            return byteConverter.ReadUInt32Copy(tag.GetValue());
        }

        if (tag.GetUnitSize() == 2)
        {
            return byteConverter.ReadUInt16Copy(tag.GetValue());
        }
        else if (tag.GetUnitSize() == 4)
        {
            return byteConverter.ReadUInt32Copy(tag.GetValue());
        }
        else
        {
            throw new GalnoRasMetadataException("2- or 4-byte tag type expected", new ArgumentOutOfRangeException("tag"));
        }
    }

    public static uint GetValueFromBytes(byte[] tagProxy, ByteConverter byteConverter)
    {
        return byteConverter.ReadUInt32Copy(tagProxy);
    }

    /// <summary>
    /// Writes the unsigned long.
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <param name="byteConverter">The converter.</param>
    /// <param name="value">The value.</param>
    public static void SetValue(RawTagEntry tag, ByteConverter byteConverter, uint value)
    {
        // The external and 4-byte cases replace the value through SetValue, while the 2-byte case
        // copies two bytes into the array returned by GetValue.
        if (tag.HasExternalData())
        {
            tag.SetValue(byteConverter.UInt32ToBytes(value));
        }
        else if (tag.GetUnitSize() == 2)
        {
            // Values needing more than 16 bits are rejected rather than truncated.
            if ((value & 0xffff0000) != 0)
            {
                throw new GalnoRasMetadataException("Short value expected", new ArgumentOutOfRangeException("value"));
            }

            Array.Copy(byteConverter.UInt16ToBytes((ushort)value), tag.GetValue(), 2);
        }
        else if (tag.GetUnitSize() == 4)
        {
            tag.SetValue(byteConverter.UInt32ToBytes(value));
        }
        else
        {
            throw new GalnoRasMetadataException("2- or 4-byte tag type expected", new ArgumentOutOfRangeException("tag"));
        }
    }
}
