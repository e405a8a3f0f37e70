/*
 * Holds an ordered list of Vertex2 objects forming a polygon, built from points, a rectangle, or a
 * width and height. Callers edit the list by index, reorder it with Rotate or EnsureOrientation,
 * move points with Transform, test containment with an even-odd crossing test, and look up extreme
 * vertices. Transform and SetSimpleMode change the Vertex2 objects in place, while Clone builds
 * new vertices from the point coordinates only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class PolygonPath
{
	private readonly List<Vertex2> vertices;

	internal PolygonPath()
		: this(new PointF[0])
	{
	}

	internal PolygonPath(float d, float e)
		: this(new RectangleF(0f, 0f, d, e))
	{
	}

	internal PolygonPath(RectangleF d)
		: this(new PointF[4]
		{
			new PointF(d.Left, d.Top),
			new PointF(d.Right, d.Top),
			new PointF(d.Right, d.Bottom),
			new PointF(d.Left, d.Bottom)
		})
	{
	}

	internal PolygonPath(PointF[] d)
	{
		if (d == null)
		{
			throw new ArgumentNullException(StringTable.Get(1247279486));
		}
		vertices = new List<Vertex2>(d.Length);
		for (int i = 0; i < d.Length; i++)
		{
			Vertex2 vertex = new Vertex2(d[i]);
			AddVertex(vertex);
		}
	}

	internal PolygonPath(PointF[] d, bool e)
		: this(d)
	{
		EnsureOrientation(e);
	}

	/// <summary>
	/// Reverses the list when GeometryUtil's winding answer differs from d, and leaves it unchanged
	/// otherwise.
	/// </summary>
	internal void EnsureOrientation(bool d)
	{
		if (IsClockwise() != d)
		{
			vertices.Reverse();
		}
	}

	internal void AddPoints(PathBuilder2 d)
	{
		for (int i = 0; i < d.GetCount(); i++)
		{
			AddVertex(d[i]);
		}
	}

	/// <summary>
	/// Unlike InsertVertex, this accepts d equal to the count, which appends the range.
	/// </summary>
	internal void InsertVertices(int d, IList<Vertex2> e)
	{
		vertices.InsertRange(d, e);
	}

	internal void AddPoint(PointF d)
	{
		AddVertex(new Vertex2(d));
	}

	internal void AddVertex(Vertex2 d)
	{
		vertices.Add(d);
	}

	internal void InsertVertex(int d, Vertex2 e)
	{
		// The index must be below the count, so this cannot append; AddVertex does that.
		if (0 > d || d >= GetCount())
		{
			throw new ArgumentOutOfRangeException(StringTable.Get(1247279467));
		}
		vertices.Insert(d, e);
	}

	internal void RemoveVertex(int d)
	{
		if (0 > d || d >= GetCount())
		{
			throw new ArgumentOutOfRangeException(StringTable.Get(1247279456));
		}
		vertices.RemoveAt(d);
	}

	internal int IndexOfVertex(Vertex2 d)
	{
		return vertices.IndexOf(d);
	}

	/// <summary>
	/// Returns a new list that starts at vertex d and wraps around: with four vertices and d of 1,
	/// the order is 1, 2, 3, 0. The path itself is unchanged. An empty path gives an empty list,
	/// and a negative d gives negative indexes, which the indexer rejects.
	/// </summary>
	internal IList<Vertex2> Rotate(int d)
	{
		List<Vertex2> list = new List<Vertex2>(GetCount());
		for (int i = 0; i < GetCount(); i++)
		{
			list.Add(this[WrapIndex(d + i)]);
		}
		return list;
	}

	internal int WrapIndex(int d)
	{
		return d % GetCount();
	}

	internal PointF[] ToPoints()
	{
		PointF[] array = new PointF[vertices.Count];
		for (int i = 0; i < vertices.Count; i++)
		{
			PointF pointF = vertices[i].GetPoint();
			array[i] = new PointF(pointF.X, pointF.Y);
		}
		return array;
	}

	internal Point[] ToIntegerPoints()
	{
		Point[] array = new Point[vertices.Count];
		for (int i = 0; i < vertices.Count; i++)
		{
			PointF pointF = vertices[i].GetPoint();
			array[i] = PointConverter.ToPoint(pointF);
		}
		return array;
	}

	internal void Transform(TransformMatrix d)
	{
		if (d == null || d.IsIdentity())
		{
			return;
		}
		foreach (Vertex2 item in vertices)
		{
			item.SetPoint(d.TransformPoint(item.GetPoint()));
		}
	}

	internal void Scale(float d, float e)
	{
		Transform(new TransformMatrix(d, 0f, 0f, e, 0f, 0f));
	}

	internal bool Contains(PointF d)
	{
		return PointInPolygon(ToPoints(), d);
	}

	internal void SetSimpleMode()
	{
		foreach (Vertex2 item in vertices)
		{
			item.SetSegmentMode(SegmentMode.Simple);
		}
	}

	internal bool AllSegmentsHave(SegmentMode d)
	{
		foreach (Vertex2 item in vertices)
		{
			if (item.GetSegmentMode() != d)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Toggles flag once for each edge that spans e.X in a half-open range and lies at a greater Y
	/// than e at that X. Starting from the last point includes the closing edge. For the square
	/// (0,0), (10,0), (10,10), (0,10) and e of (5,5), only the edge at Y 10 passes both tests, so
	/// the result is true.
	/// </summary>
	internal static bool PointInPolygon(PointF[] d, PointF e)
	{
		bool flag = false;
		if (d.Length < 3)
		{
			return false;
		}
		PointF pointF = new PointF(d[d.Length - 1].X, d[d.Length - 1].Y);
		for (int i = 0; i < d.Length; i++)
		{
			PointF pointF2 = new PointF(d[i].X, d[i].Y);
			PointF pointF3;
			PointF pointF4;
			// Ordering the endpoints by X keeps p4.X - p3.X non-negative, so the cross-multiplied
			// comparison keeps its direction.
			if (pointF2.X > pointF.X)
			{
				pointF3 = pointF;
				pointF4 = pointF2;
			}
			else
			{
				pointF3 = pointF2;
				pointF4 = pointF;
			}
			if (pointF2.X < e.X == e.X <= pointF.X && (e.Y - pointF3.Y) * (pointF4.X - pointF3.X) < (pointF4.Y - pointF3.Y) * (e.X - pointF3.X))
			{
				flag = !flag;
			}
			pointF = pointF2;
		}
		return flag;
	}

	internal PolygonPath Clone()
	{
		return new PolygonPath(ToPoints());
	}

	internal int GetCount()
	{
		return vertices.Count;
	}

	internal Vertex2 this[int d]
	{
		get
		{
			if (0 > d || d >= GetCount())
			{
				throw new ArgumentOutOfRangeException(StringTable.Get(1247279453));
			}
			return vertices[d];
		}
		set
		{
			if (0 > d || d >= GetCount())
			{
				throw new ArgumentOutOfRangeException(StringTable.Get(1247279434));
			}
			vertices[d] = value;
		}
	}

	internal bool IsClockwise()
	{
		return GeometryUtil.IsClockwise(ToPoints());
	}

	internal int IndexOfMinX()
	{
		int result = 0;
		float num = float.MaxValue;
		float num2 = float.MaxValue;
		for (int i = 0; i < GetCount(); i++)
		{
			PointF pointF = this[i].GetPoint();
			// Ties on X go to the smaller Y, and exact ties keep the earlier index; an empty path
			// returns 0.
			if (!(pointF.X >= num) || (pointF.X == num && !(pointF.Y >= num2)))
			{
				num = pointF.X;
				num2 = pointF.Y;
				result = i;
			}
		}
		return result;
	}

	internal int IndexOfMaxX()
	{
		// The strict comparison keeps the first of equal maxima. An empty path returns 0, which is
		// not a valid index. IndexOfMinY and IndexOfMaxY work the same way.
		int result = 0;
		float num = float.MinValue;
		for (int i = 0; i < GetCount(); i++)
		{
			PointF pointF = this[i].GetPoint();
			if (!(pointF.X <= num))
			{
				num = pointF.X;
				result = i;
			}
		}
		return result;
	}

	internal int IndexOfMinY()
	{
		int result = 0;
		float num = float.MaxValue;
		for (int i = 0; i < GetCount(); i++)
		{
			PointF pointF = this[i].GetPoint();
			if (!(pointF.Y >= num))
			{
				num = pointF.Y;
				result = i;
			}
		}
		return result;
	}

	internal int IndexOfMaxY()
	{
		int result = 0;
		float num = float.MinValue;
		for (int i = 0; i < GetCount(); i++)
		{
			PointF pointF = this[i].GetPoint();
			if (!(pointF.Y <= num))
			{
				num = pointF.Y;
				result = i;
			}
		}
		return result;
	}
}
