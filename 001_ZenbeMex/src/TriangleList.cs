/*
 * Stores triangles as groups of three points in the fcj base, created with a group size of 3.
 * Getters and setters address a triangle by index and a point by slot 0–2. SetPointsAt appends
 * when the index equals bdzw(), the triangle count, and otherwise overwrites the triangle at that
 * index.
 */
using System.Drawing;

internal sealed class TriangleList : fcj
{
	public TriangleList() : base(3)
	{
	}

	public TriangleList(int capacity) : base(capacity, 3)
	{
	}

	public void CopyFrom(TriangleList triangles, int index)
	{
		this.SetPoints(triangles.GetFirstPoint(index), triangles.GetSecondPoint(index), triangles.GetThirdPoint(index));
	}

	public void SetPoints(PointF p1, PointF p2, PointF p3)
	{
		this.bdzv(p1);
		this.bdzv(p2);
		this.bdzv(p3);
	}

	public void SetPointsAt(int index, PointF p1, PointF p2, PointF p3)
	{
		if (index == this.bdzw())
		{
			this.SetPoints(p1, p2, p3);
			return;
		}
		this.bdzv(index, 0, p1);
		this.bdzv(index, 1, p2);
		this.bdzv(index, 2, p3);
	}

	public void SetFirstPoint(int index, PointF point)
	{
		this.bdzv(index, 0, point);
	}

	public void SetSecondPoint(int index, PointF point)
	{
		this.bdzv(index, 1, point);
	}

	public void SetThirdPoint(int index, PointF point)
	{
		this.bdzv(index, 2, point);
	}

	public PointF GetFirstPoint(int index)
	{
		return this.bdzv(index, 0);
	}

	public PointF GetSecondPoint(int index)
	{
		return this.bdzv(index, 1);
	}

	public PointF GetThirdPoint(int index)
	{
		return this.bdzv(index, 2);
	}

	/// <summary>
	/// Takes BezierMath.BezierFlatness of the three points as the per-triangle value. GetTotalArea
	/// sums this over all bdzw() triangles, so an empty list gives 0.
	/// </summary>
	public float GetTriangleArea(int index)
	{
		return BezierMath.BezierFlatness(this.GetFirstPoint(index), this.GetSecondPoint(index), this.GetThirdPoint(index));
	}

	public float GetTotalArea()
	{
		float fTotalArea = 0f;
		for (int i = 0; i < this.bdzw(); i++)
		{
			fTotalArea = fTotalArea + this.GetTriangleArea(i);
		}
		return fTotalArea;
	}
}
