/*
 * Renders one page of a document to SVG in memory and wraps it as an SVG image named after the
 * page index.
 */
using System;
using System.IO;

internal static class PageSvgRenderer
{
    internal static GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage RenderPageToSvg(ZenbeMex.Document doc, int pageIndex)
    {
        var pageStream = new System.IO.MemoryStream();
        ZenbeMex.Saving.ImageSaveOptions options = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Svg);
        options.PageSet = new ZenbeMex.Saving.PageSet(pageIndex);
        doc.Save(pageStream, options);
        // Rewinds the stream so the image reads the SVG from its start.
        pageStream.Position = 0;
        return new GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage(String.Format("Page{0}.svg", pageIndex), pageStream);
    }
}
