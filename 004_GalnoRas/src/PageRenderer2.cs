/*
 * Supplies a page template with page images and layout info from a CorelImageViewer: each
 * requested page is rendered to PNG in memory and returned as a data URI, while styles come
 * straight from the viewer's page info.
 */
using System.IO;
using SelneNo.ImageOptions;
using GalnoRas.Viewer;

internal sealed class PageRenderer2 : ImagePageTemplate
{
    private readonly CorelImageViewer viewer;
    
    private CorelImageViewer GetViewer () => viewer;
    
    protected override string GetImageSource(int pageNumber)
    {
        string dataUri;
        using (var memoryStream = new MemoryStream())
        {
            GetViewer ().SavePage(pageNumber, memoryStream, new PngOptions());
            dataUri = ImageDataUris.BytesToDataUriByFileType(memoryStream.ToArray(), FileType.PNG);
        }
        return dataUri;
    }

    protected override PageInfo2 GetResponsiveStyles(int pageNumber) => GetViewer ().GetPageInfo(pageNumber);
}
