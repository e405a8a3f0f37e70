/*
 * Exposes a DICOM handler's image as PNG pages. Extraction saves the whole payload with PNG
 * options, and page info reports the handler's orientation. Both ignore the page number.
 */
using SelneNo.ImageOptions;
using GalnoRas.Viewer;
using System.IO;

internal sealed class PngPageFactory : HtmlViewPageBase
{
    private readonly DicomImageHandler handler;

    private DicomImageHandler Handler()
    {
        return handler;
    }

    protected override FileType OutputFileType()
    {
        return FileType.PNG;
    }

    protected override void OnExtract(int page, Stream destinationStream)
    {
        Handler().Payload().Save(destinationStream, new PngOptions());
    }

    protected override PageOrientation OnReadInfo(int page)
    {
        return Handler().GetOrientation();
    }
}
