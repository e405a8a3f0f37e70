/*
 * Takes a collection of floating objects, finds a region for given bounds, and resets.
 */
using System.Collections.Generic;
using System.Drawing;

internal interface IBatchWriter
{
    void Initialize(IReadOnlyCollection<FloatingObject> objects);

    Region2 FindRegion(RectangleF bounds, bool exact);

    void Reset();
}
