/*
 * Records a path with an optional Encoding and an optional byte-order-mark flag, on top of a
 * NamedStyleBase built from a slice, a node and a fixed name. ToString fills a template with the
 * path and two optional parts, each left empty when its value is absent.
 */
#nullable disable
using System.Text;

internal sealed class EncodedTextInfo : NamedStyleBase
{
    private readonly string path;
    private readonly Encoding encoding;
    /// <summary>
    /// Null means unspecified, and ToString then omits the byte-order-mark part; true and false
    /// choose between two texts.
    /// </summary>
    private readonly bool? byteOrderMark;

    internal EncodedTextInfo(StringSlice slice, LayoutNode2 node, string path, Encoding encoding, bool? byteOrderMark)
        : base(slice, node, StringTable.Lookup(678459239))
    {
        this.path = path;
        this.encoding = encoding;
        this.byteOrderMark = byteOrderMark;
    }

    internal string GetPath()
    {
        return path;
    }

    internal Encoding GetEncoding()
    {
        return encoding;
    }

    internal bool? GetByteOrderMark()
    {
        return byteOrderMark;
    }

    public override string ToString()
    {
        string byteOrderMarkText = string.Empty;
        string encodingText = string.Empty;
        if (byteOrderMark.HasValue)
        {
            byteOrderMarkText = string.Format(StringTable.Lookup(678621609), byteOrderMark.Value ? StringTable.Lookup(678623804) : StringTable.Lookup(678623781));
        }
        if (encoding != null)
        {
            // Uses the encoding's BodyName.
            encodingText = string.Format(StringTable.Lookup(678621617), encoding.BodyName);
        }
        return string.Format(StringTable.Lookup(678621595), path, encodingText, byteOrderMarkText);
    }
}
