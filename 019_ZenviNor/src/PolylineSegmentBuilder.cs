/*
 * Turns the points held by an IFC collection owner into straight line segments joining each
 * consecutive pair, in collection order.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Ifc;

internal sealed class PolylineSegmentBuilder : IEntityConverter2
{
	public ItemCollections Convert(IIfcCollectionOwner owner)
	{
		IIfcCollectionHolder3 holder = (IIfcCollectionHolder3)owner;
		List<IRelatedItems> list = new List<IRelatedItems>();
		ZenviNor.FileFormats.Ifc.IfcCollection<IValueSeries> ifcCollection = holder.GetItems();
		// Stops one short of the end so i + 1 stays in range: n points give n - 1 segments, e.g. 4
		// points give 3, and 0 or 1 point give an empty result.
		for (int i = 0; i < ifcCollection.Count - 1; i++)
		{
			ZenviNor.FileFormats.Ifc.IfcCollection<double> startValues = ifcCollection[i].GetValues();
			ZenviNor.FileFormats.Ifc.IfcCollection<double> endValues = ifcCollection[i + 1].GetValues();
			// A point with exactly three values uses the third as Z; any other count gets a Z of
			// 0.0, e.g. (1, 2) becomes (1, 2, 0).
			LineSegment4 item = new LineSegment4(startValues[0], startValues[1], startValues.Count == 3 ? startValues[2] : 0.0, endValues[0], endValues[1], endValues.Count == 3 ? endValues[2] : 0.0);
			list.Add(item);
		}
		return new ItemCollections(list);
	}
}
