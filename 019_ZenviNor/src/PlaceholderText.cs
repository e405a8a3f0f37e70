/*
 * Holds one text value taken from a command line and renders it by substituting it for a token in
 * a resource template.
 */
using System;
using System.Text;

using ZenviNor.FileFormats.Cgm.Commands;

internal sealed class PlaceholderText : NumericFormatBase
{
    private string text;

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922796649);
    }

    public string GetText()
    {
        return this.text;
    }

    public void SetText(string value)
    {
        this.text = value;
    }

    public override int IndexOf(string value)
    {
        // Keeps everything after the first space, trimmed. With no space, IndexOf returns -1, so
        // the whole trimmed value is kept. Always returns 0.
        this.text = value.Substring(value.IndexOf(' ') + 1).Trim();

        return 0;
    }

    public override void Accept(IDocumentState state)
    {
    }

    public override string ToString()
    {
        string str = ResourceStrings2.GetString(-922796646);
        string token = ResourceStrings2.GetString(-923331296);

        // If text is null, Replace removes the token instead of substituting it.
        return str.Replace(token, this.text);
    }
}
