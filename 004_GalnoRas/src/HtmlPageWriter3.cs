/*
 * Renders one page as a UTF-8 HTML document by filling a template that a subclass supplies.
 * WritePage calls Html, which gets the image source from the subclass and builds a CSS block that
 * centres #main_image and keeps it inside the viewport, both on screen and in print. When
 * ConversionOptions.RenderResponsive is set, it appends device-size media queries chosen by
 * GetResponsiveStyles. The styles are wrapped in a style element, then placed with the image
 * source, title and license name into the template's placeholders.
 */
using System;
using System.Text;

internal abstract class HtmlPageWriter3 : HtmlViewerBase
{
    /// <summary>
    /// Builds the whole page as one string before writing it, and passes the page number unchanged
    /// to the subclass hooks.
    /// </summary>
    protected internal override void WritePage(int i, System.IO.Stream stream)
    {
        Utf8Writer.WriteUtf8(Html(i), stream);
    }

    /// <summary>
    /// The returned template should contain {img-src}, {title}, {styles} and {trial-message},
    /// because a placeholder that is absent simply receives no value.
    /// </summary>
    protected abstract string GetPageTemplate();
    protected abstract PageInfo2 GetResponsiveStyles(int page);
    protected abstract string GetImageSource(int i);

    private string Html(int i)
    {
        var imgSrc = GetImageSource(i);
        // The number is used as given, with no offset, so page 3 gets the title "Page-3".
        var title = string.Format("Page-{0}", i);
        var sbResponsive = new StringBuilder(
@"
#main_image {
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
        // Responsive rules go after the base rules, so they are only added to the base rules and
        // never replace them.
        if (ConversionOptions.RenderResponsive)
        {
            sbResponsive.Append(ImgResponsive(i));
        }

        // The CSS is passed as a format argument rather than as part of the format string, because
        // its braces would otherwise be read as format items.
        var styles = string.Format(@"
    <style type=""text/css"">{0}
    </style>", sbResponsive.ToString());

        // Each replacement runs on the output of the one before it. If imgSrc itself contained
        // "{title}", that text would be replaced too.
        return GetPageTemplate()
                .Replace("{img-src}", imgSrc)
                .Replace("{title}", title)
                .Replace("{styles}", styles)
                .Replace("{trial-message}", LicenseLoader2.GetLicenseName());
    }

    /// <summary>
    /// Returns one of three fixed CSS blocks, chosen by the per-page mode.
    /// </summary>
    private string ImgResponsive(int i)
    {
        switch (GetResponsiveStyles(i))
        {
            // Sizes the image by device height. The breakpoints ascend, so the last matching query
            // wins: a device 800 high matches 320, 480 and 768, giving height 700px and margin
            // 20px.
            case PageInfo2.HEIGHT:
                return
@"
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

            // Same ladder as the height case, applied to device width. A device 1000 wide ends at
            // width 900px.
            case PageInfo2.WIDTH:
                return
@"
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

            // Any other mode combines both ladders, sizing by width in portrait and by height in
            // landscape.
            default:
                return
@"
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
        }
    }
}
