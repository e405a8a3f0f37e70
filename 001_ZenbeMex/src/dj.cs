/*
 * Declares two context contracts. IDrawingContext exposes canvas, bounds, frame, metrics and a
 * ShapeBase-to-LayoutNode2 dictionary. IPageContext returns an IWarningSink, reads a ColorContext
 * and takes one through SetFrame, and reaches an IDrawingContext and a footnote renderer.
 */
using System.Numerics;
using System.Collections;
using System.Collections.Generic;
using ZenbeMex.Drawing;
using ZenbeMex.XAttr;

internal interface IDrawingContext
{
    MeasureMode GetCanvas();

    ry GetBounds();

    IWarningSink GetFrame();

    IFormatting GetMetrics();

    IDictionary<ShapeBase, LayoutNode2> GetShapeMap();
}

internal interface IPageContext
{
    IWarningSink GetFrame();

    IAttributeResolver GetFormat();

    [xza(true)]
    ColorContext GetSettings();

    void SetFrame(ColorContext context);

    IDrawingContext GetDrawing();

    TextRenderer2 GetFootnotes();
}
