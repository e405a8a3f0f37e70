/*
 * Holds one path of 3D vectors together with drawing settings taken from an ItemGroup, and
 * computes its 2D bounding box on demand. The constructor copies the group's items into a new list
 * and takes the closed flag, text attributes and thickness from the group. Fill, stroke, styles
 * and index are set afterwards through setters. Bounds are computed lazily and cached, and
 * SetPoints is the only place that clears the cache.
 */
using System;
using System.Collections.Generic;
using ZenviNor.DataObjects;

internal sealed class PointPath2
{
	private bool closed;

	private List<Vector3D2> points;

	/// <summary>
	/// Starts at -1 before any SetIndex call.
	/// </summary>
	private int index = -1;

	private bool filled;

	private bool stroked;

	private ShapeParameters2[] styles;

	private Vector3D2 minPoint;

	private Vector3D2 maxPoint;

	private bool boundsComputed;

	private TextShape attributes;

	private float thickness;

	public PointPath2(ItemGroup container)
	{
		// The container's enabled flag becomes the closed flag; when the container has no items,
		// points stays null.
		closed = container.GetEnabled();
		if (container.GetItems() != null)
		{
			SetPoints(new List<Vector3D2>(container.GetItems()));
		}
		SetAttributes(container.GetContext());
		SetThickness(container.GetScale());
	}

	/// <summary>
	/// Returns the live list; changing it in place does not reset the cached bounds, so call
	/// SetPoints after editing it.
	/// </summary>
	public List<Vector3D2> GetPoints()
	{
		return points;
	}

	public void SetPoints(List<Vector3D2> list)
	{
		points = list;
		boundsComputed = false;
	}

	public bool GetFilled()
	{
		return filled;
	}

	public void SetFilled(bool flag)
	{
		filled = flag;
	}

	public bool GetStroked()
	{
		return stroked;
	}

	public void SetStroked(bool flag)
	{
		stroked = flag;
	}

	public ShapeParameters2[] GetStyles()
	{
		return styles;
	}

	public void SetStyles(ShapeParameters2[] lineTypePattern)
	{
		styles = lineTypePattern;
	}

	public bool GetClosed()
	{
		return closed;
	}

	/// <summary>
	/// Bounds are cached after the first call until the points are replaced.
	/// </summary>
	public Vector3D2 GetMinPoint()
	{
		if (!boundsComputed)
		{
			ComputeBounds();
		}
		return minPoint;
	}

	public Vector3D2 GetMaxPoint()
	{
		if (!boundsComputed)
		{
			ComputeBounds();
		}
		return maxPoint;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public TextShape GetAttributes()
	{
		return attributes;
	}

	public void SetAttributes(TextShape value)
	{
		attributes = value;
	}

	public float GetThickness()
	{
		return thickness;
	}

	public void SetThickness(float value)
	{
		thickness = value;
	}

	/// <summary>
	/// A null list or fewer than two points counts as closed; otherwise the first and last points
	/// must compare equal, e.g. (0,0),(5,0),(0,0) is closed.
	/// </summary>
	public bool IsClosedLoop()
	{
		if (GetPoints() == null || GetPoints().Count < 2)
		{
			return true;
		}
		return GetPoints()[0].Equals(GetPoints()[GetPoints().Count - 1]);
	}

	/// <summary>
	/// Scans X and Y only, so Z plays no part; for (1,5),(4,2),(-3,3) the result is min (-3,2) and
	/// max (4,5). With no points both bounds are default vectors.
	/// </summary>
	private void ComputeBounds()
	{
		if (GetPoints() != null && GetPoints().Count > 0)
		{
			double minX = GetPoints()[0].GetX();
			double minY = GetPoints()[0].GetY();
			double maxX = GetPoints()[0].GetX();
			double maxY = GetPoints()[0].GetY();
			for (int i = 1; i < GetPoints().Count; i++)
			{
				if (GetPoints()[i].GetX() < minX)
				{
					minX = GetPoints()[i].GetX();
				}
				if (GetPoints()[i].GetX() > maxX)
				{
					maxX = GetPoints()[i].GetX();
				}
				if (GetPoints()[i].GetY() < minY)
				{
					minY = GetPoints()[i].GetY();
				}
				if (GetPoints()[i].GetY() > maxY)
				{
					maxY = GetPoints()[i].GetY();
				}
			}
			minPoint = new Vector3D2(minX, minY);
			maxPoint = new Vector3D2(maxX, maxY);
		}
		else
		{
			minPoint = new Vector3D2();
			maxPoint = new Vector3D2();
		}
		boundsComputed = true;
	}
}
