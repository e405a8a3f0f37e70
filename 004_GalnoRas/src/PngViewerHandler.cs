/*
 * Supplies PNG output for an image HTML template: each page resource is a screenshot written by an
 * exporter with default PngOptions, and page resource info comes from the exporter's parameterless
 * Screenshot.
 */
using System.IO;
using Aspose.PSD.ImageOptions;
using GalnoRas.Viewer;

internal sealed class PngViewerHandler : ImageHtmlTemplate
{
    private readonly ImageExporter2 exporter;

    private ImageExporter2 GetExporter()
    {
        return this.exporter;
    }

    protected override FileType GetFileType()
    {
        return FileType.PNG;
    }

    protected override void WritePageResource(int pageNumber, Stream stream)
    {
        var options = new PngOptions();
        this.GetExporter().Screenshot(stream, options);
    }

    protected override PageInfo2 GetPageResourceKind(int pageNumber)
    {
        return this.GetExporter().Screenshot();
    }
}
