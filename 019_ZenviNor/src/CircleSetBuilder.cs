/*
 * Turns a curve-like IFC owner into a collection of seven arcs. Each arc uses the owner's GetMass
 * value as radius and a 0 to 360 degree sweep, then is oriented by its own axis and direction
 * pair. Both casts throw InvalidCastException if the object lacks the needed interface.
 */
using System.Collections.Generic;

internal sealed class CircleSetBuilder : IEntityConverter2
{
	public ItemCollections Convert(IIfcCollectionOwner owner)
	{
		IIfcCurveLike curve = (IIfcCurveLike)owner;
		List<IRelatedItems> list = new List<IRelatedItems>();
		double radius = curve.GetMass();
		list.Add((IRelatedItems)CreateCircle(radius, new Vector34(1.0, 0.0, 0.0), new Vector34(0.0, 0.0, 1.0)));
		list.Add((IRelatedItems)CreateCircle(radius, new Vector34(1.0, 0.0, 0.0), new Vector34(0.0, 1.0, 0.0)));
		list.Add((IRelatedItems)CreateCircle(radius, new Vector34(0.0, 1.0, 0.0), new Vector34(0.0, 0.0, 1.0)));
		list.Add((IRelatedItems)CreateCircle(radius, new Vector34(0.0, 1.0, 0.0), new Vector34(1.0, 0.0, 0.0)));
		list.Add((IRelatedItems)CreateCircle(radius, new Vector34(0.0, 0.0, 1.0), new Vector34(0.0, 0.0, 1.0)));
		list.Add((IRelatedItems)CreateCircle(radius, new Vector34(0.0, 0.0, 1.0), new Vector34(1.0, 0.0, 0.0)));
		list.Add((IRelatedItems)CreateCircle(radius, new Vector34(0.0, 0.0, 1.0), new Vector34(0.0, 1.0, 0.0)));
		return new ItemCollections(list);
	}

	private static ArcGeometry5 CreateCircle(double radius, Vector34 axis, Vector34 direction)
	{
		ArcGeometry5 arc = new ArcGeometry5(0.0, 0.0, radius, 0.0, 360.0);
		arc.Orient(axis, direction);
		return arc;
	}
}
