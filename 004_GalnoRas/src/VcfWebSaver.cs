/*
 * Converts a vCard document to a single HTML file. Its contacts are first exported to a
 * spreadsheet in a memory stream. That stream is then loaded as a workbook and saved as HTML with
 * images embedded as Base64. Page-by-page output throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Aspose.Cells;
using GalnoRas.Conversion.FileTypes;
using System.IO;
using System.Threading;

internal sealed class VcfWebSaver : ConversionJob
{
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(FileLoadSupport.CanLoad, new[] {
        WebFileType.Html,
        WebFileType.Htm,
    });

    protected override void WriteOutput(IConvertibleDocument document, Stream outputStream, CancellationToken cancellationToken = default)
    {
        var vcfConvertImplementation = (VcfDocumentSource)document;
        using (var stream = new MemoryStream()) {
            MemoryStream ms = stream;
            var list = vcfConvertImplementation.GetContacts();
            VCardExporter.SaveAsSpreadsheet(ms, list);
            // The loader reads the same memory stream the exporter wrote to, and LoadFormat.Auto
            // leaves format detection to the workbook loader.
            using (Workbook workbook = LoaderFactory2.LoadCadWithOptions(stream, new LoadOptions(LoadFormat.Auto))) {
                var options = new HtmlSaveOptions();
                options.ExportImagesAsBase64 = true;
                options.SaveAsSingleFile = true;
                workbook.Save(outputStream, options);
            }
        }
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream outputStream, int pageNumber, CancellationToken cancellationToken = default)
    {
        throw new NotSupportedException("Saving vcf to web by page is not supported");
    }
}
