/*
 * Supplies page images to an HTML image template. Each page resource is reported as PNG and
 * written by saving the object returned by bjxc() with PNG options.
 */
using System.IO;
using SelneNo.FileFormats.Webp;

internal sealed class WebPPageRenderer : ImageHtmlTemplate
{
    private readonly PageRenderer4 pageRenderer;
    private PageRenderer4 GetPageRenderer()
    {
        return this.pageRenderer;
    }
    #region Protected methods
    protected override GalnoRas.Viewer.FileType GetFileType()
    {
        return GalnoRas.Viewer.FileType.PNG;
    }

    protected override void WritePageResource(int zIndex, Stream stream)
    {
        // The PNG options keep the written bytes consistent with the PNG type reported by
        // GetFileType.
        GetPageRenderer().bjxc().Save(stream, new SelneNo.ImageOptions.PngOptions());
    }

    protected override PageInfo2 GetPageResourceKind(int zIndex)
    {
        return GetPageRenderer().bbry();
    }
    #endregion
}
