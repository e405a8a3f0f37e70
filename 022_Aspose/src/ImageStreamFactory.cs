/*
 * Sets up CCITT fax compression for an image block from one kind and one bounds rectangle. The
 * stream overload wraps the output in an encoder given the vertical DPI and width. The writer
 * overload emits the matching named entries, including the encoding parameter, width and height.
 */
using System;
using System.IO;

internal sealed class ImageStreamFactory : StreamFilter
{
    private readonly BlockKind3 _kind;
    private readonly ResolutionRect _bounds;

    internal ImageStreamFactory(BlockKind3 kind, ResolutionRect bounds)
    {
        _kind = kind;
        _bounds = bounds;
    }

    internal override Stream Apply(Stream stream)
    {
        // Any kind other than CcittGroup3 selects Group 4 here, whereas GetEncodingParameter
        // throws for kinds outside the two groups.
        var codec = _kind == BlockKind3.CcittGroup3 ? CompressionCodec.CcittGroup3 : CompressionCodec.CcittGroup4;
        return new EncodedStreamWriter(stream, codec, (float)_bounds.GetVerticalDpi(), _bounds.GetWidth());
    }

    internal override void Apply(ImageResourceWriter writer)
    {
        writer.WriteNamedValue(StringTable.DecodeString(2109724260), StringTable.DecodeString(2109724054));
        writer.WriteSpaced(StringTable.DecodeString(2109724040));
        writer.WriteNamedInt(StringTable.DecodeString(2109724066), GetEncodingParameter());
        writer.WriteNamedInt(StringTable.DecodeString(2109724075), _bounds.GetWidth());
        writer.WriteNamedInt(StringTable.DecodeString(2109724122), _bounds.GetHeight());
        writer.WriteSpaced(StringTable.DecodeString(2109652243));
    }

    private int GetEncodingParameter()
    {
        switch (_kind)
        {
            case BlockKind3.CcittGroup3:
                return 0;
            case BlockKind3.CcittGroup4:
                return -1;
            default:
                throw new InvalidOperationException(StringTable.DecodeString(2109724102));
        }
    }
}
