/*
 * Reads an embedded data part whose content type starts as a fixed default, replaced by any
 * non-blank attribute value. Content is read only while the type equals that default, ignoring
 * case; any other type raises NotSupportedException.
 */
using System;
using System.IO;

internal sealed class EmbeddedDataPart : BinaryStreamSource
{
    private string contentType;

    internal EmbeddedDataPart(DocumentContext5 context) : base(OutputMode.EmbeddedData, context)
    {
        contentType = StringTable.GetString(1247091687);
    }

    internal override bool IsEmpty()
    {
        return false;
    }

    internal override Collection2 GetContentModel()
    {
        throw new InvalidOperationException(StringTable.GetString(1246905654));
    }

    internal override ByteItem ReadContent(Stream stream)
    {
        if (string.Equals(contentType, StringTable.GetString(1247091687), StringComparison.OrdinalIgnoreCase))
        {
            // The buffer is sized from stream.Length, so the stream must report a length, and
            // copying starts at its current position.
            MemoryStream copy = new MemoryStream((int)stream.Length);
            stream.CopyTo(copy);
            return new DocumentNode2(copy, null);
        }

        throw new NotSupportedException(string.Empty);
    }

    internal override void ReadAttributes(Collection2 attributes)
    {
        string value = attributes.GetAttribute(StringTable.GetString(1247146869), null);
        if (!string.IsNullOrWhiteSpace(value))
        {
            contentType = value;
        }
    }
}
