using GalnoRas.Viewer;
using GalnoRas.Viewer.Results;
using System.IO;

/// <summary>
/// Renders a page as an HTML file which references the page image and a style sheet.
/// </summary>
internal abstract class HtmlPageRenderer4 : HtmlPageRenderer2
{
    /// <summary>
    /// Gets the HTML template of the page.
    /// </summary>
    protected abstract string GetHtmlTemplate();

    /// <summary>
    /// Gets the file type of the page image.
    /// </summary>
    protected abstract FileType GetFileType();

    /// <summary>
    /// Gets how the page image is fitted.
    /// </summary>
    /// <param name="page">Page number.</param>
    /// <returns>The fit kind.</returns>
    protected abstract PageInfo2 GetPageResourceKind(int page);

    /// <summary>
    /// Writes the page image.
    /// </summary>
    /// <param name="page">Page number.</param>
    /// <param name="stream">Stream to write to.</param>
    protected abstract void WritePageResource(int page, Stream stream);

    #region Protected

    /// <summary>
    /// Writes the HTML of the page.
    /// </summary>
    /// <param name="page">Page number.</param>
    /// <param name="resource">Stream to write to.</param>
    protected internal override void WritePage(int page, Stream resource)
    {
        // The page HTML is written into the given stream as UTF-8.
        Utf8Writer.WriteUtf8(GetHtml(page), resource);
    }

    #endregion

    #region Private

    string GetHtml(int page)
    {
        // The style sheet and image are written before the HTML is built, because the HTML refers
        // to their URLs.
        var styleResource = GetStyleResource(page);
        var styleUrl = CreateResourceUrl(page, styleResource);
        string style = GetStyleGrouping(styleUrl);
        var imageResource = GetImageResource(page);
        var imageName = CreateResourceUrl(page, imageResource);
        // For example, page 3 gets the title "Page-3".
        var title = string.Format("Page-{0}", page);

        // Plain string replacement fills every occurrence of each placeholder; a placeholder
        // absent from the template is skipped without error.
        return GetHtmlTemplate().Replace("{img-src}", imageName).Replace("{title}", title).Replace("{styles}", style).Replace("{trial-message}", LicenseLoader2.GetLicenseName());
    }

    Resource GetImageResource(int page)
    {
        // The image resource uses the file type that the subclass gives for page images.
        Resource box = LoadFileResource(GetFileType(), false);
        Stream stream = CreateStream(page, box);
        // The subclass writes the image before the resource is released; the order must stay
        // create, write, release.
        WritePageResource(page, stream);
        ReleaseResource(page, box, stream);
        return box;
    }

    static string GetStyleGrouping(string styleUrl)
    {
        // The leading newline and indent only format the link tag inside the template output.
        var style = string.Format("\n    <link rel=\"stylesheet\" type=\"text/css\" href=\"{0}\">", styleUrl);
        return style;
    }

    Resource GetStyleResource(int page)
    {
        // The style sheet is saved as its own .css resource for this page.
        Resource styleResource = LoadResource(".css", false);
        var statCss = GetStyles(page);
        SaveResource(page, styleResource, statCss);
        return styleResource;
    }

