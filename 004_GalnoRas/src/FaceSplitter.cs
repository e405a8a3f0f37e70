using System;
using System.Collections.Generic;

/// <summary>
/// Builds a partition tree from the planes of faces. A node's children hold faces lying in its
/// splitting plane; front faces go to the Parent subtree and back faces to the NextSibling subtree.
/// </summary>
sealed class FaceSplitter
{
	/// <summary>
	/// faces must not be empty, because faces[0] is read unguarded. Recursion depth grows with the
	/// number of faces.
	/// </summary>
	public void DivideFaces(TreeNode9 subdivssurface, IList<Element2> faces)
	{
		Element2 face = faces[0];
		subdivssurface.GetChildren().Add(face);
		List<Element2> f = new List<Element2>();
		List<Element2> list = new List<Element2>();
		for (int i = 1; i < faces.Count; ++i)
		{
			Element2 item = faces[i];
			switch (GetFaceLocation(face, item))
			{
			case FaceLocation.Back:
				list.Add(faces[i]);
				break;
			case FaceLocation.Front:
				f.Add(faces[i]);
				break;
			case FaceLocation.Inside:
				subdivssurface.GetChildren().Add(faces[i]);
				break;
			case FaceLocation.FrontAndBack:
			{
				// Two copies carry over normal, kind, index and attributes. The split then adds
				// each one's point group for its own side.
				Element2 z3 = new Element2(item.GetNormal(), item.GetKind(), item.GetIndex(), item.GetInputAttrValues(), item.GetOutputAttrValues());
				Element2 z4 = new Element2(item.GetNormal(), item.GetKind(), item.GetIndex(), item.GetInputAttrValues(), item.GetOutputAttrValues());
				MethodMeshSplitFaceAndAdd(face, item, z3, z4);
				list.Add(z3);
				f.Add(z4);
				break;
			}
			default:
				throw new InvalidOperationException("Unknown face/edge location relative to surface.");
			}
		}
		if (f.Count > 0)
		{
			subdivssurface.SetParent(new TreeNode9());
			DivideFaces(subdivssurface.GetParent(), f);
		}
		if (list.Count <= 0)
			return;
		subdivssurface.SetNextSibling(new TreeNode9());
		DivideFaces(subdivssurface.GetNextSibling(), list);
	}
	
	public void CollectFaces(IList<Element2> faces, TreeNode9 subdivssurface)
	{
		GetCumulatedFaces(subdivssurface, faces);
	}
	
	/// <summary>
	/// Collects the back subtree first, then this node's own faces, then the front subtree.
	/// </summary>
	void GetCumulatedFaces(TreeNode9 subdivssurface, IList<Element2> faces)
	{
		if (subdivssurface.GetNextSibling() != null)
			GetCumulatedFaces(subdivssurface.GetNextSibling(), faces);
		foreach (Element2 item in subdivssurface.GetChildren())
		{
			faces.Add(item);
		}
		if (subdivssurface.GetParent() != null)
			GetCumulatedFaces(subdivssurface.GetParent(), faces);
	}
	
	/// <summary>
	/// Walks the first point group in order. Front points go to the front group, back points to the
	/// back group, and inside points to both. When a point is on the other side from the one before
	/// it, an edge crossing point is inserted.
	/// </summary>
	static void MethodMeshSplitFaceAndAdd(Element2 face, Element2 splitting, Element2 back, Element2 front)
	{
		ExpandableGroup geomPoints = new ExpandableGroup();
		ExpandableGroup geomPoints2 = new ExpandableGroup();
		ExpandableGroup geomPoints3 = splitting[0];
		// Starting as Inside means the first point never counts as a crossing, so index i - 1 is
		// never -1.
		PointLocation geomPoint = PointLocation.Inside;
		for (int i = 0; i < geomPoints3.GetCount(); ++i)
		{
			PointLocation methodPointLocation = GetMethodPointLocation(face, geomPoints3[i]);
			switch (methodPointLocation)
			{
			case PointLocation.Front:
			{
				if (geomPoint == PointLocation.Back)
					GetEdgeIntersectPoint(geomPoints3[i - 1], geomPoints3[i], face, 0.03, geomPoints, geomPoints2);
				geomPoints.Add(geomPoints3[i]);
				break;
			}
			case PointLocation.Back:
			{
				if (geomPoint == PointLocation.Front)
					GetEdgeIntersectPoint(geomPoints3[i - 1], geomPoints3[i], face, -0.03, geomPoints, geomPoints2);
				geomPoints2.Add(geomPoints3[i]);
				break;
			}
			case PointLocation.Inside:
				geomPoints.Add(geomPoints3[i]);
				geomPoints2.Add(geomPoints3[i]);
				break;
			default:
				throw new InvalidOperationException("Unknown point location relative to surface.");
			}
			geomPoint = methodPointLocation;
		}
		int last = geomPoints3.GetCount() - 1;
		if (geomPoint == PointLocation.Back && GetMethodPointLocation(face, geomPoints3[0]) == PointLocation.Front)
			GetEdgeIntersectPoint(geomPoints3[last], geomPoints3[0], face, 0.03, geomPoints, geomPoints2);
		else if (geomPoint == PointLocation.Front && GetMethodPointLocation(face, geomPoints3[0]) == PointLocation.Back)
			GetEdgeIntersectPoint(geomPoints3[last], geomPoints3[0], face, -0.03, geomPoints, geomPoints2);
		back.Add(geomPoints2);
		front.Add(geomPoints);
	}
	
