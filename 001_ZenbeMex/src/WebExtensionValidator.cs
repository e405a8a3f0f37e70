/*
 * Warns the callback of data loss when a Document with at least one web extension task pane is
 * saved in a non-OOXML format. Other document types, or documents without panes, produce no
 * warning.
 */
using ZenbeMex;

internal sealed class WebExtensionValidator
{
    public WebExtensionValidator()
    {
    }
    internal static void CheckWebExtensionPanes(DocumentBase documentBase, SaveContext context, IWarningCallback callback)
    {
        Document document;
        if ((document = documentBase as Document) == null || document.WebExtensionTaskPanes
            .Count == 0)
        {
            return;
        }
        if (!context.IsOoxmlFormat())
        {
            Warn(callback, WarningType.DataLossCategory, StringTable2.Lookup(-2076452680));
        }
    }
    /// <summary>
    /// Reports with the validator as the warning source.
    /// </summary>
    private static void Warn(IWarningCallback callback, WarningType type, string message)
    {
        WarningReporter2.Warn(callback, type, WarningSource.Validator, message);
    }
}
