/*
 * Adds shape-style children and returns them as a list; GetChildren carries the Marker attribute.
 */
using System.Collections.Generic;
using ZenbeMex.XAttr;

internal interface IEntityCollection
{
    void AddChild(IShapeStyle child);

    [Marker]
    IList<IShapeStyle> GetChildren();
}
