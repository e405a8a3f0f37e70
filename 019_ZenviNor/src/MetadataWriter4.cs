/*
 * Writes metadata entries into a property bag, wrapping each value in a typed holder before
 * storing it raw or nested. Titles and subjects become NameHolder entries, keywords become an
 * unordered array element and headers a nested collection. One flag key holds a BoolFlag whether
 * it arrives through SetFlag or as text.
 */
using System;

internal sealed class MetadataWriter4 : PropertyBag2
{
    public override void SetText(string name, string value)
    {
        if (string.IsNullOrEmpty(name))
            throw new ArgumentNullException(ResourceStrings2.GetString(-923403018), ResourceStrings2.GetString(-923403013));

        // Lowercased only to match the flag key, so any casing routes there; the stored entry
        // keeps the caller's name.
        string key = name.ToLower();

        if (key == ResourceStrings2.GetString(-923403078))
        {
            this.SetRaw(name, new BoolFlag(value));
            return;
        }

        base.SetText(name, value);
    }

    public void SetTitle(string title)
    {
        this.SetRaw(ResourceStrings2.GetString(-923403160), new NameHolder(title));
    }

    public void SetFlag(bool value)
    {
        this.SetRaw(ResourceStrings2.GetString(-923403078), new BoolFlag(value));
    }

    public void SetKeywords(string[] keywords)
    {
        MarkupElement element = new MarkupElement(XmpArrayKind.Unordered, keywords);
        this.SetNested(ResourceStrings2.GetString(-923403188), element);
    }

    public void SetObject(HeaderCollection headers)
    {
        if (headers == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923403226));

        this.SetNested(ResourceStrings2.GetString(-923403117), headers);
    }

    public void SetSubject(string subject)
    {
        this.SetRaw(ResourceStrings2.GetString(-923403221), new NameHolder(subject));
    }
}