	static void GetEdgeIntersectPoint(ElementRef a, ElementRef b, Element2 split, double offset, ExpandableGroup frontPoints, ExpandableGroup backPoints)
	{
		double intersectionWeight = GetIntersectionWeight(a, b, split[0][0], split.GetNormal());
		// A negative weight means the edge is parallel to the plane or meets it outside the
		// segment, so no point is added.
		if (intersectionWeight < 0.0)
			return;
		ElementRef getEdgeIntersectPoint = GetEdgeIntersectPoint(a, b, intersectionWeight, -offset);
		ElementRef getEdgeIntersectPoint2 = GetEdgeIntersectPoint(a, b, intersectionWeight, offset);
		frontPoints.Add(getEdgeIntersectPoint);
		backPoints.Add(getEdgeIntersectPoint2);
	}
	
	static ElementRef GetEdgeIntersectPoint(ElementRef a, ElementRef b, double w, double offset)
	{
		float x = (float) (a.GetX() + (w + offset) * (b.GetX() - a.GetX()));
		float y = (float) (a.GetY() + (w + offset) * (b.GetY() - a.GetY()));
		float z = (float) (a.GetZ() + (w + offset) * (b.GetZ() - a.GetZ()));
		return new ElementRef(x, y, z);
	}
	
	/// <summary>
	/// weight = n·(c−a) / n·(b−a), the fraction along a→b where the plane is crossed. For example,
	/// a at signed distance −1 and b at +3 gives 1/4 = 0.25. Returns −1 when the denominator is
	/// zero or the weight falls outside [0, 1].
	/// </summary>
	static double GetIntersectionWeight(ElementRef a, ElementRef b, ElementRef c, ElementBounds normal)
	{
		double denominator = normal.GetX() * (b.GetX() - a.GetX()) + normal.GetY() * (b.GetY() - a.GetY()) + normal.GetZ() * (b.GetZ() - a.GetZ());
		if (denominator == 0.0)
			return -1.0;
		double weight = (normal.GetX() * c.GetX() + normal.GetY() * c.GetY() + normal.GetZ() * c.GetZ()
			- normal.GetX() * a.GetX() - normal.GetY() * a.GetY() - normal.GetZ() * a.GetZ()) / denominator;
		if (weight < 0.0 || weight > 1.0)
			return -1.0;
		return weight;
	}
	
	/// <summary>
	/// Signed distance along the normal from the face's first point. Values within
	/// ±0.10000000149011612 (float 0.1 widened to double) count as Inside.
	/// </summary>
	static PointLocation GetMethodPointLocation(Element2 face, ElementRef point)
	{
		ExpandableGroup geomPoint = face[0];
		double distance = face.GetNormal().GetX() * (point.GetX() - geomPoint[0].GetX())
			+ face.GetNormal().GetY() * (point.GetY() - geomPoint[0].GetY())
			+ face.GetNormal().GetZ() * (point.GetZ() - geomPoint[0].GetZ());
		if (distance >= 0.10000000149011612)
			return PointLocation.Front;
		if (distance <= -0.10000000149011612)
			return PointLocation.Back;
		return PointLocation.Inside;
	}
	
	/// <summary>
	/// Returns FrontAndBack as soon as points lie on both sides, unless the target is Unsplittable,
	/// which is then kept as Inside. All-inside gives Inside; otherwise the single side seen.
	/// </summary>
	static FaceLocation GetFaceLocation(Element2 face, Element2 target)
	{
		bool flag = false;
		bool flag2 = false;
		ExpandableGroup geomPoint = target[0];
		for (int i = 0; i < geomPoint.GetCount(); ++i)
		{
			PointLocation methodPointLocation = GetMethodPointLocation(face, geomPoint[i]);
			if (methodPointLocation == PointLocation.Front)
				flag = true;
			if (methodPointLocation == PointLocation.Back)
				flag2 = true;
			if (flag && flag2)
			{
				if (target.GetKind() != ElementKind3.Unsplittable)
					return FaceLocation.FrontAndBack;
				return FaceLocation.Inside;
			}
		}
		if (!flag && !flag2)
			return FaceLocation.Inside;
		if (flag)
			return FaceLocation.Front;
		return FaceLocation.Back;
	}
}
