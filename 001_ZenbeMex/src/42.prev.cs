/*
 * Lays out a LayoutContext8 run from x within maxWidth and bounds, yielding LayoutElement3 items.
 */
using System.Collections.Generic;

internal interface ILayoutSource
{
    IEnumerable<LayoutElement3> Layout(LayoutContext8 textRun, float x, float maxWidth, PropertyBag4 textState, System.Drawing.RectangleF bounds);
}
