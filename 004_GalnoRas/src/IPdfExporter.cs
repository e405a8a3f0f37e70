/*
 * Exports to an output stream using Aspose.Cells PDF save options.
 */
using System.IO;

internal interface IPdfExporter
{
    void Export(Stream output, Aspose.Cells.PdfSaveOptions options);
}
