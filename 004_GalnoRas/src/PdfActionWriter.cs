/// <summary>
/// Writes a PDF action dictionary: /Type and /S entries first, then the subclass's own entries, all
/// inside one dictionary.
/// </summary>
internal abstract class PdfActionWriter
{
    internal abstract string GetActionType();

    [MarkerAttribute2(true)]
    internal abstract void WriteActionEntries(PdfWriter writer);

    internal void WriteAction(PdfWriter writer)
    {
        writer.BeginDictionary();
        writer.WriteEntry("/Type", "/Action");
        writer.WriteEntry("/S", "/" + GetActionType());
        WriteActionEntries(writer);
        writer.EndDictionary();
    }
}
