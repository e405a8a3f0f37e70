/*
 * Options object that starts at page 1 and wraps the given rectangle in a ClipLayer. It registers
 * that layer's options dictionary under a string-table key, then hooks cfnr to the layer through
 * cfno so the layer's events reach this object.
 */
using System;
using SelneNo;

[Label]
internal sealed partial class CustomOptions : ImageOptionsBase2
{
    private int pageNumber;
    private ClipLayer canvas;

    public CustomOptions(Rectangle r)
    {
        SetPageNumber(1);
        SetCanvas(new ClipLayer(r));
        SetOption(StringTable.GetString(1522751944), GetCanvas().GetOptionsDictionary());
        SubscribeEvents();
    }

    public int GetPageNumber()
    {
        return pageNumber;
    }

    private void SetPageNumber(int a)
    {
        pageNumber = a;
    }

    public ClipLayer GetCanvas()
    {
        return canvas;
    }

    private void SetCanvas(ClipLayer a)
    {
        canvas = a;
    }

    private void SubscribeEvents()
    {
        GetCanvas().cfno(new EventHandler(cfnr));
    }
}
