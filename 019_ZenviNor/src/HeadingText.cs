/*
 * Keeps the raw token text on load, writes nothing to the document state, and builds its text form
 * from a resource template.
 */
using System.Runtime.CompilerServices;

internal sealed class HeadingText : NumericFormatBase
{
    private string text;

    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-923662075);
    }

    /// <summary>
    /// Loading
    /// </summary>
    public override int IndexOf(string val)
    {
        // Stores the whole token as is, with no delimiters stripped, and reports 0.
        text = val;
        return 0;
    }

    /// <summary>
    /// Writing
    /// </summary>
    public override void Accept(IDocumentState controller)
    {
    }

    /// <summary>
    /// String representation
    /// </summary>
    public override string ToString()
    {
        // Null or empty text falls back to the same resource string that GetName returns.
        return string.Format(ResourceStrings2.GetString(-922801591), string.IsNullOrEmpty(text) ? ResourceStrings2.GetString(-923662075) : text);
    }
}
