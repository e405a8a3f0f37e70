/*
 * Builds a workbook stream containing a chosen worksheet. It moves that sheet to a target
 * position, clears the password, trims the worksheets and saves.
 */
using System.IO;

internal sealed class SheetExtractor : IStreamProcessor
{
    public Stream Process(Stream source, SizedNode node)
    {
        WorkbookLoadRequest request = new WorkbookLoadRequest(node.GetPayload(), node.GetName());
        using (WorkbookDocument document = new WorkbookDocument(source, request, true))
        {
            // Width and height serve as 1-based sheet index and position. For example, width 2
            // selects index 1.
            int sheetIndex = node.GetWidth() - 1;
            document.resource.Worksheets[sheetIndex].MoveTo(node.GetHeight() - 1);
            document.resource.Settings.Password = string.Empty;
            WorkbookTrimmer.TrimWorksheets(document.resource);
            return WorkbookTrimmer.SaveWorkbookToStream(document.resource, node.GetPayload());
        }
    }
}
