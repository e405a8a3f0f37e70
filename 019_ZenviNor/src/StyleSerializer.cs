/*
 * Copies an Extent into the brush's rasterize options as a new view size. The view's height takes
 * the extent's width and its width takes the extent's height. Any other element type throws
 * ArgumentException naming both types.
 */
using System;

internal sealed class StyleSerializer : ProcessorBase2
{
    public override void Process(Element5 element, bool isNested, IRenderState state)
    {
        var extent = element as Extent;
        if (extent == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }

        var options = state.GetBrush().GetRasterizeOptions();
        var viewSize = new CadRasterizeOptions.ViewSize();
        viewSize.SetHeight(extent.GetWidth());
        viewSize.SetWidth(extent.GetHeight());
        options.SetViewSize(viewSize);
    }
}
