/*
 * Turns one page of SVG, supplied as a stream by a subclass, into the text written for that page:
 * bare SVG when apba.ForPrinting is set, otherwise a complete HTML document that embeds the SVG.
 * WritePage calls GetPageHtml, which gets the SVG from GetPageSvg. GetPageSvg parses the stream
 * with LoadSvgDocument, which strips the prolog, top-level comments and empty titles. When
 * apba.RenderResponsive or apba.ForPrinting is set, it rewinds the same stream to read the image
 * size and replaces the root attributes with a viewBox. The result then gets its title substituted
 * and, when UsePageSuffixedIds returns true, page-suffixed ids. Subclasses supply OpenPageStream
 * and UsePageSuffixedIds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using SelneNo;
using SelneNo.FileFormats.Svg;
using GalnoRas.Viewer.Exceptions;

/// <summary>
/// Represents abstract base class for view handlers used to render images from Cad document.
/// </summary>
internal abstract class SvgPageRenderer : HtmlViewerBase
{
    /// <summary>
    /// Gets flag indicating whether view handler needs to modify SVG ids to make them unique.
    /// </summary>
    protected abstract bool UsePageSuffixedIds();

    /// <summary>
    /// Generates the page stream.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    protected abstract Stream OpenPageStream(int pageNumber);

    /// <summary>
    /// Generates the page stream.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    /// <param name="stream">The stream.</param>
    protected internal override void WritePage(int pageNumber, Stream stream)
    {
        // The whole page is built as one string in memory and then encoded as UTF-8 into the
        // caller's stream.
        Utf8Writer.WriteUtf8(GetPageHtml(pageNumber), stream);
    }

    /// <summary>
    /// Gets the SVG of this page.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    /// <returns></returns>
    private string GetPageHtml(int pageNumber)
    {
        string template;

        // The printing branch returns the bare SVG with no HTML wrapper and no styles. The title
        // and id steps below still run over that SVG text.
        if (apba.ForPrinting)
        {
            template = GetPageSvg(pageNumber);
        }
        else
        {
            var svg = GetPageSvg(pageNumber);
            // When RenderResponsive is off, {styles} is replaced with an empty string, so the head
            // contains only the meta tags and the title.
            var svgStyle = apba.RenderResponsive ? GetResponsiveStyles(isIframe: true) : string.Empty;

            // {svg} and {styles} are filled here. {title} is left for the step below, which both
            // branches share.
            template = "<!DOCTYPE html>\r\n<html lang=\"en\">\r\n<head>\r\n    <meta name=\"viewport\" content=\"width=device-width,initial-scale=1\">\r\n    <meta charset=\"utf-8\" />\r\n    <title>{title}</title>{styles}\r\n</head>\r\n<body>\r\n    <div id=\"main_image\">\r\n    {svg}\r\n    </div>\r\n</body>\r\n</html>"
                .Replace("{svg}", svg)
                .Replace("{styles}", svgStyle);
        }

        var title = $"Page-{pageNumber}";
        template = template.Replace("{title}", title);

        if (UsePageSuffixedIds())
        {
            // For page 3, "clip12" becomes "clip12Page3" and "gradient7" becomes "gradient7Page3".
            // The regex rewrites every match in the text, so references such as url(#clip12)
            // change in the same way as the definitions they point to.
            template = Regex.Replace(template, "(clip|image|font|text|svg|gradient|texture|hatch)(\\d{1,3})", "$1$2Page" + pageNumber);
        }

        return template;
    }

    /// <summary>
    /// Gets the SVG of this page.
    /// </summary>
    /// <param name="pageNumber">The page number.</param>
    /// <returns></returns>
    private string GetPageSvg(int pageNumber)
    {
        // The stream from OpenPageStream is disposed at the end of this block, so both the XML
        // parse and the size read must happen inside it.
        using (Stream svgPageStream = OpenPageStream(pageNumber))
        {
            XmlDocument document = LoadSvgDocument(svgPageStream);
            if (apba.RenderResponsive || apba.ForPrinting)
            {
                // LoadSvgDocument leaves the stream at its end. Rewinding lets ReadImage see the
                // whole SVG again.
                StreamHelpers2.RewindIfSeekable(svgPageStream);
                var imageSize = GetImageSize(svgPageStream);
                return SetViewBox(document, imageSize.Width, imageSize.Height);
            }
            else
            {
                // Without the responsive or printing flag, the cleaned SVG keeps all of its
                // original root attributes.
                return document.OuterXml;
            }
        }
    }

    private Size GetImageSize(Stream stream)
    {
        // This 0×0 value is what comes back if reading fails. A result that is not an SvgImage
        // makes `as` return null, and the Width access then throws inside the try. The catch
        // swallows every exception, so the viewBox becomes "0 0 0 0".
        var imageSize = new Size(0, 0);

        try
        {
            using (var svgImage = ImageViewHandler.ReadImage(stream) as SvgImage)
            {
                imageSize = new Size(svgImage.Width, svgImage.Height);
            }
        }
        catch
        {
        }
        return imageSize;
    }

    private string SetViewBox(XmlDocument document, int svgWidth, int svgHeight)
    {
        XmlElement svgElement;
        try
        {
            // Takes the first element named svg in document order. Any nested svg elements are
            // left untouched.
            svgElement = document.GetElementsByTagName("svg")[0] as XmlElement;
        }
        catch
        {
            throw new GalnoRasViewerException("Failed to get SVG element by tag name.");
        }

        // Attributes are removed from the last index down, because removing one shifts the indices
        // of those after it. Counting upward would skip every second attribute. Width, height,
        // style and every other root attribute are dropped.
        for (int i = svgElement.Attributes.Count - 1; i >= 0; i--)
        {
            svgElement.RemoveAttributeAt(i);
        }

        // For an 800×600 image the root ends up with the single attribute viewBox="0 0 800 600".
        svgElement.SetAttribute("viewBox", "0 0 " + svgWidth + " " + svgHeight);
        return document.OuterXml;
    }

    /// <summary>
    /// Loads the svg document from a stream.
    /// </summary>
    /// <param name="stream">The stream to load the document from</param>
    /// <returns>Returns loaded xml document.</returns>
    private XmlDocument LoadSvgDocument(Stream stream)
    {
        StreamHelpers2.RewindIfSeekable(stream);

        var svgDocument = new XmlDocument();
        svgDocument.XmlResolver = null; // to avoid external resource resolve
        try
        {
            // The Position assignment sits inside the try, so a stream that cannot seek is
            // reported as the "Failed to load" exception rather than as a raw stream error.
            stream.Position = 0;
            svgDocument.Load(stream);
        }
        catch
        {
            throw new GalnoRasViewerException("Failed to load SVG document.");
        }

        // remove comments, xml declaration and doctype nodes
        List<XmlNode> nodesToRemove = new List<XmlNode>();
        // Only the document's top-level children are scanned, so comments inside the svg element
        // remain. Nodes are collected first because removing them while enumerating ChildNodes
        // would disturb the loop.
        foreach (XmlNode childNode in svgDocument.ChildNodes)
        {
            if (childNode.NodeType == XmlNodeType.XmlDeclaration ||
                childNode.NodeType == XmlNodeType.Comment ||
                childNode.NodeType == XmlNodeType.DocumentType)
            {
                nodesToRemove.Add(childNode);
            }
        }
        foreach (XmlNode node in nodesToRemove)
        {
            svgDocument.RemoveChild(node);
        }

        // remove empty 'title' nodes
        List<XmlNode> titleNodes = new List<XmlNode>();
        // local-name() matches title elements in any namespace, including the SVG default
        // namespace, where a plain //title in XPath 1.0 would match nothing. The matches are
        // copied to a list before any removal.
        foreach (XmlNode titleNode in svgDocument.SelectNodes("//*[local-name()='title']"))
        {
            titleNodes.Add(titleNode);
        }
        foreach (XmlNode titleNode in titleNodes)
        {
            // A title whose text is only whitespace is kept, because the test is IsNullOrEmpty. A
            // title that has child elements but no text is removed.
            if (string.IsNullOrEmpty(titleNode.InnerText))
            {
                titleNode.ParentNode.RemoveChild(titleNode);
            }
        }

        return svgDocument;
    }

    /// <summary>
    /// Returns Mobile friendly SVG stylesheet which needs for responsive output
    /// </summary>
    /// <param name="isIframe">Is styles to inject in iframe</param>
    /// <returns>Return css stylesheet</returns>
    private string GetResponsiveStyles(bool isIframe)
    {
        string styles;
        // GetDeviceType returns Mobile, so the width breakpoints of the first branch are the ones
        // emitted.
        var device = GetDeviceType();
        if (device == PageInfo2.Mobile)
        {
            // All blocks have the same selector, so the last matching rule wins. A device 800px
            // wide matches the 320, 480 and 768 queries and gets a width of 700px and a 20px
            // margin.
            styles = @"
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

        }
        else if(device == PageInfo2.Tablet)
        {
            // This branch sizes by device height instead of width, with the same breakpoint
            // numbers.
            styles = @"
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

        }
        else
        {
            // This branch combines both sets: width rules in portrait orientation and height rules
            // in landscape.
            styles = @"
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

        if (isIframe)
        {
            // For iframe output the CSS is wrapped in a style element so it can go straight into
            // the template's {styles} slot in the head.
            styles = "\n            <style type=\"text/css\">" + styles + "\n            </style>";
        }

        return styles;
    }

    private PageInfo2 GetDeviceType()
    {
        // A fixed value with no input, so every call selects the same stylesheet.
        return PageInfo2.Mobile;
    }
}
