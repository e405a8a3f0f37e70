using System;

using Aspose.PSD.FileFormats.Tiff;


using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// TIFF tag holding an ASCII string.
/// </summary>
internal sealed class TiffAsciiDataType : TiffDataType
{
    private string text;

    public TiffAsciiDataType(TiffTags tagId) : base((ushort)tagId)
    {
    }

    public TiffAsciiDataType(ushort tagId) : base(tagId)
    {
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    /// <summary>
    /// Gets the count of bytes including the terminating zero.
    /// </summary>
    /// <value> The count. </value>
    public override uint Count => (uint)(text != null ? EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109616352)).GetByteCount(text) + 1 : 1);

    /// <summary>
    /// Gets the type of the tag.
    /// </summary>
    /// <value> The type of the tag. </value>
    public override TiffDataTypes TagType => TiffDataTypes.Ascii;

    /// <summary>
    /// Gets the size of the data in bytes.
    /// </summary>
    /// <value> The size of the data. </value>
    public override uint DataSize
    {
        // Values of up to four bytes fit in the entry itself and need no extra data, so 0 is
        // reported for them.
        get
        {
            uint count = Count;
            return count <= 4 ? 0 : count;
        }
    }

    /// <summary>
    /// Gets or sets the value of the tag.
    /// </summary>
    /// <value> The tag's value. </value>
    /// <exception cref="ArgumentException">
    /// The new value provided should be a String
    /// or null.
    /// </exception>
    public override object Value
    {
        get
        {
            return text;
        }
        // Accepts only a string or null; any other type throws ArgumentException.
        set
        {
            if (value != null && !(value is string))
            {
                throw new ArgumentException(StringTable.DecodeString(2109698257));
            }
            text = value as string;
        }
    }


    /// <summary>
    /// Writes the additional data.
    /// </summary>
    /// <param name="writer"> The writer. </param>
    /// <returns>
    /// Result of writing additional data.
    /// </returns>
    /// <exception cref="ArgumentNullException"><paramref name="writer"/> is null.</exception>
    public override long WriteAdditionalData(TiffStreamWriter writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109698289));
        }
        long written = 0L;
        // Out-of-line text is written only when the value did not fit inline; this mirrors the
        // DataSize rule.
        if (Count > 4)
        {
            written = WriteText(writer);
        }
        return written;
    }


    /// <summary>
    /// Reads the tag data from the specified tiff.
    /// </summary>
    /// <param name="reader"> The reader. </param>
    /// <param name="position">The offset.</param>
    /// <param name="length">The length.</param>
    protected override void ReadData(TiffStreamReader reader, long position, long length)
    {
        // Long values are read from the offset stored at the position, while short values are read
        // from the entry itself.
        byte[] data = null;
        if (length > 4L)
        {
            long offset = reader.ReadULong(position);
            // When the referenced range would run past the end of the stream, nothing is read and
            // the current text is kept.
            if (offset + length <= reader.Length)
            {
                data = reader.ReadBytes(offset, length);
            }
        }
        else
        {
            data = reader.ReadBytes(position, 4L);
        }
        if (data != null)
        {
            // The last byte is treated as the terminator and dropped; a length of 0 leaves the
            // text unchanged.
            int textLength = (int)length - 1;
            if (textLength >= 0)
            {
                text = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109616352)).GetString(data, 0, textLength);
            }
        }
    }

    /// <summary>
    /// Writes the tag's data or offset into specified tiff data stream.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="offset">The offset.</param>
    protected override void WriteTagValueOrOffset(TiffStreamWriter writer, long offset)
    {
        // Mirrors Count: more than four bytes are written as an offset, otherwise the text is
        // written inline.
        if (Count > 4)
        {
            writer.WriteULong((uint)offset);
        }
        else
        {
            WriteText(writer);
        }
    }

    /// <summary>
    /// Creates an instance of this.
    /// </summary>
    /// <returns> An instance. </returns>
    protected override TiffDataType CreateInstance()
    {
        return new TiffAsciiDataType(TagId);
    }

    /// <summary>
    /// Copies data from this into another.
    /// </summary>
    /// <param name="destination"> The destination. </param>
    protected override void CopyInstanceData(TiffDataType destination)
    {
        ((TiffAsciiDataType)destination).text = text;
        base.CopyInstanceData(destination);
    }

    /// <summary>
    /// Writes the ASCII value.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <returns>Number of bytes written.</returns>
    private long WriteText(TiffStreamWriter writer)
    {
        long written;
        if (text != null)
        {
            var bytes = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109616352)).GetBytes(text);
            writer.Write(bytes);
            // Always writes at least one zero byte, and pads short values to four bytes. "ab" is
            // written as 2 + 2 = 4 bytes, while "hello" is written as 5 + 1 = 6 bytes.
            int padding = Math.Max(1, 4 - bytes.Length);
            writer.Write(new byte[padding]);
            written = bytes.LongLength + padding;
        }
        else
        {
            // A null text still fills the four-byte inline slot, with zeros.
            writer.Write(new byte[4]);
            written = 4L;
        }
        return written;
    }
}