    string GetStyles(int page)
    {
        var sb = new System.Text.StringBuilder();
        // Base rules center the image and keep it inside the viewport; the print block strips
        // margins and padding so the image prints alone.
        sb.Append(@"#main_image {
    display: block;
    max-width: 100%;
    max-height: 100%;
    margin-left: auto !important;
    margin-right: auto !important;
}
@media print {
    * {
        -webkit-print-color-adjust: exact !important;
        margin: 0 !important;
        padding: 0 !important;
    }
    
    #main_image {
        display: block;
        max-width: 100%;
        max-height: 100%;
        margin-left: auto !important;
        margin-right: auto !important;
        page-break-after: avoid;
    }
}");
        // Responsive rules come after the base rules, so for the same selector their width and
        // height apply on matching screens.
        if (htmlOptions.RenderResponsive)
        {
            sb.Append(GetNewStylesMultimedia(page));
        }
        return sb.ToString();
    }

    private string GetNewStylesMultimedia(int page)
    {
        string result = "";
        // The fit kind decides whether width or height is constrained.
        PageInfo2 toptobottom = GetPageResourceKind(page);
        switch (toptobottom)
        {
            // Breakpoints rise in order, so the largest matching one wins; a device 1000 pixels
            // wide matches up to 992 and ends with width 900px.
            case PageInfo2.FitWidth:
                result += @"
@media only screen and (max-device-width : 320px)
{
    #main_image
    {  
        width: 250px;
        margin-left: 5px;
    }
}
@media only screen and (min-device-width : 320px)
{
    #main_image
    {  
        width: 310px;
        margin-left: 5px;
    }
}                             
@media only screen and (min-device-width : 480px)
{
    #main_image
    {  
        width: 460px;
        margin-left: 10px;
    }
}
@media only screen and (min-device-width : 768px)
{
    #main_image
    {  
        width: 700px;
        margin-left: 20px;
    }
}
@media only screen and (min-device-width : 992px)
{
    #main_image
    {  
        width: 900px;
        margin-left: 20px;
    }
}
@media only screen and (min-device-width : 1200px)
{
    #main_image
    {  
        width: 1100px;
        margin-left: 40px;
    }
}
@media only screen and (min-device-width : 1440px)
{
    #main_image
    {  
        width: 1248px;
        margin-left: 60px;
    }
}";
                break;
            // Same steps as above, applied to device height.
            case PageInfo2.FitHeight:
                result += @"
@media only screen and (max-device-height : 320px)
{
    #main_image
    {  
        height: 250px;
        margin-left: 5px;
    }
}
@media only screen and (min-device-height : 320px)
{
    #main_image
    {  
        height: 310px;
        margin-left: 5px;
    }
}                             
@media only screen and (min-device-height : 480px)
{
    #main_image
    {  
        height: 460px;
        margin-left: 10px;
    }
}
@media only screen and (min-device-height : 768px)
{
    #main_image
    {  
        height: 700px;
        margin-left: 20px;
    }
}
@media only screen and (min-device-height : 992px)
{
    #main_image
    {  
        height: 900px;
        margin-left: 20px;
    }
}
@media only screen and (min-device-height : 1200px)
{
    #main_image
    {  
        height: 1100px;
        margin-left: 40px;
    }
}
@media only screen and (min-device-height : 1440px)
{
    #main_image
    {  
        height: 1248px;
        margin-left: 60px;
    }
}";
                break;
            // Any other kind uses width steps in portrait and height steps in landscape.
            default:
                result += @"
@media only screen and (orientation: portrait) and (max-device-width : 320px)
{
    #main_image
    {  
        width: 250px;
        margin-left: 5px;
    }
}
@media only screen and (orientation: portrait) and (min-device-width : 320px)
{
    #main_image
    {  
        width: 310px;
        margin-left: 5px;
    }
}                             
@media only screen and (orientation: portrait) and (min-device-width : 480px)
{
    #main_image
    {  
        width: 460px;
        margin-left: 10px;
    }
}
@media only screen and (orientation: portrait) and (min-device-width : 768px)
{
    #main_image
    {  
        width: 700px;
        margin-left: 20px;
    }
}
@media only screen and (orientation: portrait) and (min-device-width : 992px)
{
    #main_image
    {  
        width: 900px;
        margin-left: 20px;
    }
}
@media only screen and (orientation: portrait) and (min-device-width : 1200px)
{
    #main_image
    {  
        width: 1100px;
        margin-left: 40px;
    }
}
@media only screen and (orientation: portrait) and (min-device-width : 1440px)
{
    #main_image
    {  
        width: 1248px;
        margin-left: 60px;
    }
}
@media only screen and (orientation: landscape) and (max-device-height : 320px)
{
    #main_image
    {  
        height: 250px;
        margin-left: 5px;
    }
}
@media only screen and (orientation: landscape) and (min-device-height : 320px)
{
    #main_image
    {  
        height: 310px;
        margin-left: 5px;
    }
}                             
@media only screen and (orientation: landscape) and (min-device-height : 480px)
{
    #main_image
    {  
        height: 460px;
        margin-left: 10px;
    }
}
@media only screen and (orientation: landscape) and (min-device-height : 768px)
{
    #main_image
    {  
        height: 700px;
        margin-left: 20px;
    }
}
@media only screen and (orientation: landscape) and (min-device-height : 992px)
{
    #main_image
    {  
        height: 900px;
        margin-left: 20px;
    }
}
@media only screen and (orientation: landscape) and (min-device-height : 1200px)
{
    #main_image
    {  
        height: 1100px;
        margin-left: 40px;
    }
}
@media only screen and (orientation: landscape) and (min-device-height : 1440px)
{
    #main_image
    {  
        height: 1248px;
        margin-left: 60px;
    }
}";
                break;
        }
        return result;
    }
    #endregion
}
