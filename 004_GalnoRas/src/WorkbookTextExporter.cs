using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;

internal sealed class WorkbookTextExporter : IStreamProvider3
{
    /// <summary>
    /// Combines all source workbooks into one and exports it as tab-separated text.
    /// </summary>
    public Stream MergeWorkbooks(List<SourceItem> sources, DocumentFormat format)
    {
        using (WorkbookDocument merged = new WorkbookDocument(true))
        {
            // Removes the sheets a new workbook starts with, so only the combined source sheets
            // are exported.
            merged.resource.Worksheets.Clear();
            foreach (SourceItem source in sources)
            {
                // Rewinds a source that was read earlier. A non-seekable stream is read from its
                // current position.
                if (source.vkk().CanSeek)
                {
                    source.vkk().Seek(0L, SeekOrigin.Begin);
                }

                WorkbookLoadRequest request = new WorkbookLoadRequest(source.vkm(), source.vkn());
                request.uck = false;
                using (WorkbookDocument document = new WorkbookDocument(source.vkk(), request, false))
                {
                    merged.resource.Combine(document.resource);
                }
            }

            WorkbookTrimmer.TrimWorksheets(merged.resource);
            return ExportAsText(merged.resource);
        }
    }

    private Stream ExportAsText(Workbook workbook)
    {
        byte[] result = new byte[0];
        TxtSaveOptions options = new TxtSaveOptions();
        options.Separator = '\t';
        for (int index = 0; index < workbook.Worksheets.Count; index++)
        {
            MemoryStream sheetStream = new MemoryStream();
            // Text saving writes only the active sheet, so each sheet is made active in turn and
            // the outputs are appended.
            workbook.Worksheets.ActiveSheetIndex = index;
            workbook.Save(sheetStream, options);
            sheetStream.Position = 0L;
            byte[] sheetBytes = sheetStream.ToArray();
            // Sheet outputs are joined with no separator between them.
            byte[] combined = new byte[result.Length + sheetBytes.Length];
            Array.Copy(result, 0, combined, 0, result.Length);
            Array.Copy(sheetBytes, 0, combined, result.Length, sheetBytes.Length);
            result = combined;
        }

        return new MemoryStream(result);
    }
}
