/*
 * Renders one worksheet of a workbook to SVG in memory and wraps it in a named SvgImage.
 */
using System.IO;

internal static class WorksheetSvgRenderer
{
    internal static GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage RenderSvg(Aspose.Cells.Workbook workbook, int index)
    {
        MemoryStream ms = new MemoryStream();
        // Changing the active sheet selects what Save renders, and the change stays on the
        // caller's workbook.
        workbook.Worksheets.ActiveSheetIndex = index;
        workbook.Save(ms, Aspose.Cells.SaveFormat.Svg);
        // Rewound so the image reads the SVG from the start.
        ms.Position = 0;
        return new GalnoRas.Editor.HtmlCss.Resources.Images.Vector.SvgImage($"Worksheet{index}.svg", ms);
    }
}
