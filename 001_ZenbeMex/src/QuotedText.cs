/*
 * Holds a string as a value of element kind 6 and, when its body is appended, writes the text
 * between an opening and a closing looked-up string.
 */
using System.Text;

internal sealed class QuotedText : ValueKind3
{
    private readonly string text;

    internal QuotedText(string text) : base((ElementKind)6, text)
    {
        this.text = text;
    }

    internal override void AppendBody(System.Text.StringBuilder builder)
    {
        builder.Append(StringTable2.Lookup(-2076430894));
        builder.Append(GetText());
        builder.Append(StringTable2.Lookup(-2076430885));
    }

    internal string GetText()
    {
        return text;
    }
}
