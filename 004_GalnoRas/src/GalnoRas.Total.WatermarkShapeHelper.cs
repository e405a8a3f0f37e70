/*
 * Creates a watermark shape for a section and prepends it to a paragraph, placing it behind text
 * when the watermark is a background. It then appends a shape-aligned result to the watermark's
 * result list.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents.WordProcessing;
using GalnoRas.Watermark.Watermarks.Results;
using GalnoRas.Watermark.Watermarks.WordProcessing;

internal static class WatermarkShapeHelper
{
    private static void AddShapeToParagraph(WatermarkShapeBuilder _this, Watermark watermark, SettingsCollection section, WordProcessingSection newSection, Paragraph para, int ind)
    {
        Shape shape = _this.CreateShape(watermark, newSection.GetNativeSection(), section);
        shape.BehindText = watermark.IsBackground;
        para.PrependChild(shape);
        // When the paragraph sits inside a table, the page's left and top margins are subtracted
        // from the shape's position before the result records it.
        if (para.GetAncestor(NodeType.Table) is Table)
        {
            shape.Left -= newSection.PageSetup.LeftMargin;
            shape.Top -= newSection.PageSetup.TopMargin;
        }

        newSection.Shapes.Invalidate();
        List<BaseWatermarkResult> results = watermark.GetResults();
        // The result takes the index, the final left and top, and the options' Y then X converted
        // from pixels to points, in that argument order.
        results.Add(WatermarkResultFactory.CreateWatermarkResult(watermark, ind, WatermarkAlignment.Shape, shape.Left, shape.Top, UnitConverter6.PixelsToPoints(watermark.CreateOptions().GetY()), UnitConverter6.PixelsToPoints(watermark.CreateOptions().GetX()), WatermarkPosition.Default));
    }
}
