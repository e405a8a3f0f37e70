/*
 * Renders a page as SVG and wraps it for HTML output. Subclasses supply only the raw SVG through
 * GetPageSvg. GetRenderingPage parses that SVG and removes the XML declaration, top-level
 * comments, the doctype and empty titles. In responsive or printing mode it also replaces the
 * root's attributes with a viewBox sized from the image. For printing, the SVG markup itself is
 * written as the page. Otherwise the SVG, and a CSS file when responsive, are saved as page
 * resources and linked by URL from an HTML template.
 */
using System;
using System.Xml;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Exceptions;
using SelneNo;
using SelneNo.FileFormats.Svg;
using GalnoRas.Viewer.Results;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// htmlOptions and the resource helpers LoadResource, LoadFileResource, SaveResource and
/// CreateResourceUrl are inherited from HtmlPageRenderer2.
/// </summary>
internal abstract class SvgPageRenderer3 : HtmlPageRenderer2
{
    protected internal override void WritePage(int pageNumber, Stream pageContent)
    {
        Utf8Writer.WriteUtf8(GetPageHtml(pageNumber), pageContent);
    }

    /// <summary>
    /// Implementations write the page's SVG into pageContent. GetRenderingPage then rewinds the
    /// stream and parses it as XML, so the output must be well-formed.
    /// </summary>
    protected abstract void GetPageSvg(int pageNumber, Stream pageContent);

    private string GetPageHtml(int pageNumber)
    {
        bool forPrinting = htmlOptions.ForPrinting;

        // Printing returns bare SVG markup, with no HTML wrapper, title or styles.
        if (forPrinting)
            return GetRenderingPage(pageNumber);

        string title = String.Format("Page-{0}", pageNumber);

        string styles = string.Empty;

        // The CSS resource is saved before the SVG, and its link tag replaces {styles} in the
        // head. Without responsive mode, {styles} becomes empty.
        if (htmlOptions.RenderResponsive)
        {

            var responsiveStyles = GetResponsiveStylesResource(pageNumber);
            var styleUri = CreateResourceUrl(pageNumber, responsiveStyles);
            styles = GetLinkToStyles(styleUri);
        }

        // Outside printing, the SVG is not inlined. It is saved as a page resource and referenced
        // through the object element's data URL.
        string svgText = GetRenderingPage(pageNumber);

        Resource svgImageResource = GetResource(pageNumber, svgText);

        string dataUri = CreateResourceUrl(pageNumber, svgImageResource);

        // Replacement is plain text. For page 3 the title becomes Page-3, and the data attribute
        // receives the SVG resource URL.
        return _svgPageHtml.Replace("{svg-data}", dataUri)
            .Replace("{styles}", styles)
            .Replace("{title}", title);
    }

    private string GetLinkToStyles(string styleUri)
    {
        // The leading newline and indentation put the link on its own line after the title in the
        // template head.
        return "\n    <link rel=\"stylesheet\" type=\"text/css\" href=\"" + styleUri + "\">";
    }
    protected bool IsEmbeddableExtension(string relativeUri)
    {
        // Returns false only for the exact strings .svg and .css, compared case-sensitively. Any
        // other value returns true.
        return relativeUri != ".svg" &&
            relativeUri != ".css";
               
    }
    private Resource GetResponsiveStylesResource(int page)
    {
        // The CSS text for the current responsive type is saved under this page, and the resource
        // is returned so its URL can be built.
        var stylesResource = LoadResource(".css", false);
        var cssText = GetResponsiveStyles();

        SaveResource(page, stylesResource, cssText);

        return stylesResource;
    }

    private Resource GetResource(int page, string svgText)
    {
        // The cleaned SVG text is stored in an SVG file resource for this page, and the resource
        // is returned so GetPageHtml can build its URL.
        var svgResource = LoadFileResource(FileType.SVG, false);

        SaveResource(page, svgResource, svgText);

        return svgResource;
    }

    private string GetRenderingPage(int page)
    {
        // The memory stream is read twice: once parsed as XML, and in responsive or printing mode
        // again as an image to get its size. It is rewound before each read.
        using (var stream = new MemoryStream())
        {
            GetPageSvg(page, stream);

            var document = GetCorrectedDocument(stream);

            // Only these modes rewrite the root element. Otherwise the cleaned document is
            // serialized with its attributes unchanged.
            if (htmlOptions.RenderResponsive || htmlOptions.ForPrinting)
            {
                StreamHelpers2.RewindIfSeekable(stream);
                var svgImage = GetSvgImageSize(stream);

                return ReplaceRootDimensions(document, svgImage.Width, svgImage.Height);
            }

            return document.OuterXml;
        }
    }

