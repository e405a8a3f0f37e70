/*
 * Turns an advanced face whose surface is a knotted B-spline into a single FaceTriangles group.
 * The degrees and control points come either from a knotted surface given directly or from the
 * separate entries of a complex item. Control points go through ctan, and each one through ctam,
 * before BSplineTessellator.dqjr builds triangles from the degrees and knots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.Stp.Items;

internal sealed class FaceTessellator : FaceConverter
{
	public override List<StepItemType> SupportedItemTypes
	{
		get
		{
			return new List<StepItemType>
			{
				StepItemType.BSplineSurfaceWithKnots,
				StepItemType.ComplexItem
			};
		}
	}

	public override IEnumerable<BoundaryElement> Convert(StepRepresentationItem stepRepresentationItem, ItemConverter itemConverter, ConversionContext conversionContext)
	{
		StepAdvancedFace stepAdvancedFace_ = stepRepresentationItem as StepAdvancedFace;
		// Any other kind of item yields nothing instead of throwing.
		if (stepAdvancedFace_ == null)
		{
			yield break;
		}
		StepBSplineSurface stepBSplineSurface_ = null;
		StepBSplineSurfaceWithKnots stepBSplineSurfaceWithKnots_ = null;
		if (!(stepAdvancedFace_.Plane is StepBSplineSurfaceWithKnots stepBSplineSurfaceWithKnots))
		{
			// If several entries of a complex item match, the last of each kind wins.
			if (stepAdvancedFace_.Plane is StepComplexItem stepComplexItem)
			{
				foreach (StepRepresentationItem item in stepComplexItem.Items)
				{
					if (item.ItemType == StepItemType.BSplineSurface)
					{
						stepBSplineSurface_ = (StepBSplineSurface)item;
					}
					else if (item.ItemType == StepItemType.BSplineSurfaceWithKnots)
					{
						stepBSplineSurfaceWithKnots_ = (StepBSplineSurfaceWithKnots)item;
					}
				}
			}
		}
		else
		{
			stepBSplineSurface_ = stepBSplineSurfaceWithKnots.StepBSplineSurface;
			stepBSplineSurfaceWithKnots_ = stepBSplineSurfaceWithKnots;
		}
		// Both the base surface and the knot data are needed; if either is absent, nothing is
		// yielded.
		if (stepBSplineSurface_ == null || stepBSplineSurfaceWithKnots_ == null)
		{
			yield break;
		}
		List<BoundingBox2D[]> list = ctan(stepBSplineSurface_.ControlPointsList);
		for (int i = 0; i < list.Count; i++)
		{
			for (int j = 0; j < list[i].Length; j++)
			{
				ctam(list[i][j], conversionContext);
			}
		}
		List<BoundingBox2D[]> list2 = new BSplineTessellator().dqjr(stepBSplineSurface_.UDegree, stepBSplineSurface_.VDegree, list, stepBSplineSurfaceWithKnots_.UKnots, stepBSplineSurfaceWithKnots_.UMultiplicities, stepBSplineSurfaceWithKnots_.VKnots, stepBSplineSurfaceWithKnots_.VMultiplicities);
		// With no triangles, no FaceTriangles is yielded at all, not even an empty one.
		if (list2.Count <= 0)
		{
			yield break;
		}
		FaceTriangles faceTriangles = new FaceTriangles();
		foreach (BoundingBox2D[] bcsArr in list2)
		{
			// A triangle is kept only if no corner passes andg and ctal accepts its two edge
			// vectors taken from corner 0.
			if (!bcsArr[0].andg() && !bcsArr[1].andg() && !bcsArr[2].andg() && ctal(bcsArr[1] - bcsArr[0], bcsArr[2] - bcsArr[0]))
			{
				faceTriangles.cnxu(bcsArr);
			}
		}
		yield return faceTriangles;
	}
}
