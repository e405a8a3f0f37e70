/// <summary>
/// Writes a single tagged text entry.
/// </summary>
internal sealed class AttributeWriter : HyperlinkAction
{
    private readonly string value;

    /// <summary>
    /// Creates the writer.
    /// </summary>
    /// <param name="value">Text to write.</param>
    public AttributeWriter(string value)
    {
        this.value = value;
    }

    /// <summary> Writes the entry using the specified writer. </summary>
    /// <param name="writer"> The writer. </param>
    public override void __n7fe0e7567112dcee212e8ace(PdfWriter writer)
    {
        // The entry is written as raw text, an opening marker, two fixed key pairs, the named text
        // and a closing marker, in that order.
        writer.WriteRaw(ResourceStrings2.GetString(-922785467));
        writer.WriteOpenMarker();

        writer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922785456));
        writer.WriteEntry(ResourceStrings2.GetString(-922785502), ResourceStrings2.GetString(-922785495));
        // The text goes under the same key written as a value on the line above.
        writer.WriteNamedText(ResourceStrings2.GetString(-922785495), value, true);
        writer.WriteCloseMarker();
    }
}
