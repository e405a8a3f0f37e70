/*
 * Layout measurer that returns every size and rectangle it is given unchanged, and creates a new
 * text, image or field node according to the file format.
 */
using System;
using System.Drawing;

internal sealed class PassThroughLayout : MeasurerBase
{
    public PassThroughLayout()
    {
    }

    public override SizeF MeasureOverride(SizeF localSize)
    {
        return localSize;
    }

    public override SizeF ArrangeOverride(SizeF globalSize)
    {
        return globalSize;
    }

    public override RectangleF ArrangeRectOverride(RectangleF localSize)
    {
        return localSize;
    }

    public override IRenderNode LayoutBlock(FlagSet19 locationName, FileFormat location)
    {
        // locationName is not read; any format other than these three throws
        // InvalidOperationException.
        return location switch
        {
            FileFormat.Text => new TextNode(),
            FileFormat.Image => new ImageNode(),
            FileFormat.Field => new FieldNode3(),
            _ => throw new InvalidOperationException(StringTable2.Lookup(-2076764667)),
        };
    }
}
