using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class PngPageRenderer12 : HtmlViewPageBase
{
    private readonly WebPViewHandler _handler;

    private WebPViewHandler GetHandler()
    {
        return _handler;
    }

    protected override GalnoRas.Viewer.FileType OutputFileType
    {
        get { return GalnoRas.Viewer.FileType.PNG; }
    }

    /// <summary>
    /// Saves the whole payload as PNG. A payload that is not an SelneNo Image throws
    /// InvalidCastException.
    /// </summary>
    protected override void Save(int pageNumber, Stream stream)
    {
        ((Image)GetHandler().Payload()).Save(stream, new PngOptions());
    }

    protected override PageOrientation GetOrientation(int pageNumber)
    {
        return GetHandler().GetOrientation();
    }
}
