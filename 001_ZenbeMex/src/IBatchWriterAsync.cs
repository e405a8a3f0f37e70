/*
 * Same shape as IBatchWriter, but FindRegion takes an optional limit and can return no state.
 */
using System.Collections.Generic;
using System.Drawing;

internal interface IBatchWriterAsync
{
    void Initialize(IReadOnlyCollection<FloatingObject> objects);

    LayoutState4? FindRegion(RectangleF bounds, float? limit);

    void Reset();
}
