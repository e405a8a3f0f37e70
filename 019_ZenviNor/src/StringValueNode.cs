/*
 * Stores a string taken from an attribute name. When visited, it looks up an Encoding from that
 * string and passes it to the writer.
 */
using System.Text;

using ZenviNor.FileFormats.Cad.CadObjects;

using ZenviNor.FileFormats.Cad;

internal sealed class StringValueNode : NumericFormatBase
{
    private string content;

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-923333629);
    }

    public string GetContent()
    {
        return content;
    }

    public void SetContent(string value)
    {
        content = value;
    }


    public override int IndexOf(string attributeName)
    {
        // Keeps everything after the first character and always returns 0; an empty name makes
        // Substring throw.
        content = attributeName.Substring(1);

        return 0;
    }

    public override void Accept(IDocumentState writer)
    {
        Encoding encoding = CharsetLookup.GetEncoding(content);

        writer.__n68056cffa331f1f2899c0aa5(encoding, false);
    }

    public override string ToString()
    {
        // Uses the same resource string as GetName, preceded by TextSeparator and followed by the
        // stored content.
        return TextSeparator + ResourceStrings2.GetString(-923333629) + content;
    }
}
