/*
 * Base for converters that turn STEP representation items into renderable nodes under a transform.
 * Subclasses state which item types they handle, convert an item and report its related items.
 * Shared helpers turn a Cartesian point into a vector and sample a cubic Bezier curve at evenly
 * spaced parameters.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.Stp;
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.Primitives;
internal abstract class StepItemConverter
{
	internal abstract List<StepItemType> GetSupportedItemTypes();

	internal abstract IEnumerable<NodeBase5> ConvertItem(StepRepresentationItem item, StpRenderer converter, Matrix4 transform);

	internal abstract IEnumerable<ConvertedEntity> GetRelatedItems(StepRepresentationItem item, Matrix4 transform);

	protected static Vector3D2 CreateCartesianPoint(StepCartesianPoint point)
	{
		return new Vector3D2(point.X, point.Y, point.Z);
	}

	protected static double CubicBernstein(double t, double p0, double p1, double p2, double p3)
	{
		double mt = 1 - t;
		double t2 = t * t;
		double mt2 = mt * mt;
		double mt3 = mt2 * mt;
		double t3 = t2 * t;
		// With t = 0 the result is p0 and with t = 1 it is p3; p1 and p2 only shape the curve
		// between them.
		return p0 * mt3 + 3 * mt2 * t * p1 + 3 * mt * t2 * p2 + p3 * t3;
	}

	/// <summary>
	/// Returns quantity points spaced evenly in t, with both ends copied exactly from p0 and p3;
	/// quantity 5 samples t = 0, 0.25, 0.5, 0.75, 1. Quantity 0 throws IndexOutOfRangeException,
	/// and with 1 the only slot ends up holding p3.
	/// </summary>
	protected static Vector3D2[] SampleBezierPoints(byte quantity, Vector3D2 p0, Vector3D2 p1, Vector3D2 p2, Vector3D2 p3)
	{
		//https://en.wikipedia.org/wiki/B%C3%A9zier_curve#Derivation
		var result = new Vector3D2[quantity];
		result[0] = new Vector3D2(p0.GetX(), p0.GetY(), p0.GetZ());
		result[result.Length - 1] = new Vector3D2(p3.GetX(), p3.GetY(), p3.GetZ());
		for (int i = 1; i < quantity - 1; i++)
		{
			double t = i / (double)(quantity - 1);

			result[i] = new Vector3D2(
				CubicBernstein(t, p0.GetX(), p1.GetX(), p2.GetX(), p3.GetX()),
				CubicBernstein(t, p0.GetY(), p1.GetY(), p2.GetY(), p3.GetY()),
				CubicBernstein(t, p0.GetZ(), p1.GetZ(), p2.GetZ(), p3.GetZ())
				);
		}

		return result;
	}
}
