using System.Collections;

internal abstract class WriteableSettingsBase : HyperlinkAction
{
    protected PropertyValueWriter dataSource;

    /// <summary>Loads the state.</summary>
    /// <param name="dictionary">The dictionary of additional parameters.</param>
    internal abstract void LoadState(IDictionary dictionary);

    /// <summary>Writes this instance.</summary>
    /// <param name="writer">The writer.</param>
    public override void Write(PdfWriter writer)
    {
        // Nothing is written when no data source is set; otherwise a fixed prefix precedes the
        // source's own output.
        if (dataSource != null)
        {
            writer.WriteRaw(ResourceStrings2.GetString(-922785423));
            dataSource.WriteTo(writer);
        }
    }
}