    private Size GetSvgImageSize(Stream stream)
    {
        var imageSize = new Size(0, 0);

        // Any exception while reading, including property access on the null that the as cast
        // gives for a non-SvgImage result, is swallowed. The size then stays 0 by 0, and the
        // viewBox becomes "0 0 0 0".
        try
        {
            using (var image = ImageViewHandler.ReadImage(stream) as SvgImage)
                imageSize = new Size(image.Width, image.Height);
        }
        catch
        {
        }

        return imageSize;
    }

    private string ReplaceRootDimensions(XmlDocument doc, int width, int height)
    {

        XmlElement svg;

        // Only the first svg element in document order is changed. Any exception from the lookup
        // is rethrown as GalnoRasViewerException.
        try
        {
            svg = doc.GetElementsByTagName("svg")[0] as XmlElement;
        }
        catch
        {
            throw new GalnoRasViewerException("Failed to get SVG element by tag name.");
        }

        // Iterating from the last index down keeps the remaining indexes valid while the
        // collection shrinks. Every attribute is removed, including width, height and xmlns
        // declarations, which XmlDocument stores as attributes.
        for (int i = svg.Attributes.Count - 1; i >= 0; i--)
            svg.RemoveAttributeAt(i);

        // For a 612 by 792 image the root becomes viewBox="0 0 612 792", and only that attribute
        // remains.
        svg.SetAttribute("viewBox", "0 0 " + width + " " + height);

        return doc.OuterXml;
    }

    private XmlDocument GetCorrectedDocument(Stream stream)
    {
        var document = new XmlDocument();
        // A null XmlResolver stops Load from resolving external resources such as a referenced
        // DTD.
        document.XmlResolver = null;

        try
        {
            // The stream was just written to, so it is rewound before parsing. Any load error is
            // rethrown as GalnoRasViewerException.
            StreamHelpers2.RewindIfSeekable(stream);
            document.Load(stream);
        }
        catch
        {
            throw new GalnoRasViewerException("Failed to load SVG document.");
        }

        // Top-level nodes are collected first and removed afterwards, so that removal does not
        // change ChildNodes during enumeration. Only document-level declaration, comment and
        // doctype nodes are removed; comments inside the svg element stay.
        List<XmlNode> toRemove = new List<XmlNode>();
        foreach (XmlNode node in document.ChildNodes)
        {
            if (node.NodeType == XmlNodeType.XmlDeclaration ||
                node.NodeType == XmlNodeType.Comment ||
                node.NodeType == XmlNodeType.DocumentType)
                toRemove.Add(node);
        }

        foreach (XmlNode node in toRemove)
            document.RemoveChild(node);

        List<XmlNode> titles = new List<XmlNode>();
        // local-name() matches title elements in any namespace, including the SVG namespace. The
        // matches are copied to a list before any removal, and only titles with empty text are
        // removed.
        foreach (XmlNode node in document.SelectNodes("//*[local-name()='title']"))
            titles.Add(node);
        foreach (XmlNode node in titles)
        {
            if (String.IsNullOrEmpty(node.InnerText))
                node.ParentNode.RemoveChild(node);
        }

        return document;
    }


    private string GetResponsiveStyles()
    {
        // LandscapeOnly selects height-based rules and All selects width-based rules. Any other
        // value selects the rules that switch between width and height by orientation.
        PageInfo2 rt = GetResponsiveType();

        switch (rt)
        {
            case PageInfo2.LandscapeOnly:
                return _svgLandscapeMedia;
            case PageInfo2.All:
                return _svgCommonMedia;
            default:
                return _svgPortraitMedia;
        }
    }
    private PageInfo2 GetResponsiveType()
    {
        // Always returns All, so GetResponsiveStyles currently yields the width-based rule set.
        return PageInfo2.All;
    }
    #region content

    /// <summary>
    /// GetPageHtml fills {title}, {styles} and {svg-data}. The object element with id main_image is
    /// the target of the responsive CSS rules.
    /// </summary>
    private static readonly string _svgPageHtml =
    "<!DOCTYPE html>\r\n" +
    "<html lang=\"en\">\r\n" +
    "<head>\r\n" +
    "    <meta name=\"viewport\" content=\"width=device-width,initial-scale=1\">\r\n" +
    "    <meta charset=\"utf-8\" />\r\n" +
    "    <title>{title}</title>{styles}\r\n" +
    "</head>\r\n" +
    "<body>\r\n" +
    "    <object id=\"main_image\" data=\"{svg-data}\" alt=\"\"/>\r\n" +
    "</body>\r\n" +
    "</html>";

