/*
 * Picks a list of shapes out of a document's shapes.
 */
using System.Collections.Generic;
using ZenbeMex.Drawing;

internal interface IShapeFinder
{
    IList<ShapeBase> FindShapes(IDocumentShapes shapes);
}
