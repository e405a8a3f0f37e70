/*
 * Contract that returns, as a list, the ShapeBase instances found on a given IShapeHost.
 */
using System.Collections.Generic;

internal interface IShapeFinder
{
	IList<ZenbeMex.Drawing.ShapeBase> FindShapes(IShapeHost host);
}