    /// <summary>
    /// Later min-device-width rules override earlier ones. A 1024px-wide device matches 320, 480,
    /// 768 and 992, and gets width 900px with margin 20px. At exactly 320px both the max and min
    /// rules match, and the later one gives 310px.
    /// </summary>
    private static readonly string _svgCommonMedia =
    "\r\n" +
    "@media only screen and (max-device-width : 320px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        width: 250px;\r\n" +
    "        margin-left: 5px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (min-device-width : 320px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        width: 310px;\r\n" +
    "        margin-left: 5px;\r\n" +
    "    }\r\n" +
    "}                             \r\n" +
    "@media only screen and (min-device-width : 480px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        width: 460px;\r\n" +
    "        margin-left: 10px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (min-device-width : 768px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        width: 700px;\r\n" +
    "        margin-left: 20px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (min-device-width : 992px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        width: 900px;\r\n" +
    "        margin-left: 20px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (min-device-width : 1200px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        width: 1100px;\r\n" +
    "        margin-left: 40px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (min-device-width : 1440px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        width: 1248px;\r\n" +
    "        margin-left: 60px;\r\n" +
    "    }\r\n" +
    "}";

    /// <summary>
    /// Uses the same breakpoints on device height and sets the image height instead. A 500px-high
    /// device matches 320 and 480, and gets height 460px with margin 10px.
    /// </summary>
    private static readonly string _svgLandscapeMedia =
    "\r\n" +
    "@media only screen and (max-device-height : 320px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        height: 250px;\r\n" +
    "        margin-left: 5px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (min-device-height : 320px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        height: 310px;\r\n" +
    "        margin-left: 5px;\r\n" +
    "    }\r\n" +
    "}                             \r\n" +
    "@media only screen and (min-device-height : 480px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        height: 460px;\r\n" +
    "        margin-left: 10px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (min-device-height : 768px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        height: 700px;\r\n" +
    "        margin-left: 20px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (min-device-height : 992px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        height: 900px;\r\n" +
    "        margin-left: 20px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (min-device-height : 1200px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        height: 1100px;\r\n" +
    "        margin-left: 40px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (min-device-height : 1440px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        height: 1248px;\r\n" +
    "        margin-left: 60px;\r\n" +
    "    }\r\n" +
    "}";

    /// <summary>
    /// Combines both rule sets, each gated by orientation. Portrait devices are sized by width
    /// breakpoints, landscape devices by height breakpoints.
    /// </summary>
    private static readonly string _svgPortraitMedia =
    "\r\n" +
    "@media only screen and (orientation: portrait) and (max-device-width : 320px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        width: 250px;\r\n" +
    "        margin-left: 5px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (orientation: portrait) and (min-device-width : 320px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        width: 310px;\r\n" +
    "        margin-left: 5px;\r\n" +
    "    }\r\n" +
    "}                             \r\n" +
    "@media only screen and (orientation: portrait) and (min-device-width : 480px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        width: 460px;\r\n" +
    "        margin-left: 10px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (orientation: portrait) and (min-device-width : 768px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        width: 700px;\r\n" +
    "        margin-left: 20px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (orientation: portrait) and (min-device-width : 992px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        width: 900px;\r\n" +
    "        margin-left: 20px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (orientation: portrait) and (min-device-width : 1200px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        width: 1100px;\r\n" +
    "        margin-left: 40px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (orientation: portrait) and (min-device-width : 1440px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        width: 1248px;\r\n" +
    "        margin-left: 60px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (orientation: landscape) and (max-device-height : 320px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        height: 250px;\r\n" +
    "        margin-left: 5px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (orientation: landscape) and (min-device-height : 320px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        height: 310px;\r\n" +
    "        margin-left: 5px;\r\n" +
    "    }\r\n" +
    "}                             \r\n" +
    "@media only screen and (orientation: landscape) and (min-device-height : 480px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        height: 460px;\r\n" +
    "        margin-left: 10px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (orientation: landscape) and (min-device-height : 768px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        height: 700px;\r\n" +
    "        margin-left: 20px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (orientation: landscape) and (min-device-height : 992px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        height: 900px;\r\n" +
    "        margin-left: 20px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (orientation: landscape) and (min-device-height : 1200px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        height: 1100px;\r\n" +
    "        margin-left: 40px;\r\n" +
    "    }\r\n" +
    "}\r\n" +
    "@media only screen and (orientation: landscape) and (min-device-height : 1440px)\r\n" +
    "{\r\n" +
    "    #main_image\r\n" +
    "    {  \r\n" +
    "        height: 1248px;\r\n" +
    "        margin-left: 60px;\r\n" +
    "    }\r\n" +
    "}";

    #endregion
}
