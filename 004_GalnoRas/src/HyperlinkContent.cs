/*
 * Wraps an Aspose.Cells hyperlink as a named comparison item. The item name reads and writes the
 * hyperlink's display text, the value is the hyperlink itself and GetName gives its address, while
 * bounds, index and target style are held only in this object.
 */
using System.Collections.Generic;
using Aspose.Cells;
using GalnoRas.Comparison.Result;

internal sealed class HyperlinkContent : NamedComponentBase
{
    private readonly Hyperlink hyperlink;
    private Rectangle bounds;
    private int index;
    private IShapeStyle target;

    internal HyperlinkContent(Hyperlink hyperlink)
    {
        this.hyperlink = hyperlink;
        StyleChanges = new List<StyleChangeInfo>();
    }

    internal override string ItemName
    {
        get { return hyperlink.TextToDisplay; }
        // Setting the name changes the hyperlink's displayed text in the workbook.
        set { hyperlink.TextToDisplay = value; }
    }

    internal override object Value()
    {
        return hyperlink;
    }

    internal override Rectangle Bounds
    {
        get { return bounds; }
        set { bounds = value; }
    }

    internal override int Index
    {
        get { return index; }
        set { index = value; }
    }

    internal sealed override IShapeStyle Target
    {
        get { return target; }
        set { target = value; }
    }

    internal override string GetName()
    {
        return hyperlink.Address;
    }

    internal override string Label
    {
        get { return "Hyperlink"; }
    }
}
