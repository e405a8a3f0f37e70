/*
 * Converts an IFC edge record into 2D drawing items: a straight segment when its owner is a
 * geometric entity with a point at each end, and an arc when its owner is a measurable conic with
 * a placement. Arc end angles come straight from numeric trim values or are measured from trim
 * points against the placement axes. All items found are returned in one collection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Ifc;

internal sealed class CurveConverter : IEntityConverter2
{
	public ItemCollections Convert(IIfcCollectionOwner owner)
	{
		// The cast throws InvalidCastException for owners that are not records.
		IIfcRecord edge = (IIfcRecord)owner;
		List<IRelatedItems> list = new List<IRelatedItems>();
		if (edge.GetOwner() is IGeometricEntity)
		{
			// Both ends must hold a point or no segment is added; only the first two values of
			// each point, X and Y, are used.
			if (TryGetPoint(edge.GetInverseRefs(), out IValueSeries start) && TryGetPoint(edge.GetForwardRefs(), out IValueSeries end))
			{
				IfcCollection<double> startValues = start.GetValues();
				IfcCollection<double> endValues = end.GetValues();
				list.Add(new LineSegment4(startValues[0], startValues[1], endValues[0], endValues[1]));
			}
		}
		// Not exclusive with the segment branch, so an owner matching both interfaces adds both
		// items.
		if (edge.GetOwner() is IMeasurableEntity2 conic)
		{
			IIfcEntityWrapper ifcDirection = conic.GetChoice().Value as IIfcEntityWrapper;
			if (ifcDirection != null)
			{
				IfcCollection<double> list2 = ifcDirection.GetUnit().GetValues();
				Vector34 location = new Vector34(list2[0], list2[1]);
				// Without direction values the axis defaults to +X, that is (1,0).
				Vector34 direction = ((ifcDirection.GetValues() == null) ? new Vector34(1.0, 0.0) : new Vector34(ifcDirection.GetValues().GetComponents()[0], ifcDirection.GetValues().GetComponents()[1]));
				// Rotates the direction by 90 degrees; direction (1,0) gives ox (0,1).
				Vector34 ox = new Vector34(0.0 - direction.GetY(), direction.GetX());
				Vector34 oy = new Vector34(0.0, 0.0, 1.0);
				// IsResolved picks which side gives the start angle: true starts from the inverse
				// refs, false swaps the two sides.
				double num = GetAngle(edge.IsResolved() ? edge.GetInverseRefs() : edge.GetForwardRefs(), location, direction, ox, oy);
				double num2 = GetAngle(edge.IsResolved() ? edge.GetForwardRefs() : edge.GetInverseRefs(), location, direction, ox, oy);
				ArcGeometry5 arc = new ArcGeometry5(0.0, 0.0, conic.GetMeasure(), num, num2);
				((IObserverBase)arc).SetAxes(direction, ox, oy);
				// The arc is built around the origin with the measure as radius, then shifted to
				// the placement location.
				arc.Offset(new Vector34(location.GetX(), location.GetY(), 0.0));
				list.Add(arc);
			}
		}
		return new ItemCollections(list);
	}

	private static double GetAngle(IfcCollection<IIfcSelect> data, Vector34 location, Vector34 direction, Vector34 ox, Vector34 oy)
	{
		// A numeric trim value is returned as it is, with no conversion to degrees.
		if (TryGetNumeric(data, out IIfcNumericType value))
		{
			return value.GetNumericValue();
		}
		if (!TryGetPoint(data, out IValueSeries item))
		{
			// A trim that is neither a number nor a point cannot be measured.
			throw new NotSupportedException();
		}
		IfcCollection<double> ifcCollection = item.GetValues();
		// The point is taken relative to the location, expressed in the placement axes, and its
		// atan2 angle turned into degrees; a transformed offset of (2,2) gives 45.
		Vector34 vector = new Vector34(ifcCollection[0] - location.GetX(), ifcCollection[1] - location.GetY());
		Vector3Math.ApplyBasisTransform(vector, direction, ox, oy);
		return GeometryMath.RadiansToDegrees(Math.Atan2(vector.GetY(), vector.GetX()));
	}

	/// <summary>
	/// Returns the first point found and ignores later ones; an empty collection gives false and
	/// null.
	/// </summary>
	private static bool TryGetPoint(IfcCollection<IIfcSelect> data, out IValueSeries? value)
	{
		value = null;
		foreach (IIfcSelect datum in data)
		{
			if (datum.Value is IValueSeries series)
			{
				value = series;
				return true;
			}
		}
		return false;
	}

	private static bool TryGetNumeric(IfcCollection<IIfcSelect> data, out IIfcNumericType? value)
	{
		value = null;
		foreach (IIfcSelect datum in data)
		{
			if (datum.Value is IIfcNumericType numeric)
			{
				value = numeric;
				return true;
			}
		}
		return false;
	}
}
