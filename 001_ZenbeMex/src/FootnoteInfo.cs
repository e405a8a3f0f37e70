/*
 * Holder that keeps a label, text, source and Footnote together. Each value is set once in the
 * constructor, cannot be reassigned, and is exposed through its own getter.
 */
using ZenbeMex;
using ZenbeMex.Notes;

internal sealed class FootnoteInfo
{
    private readonly string label;
    private readonly string text;
    private readonly string source;
    private readonly Footnote footnote;

    internal FootnoteInfo(string label, string text, string source, Footnote footnote)
    {
        this.label = label;
        this.text = text;
        this.source = source;
        this.footnote = footnote;
    }

    internal string GetLabel()
    {
        return this.label;
    }

    internal string GetText()
    {
        return this.text;
    }

    internal string GetSource()
    {
        return this.source;
    }

    internal Footnote GetFootnote()
    {
        return this.footnote;
    }
}
