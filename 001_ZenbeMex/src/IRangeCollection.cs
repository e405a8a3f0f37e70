/*
 * Stores FrameLine shapes that can be found by formatting, by a set of nodes or by paragraph.
 * Shapes can also be grouped under a ContentSource2 key through add and remove calls and read back
 * per key. AddOrUpdateShape takes an index, formattings and a NumberKind.
 */
using System.Collections.Generic;
using System.Drawing;

internal interface IRangeCollection
{
    FrameLine FindShape(RunFormatting formatting);

    FrameLine FindShapeForNodes(IEnumerable<RunFormatting> nodes);

    FrameLine FindShapeByRun(Paragraph2 paragraph);

    IReadOnlyCollection<FrameLine> GetShapes();

    IReadOnlyCollection<FrameLine> GetShapesByKey(ContentSource2 key);

    NumberKind GetRangeOptions();

    RectangleF GetBounds(IEnumerable<LayoutContext8> contexts);

    FrameLine AddOrUpdateShape(int index, RunFormatting[] formattings, RunFormatting formatting, NumberKind kind);

    void AddToGroup(ContentSource2 key, FrameLine line);

    void RemoveFromGroup(FrameLine line, ContentSource2 key);
}
