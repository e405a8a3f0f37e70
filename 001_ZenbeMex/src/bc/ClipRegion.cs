/*
 * Represents a clipping region as integer rings scaled by 10000, with an SKPath and cached bounds
 * derived from them and a log of the operations applied. Each constructor seeds a single ring from
 * the infinite extent, a rectangle or a path outline, and records it as the first Operation. Each
 * set operation appends an Operation that holds the other shape's rings and its mode, then Combine
 * merges that last entry with the current rings and rebuilds the path and bounds. Transform and
 * Complement replace the rings directly, then rebuild the path in the same way.
 */
using bc;
using co;
using d;
using f;
using SkiaSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

namespace bc;

internal sealed partial class ClipRegion : MarshalByRefObject, IDisposable
{
	/// <summary>
	/// One logged step: what kind of shape it was, the value passed in, its rings and the combine
	/// mode. The shorter constructors start from a new Le and use a.None as the mode.
	/// </summary>
	private struct Operation
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public c Kind;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public object Source;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public Le Polygons;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public a Mode;

		public Operation(c kind)
			: this(kind, (object)null, new Le(), a.None)
		{
		}

		public Operation(c kind, object source)
			: this(kind, source, new Le(), a.None)
		{
		}

		public Operation(c kind, object source, ue polygon)
			: this(kind, source, polygon, a.None)
		{
		}

		public Operation(c kind, object source, Le polygons, a mode)
		{
			Kind = kind;
			Source = source;
			Polygons = polygons;
			Mode = mode;
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly SKRect InfiniteBounds = new SKRect(-4.194304E+06f, -4.194304E+06f, 8.388608E+06f, 8.388608E+06f);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly RectangleF InfiniteRectangle = new RectangleF(-4.194304E+06f, -4.194304E+06f, 8.388608E+06f, 8.388608E+06f);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly SKRect InfiniteSkRect = new SKRect(-4.194304E+06f, -4.194304E+06f, 8.388608E+06f, 8.388608E+06f);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object source;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SKPath path;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SKRect bounds;

	/// <summary>
	/// Combine reads only the last entry, so each set operation must append its entry before
	/// calling it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<Operation> operations = new List<Operation>();

	/// <summary>
	/// Coordinates are stored in units of 1/10000. The path and bounds fields are always rebuilt
	/// from this collection.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Le polygons = new Le();

	public ClipRegion()
	{
		source = InfiniteBounds;
		ue ueVar = ToPolygon(InfiniteBounds);
		polygons.he1RIf(ueVar);
		operations.Add(new Operation(c.Infinite, InfiniteBounds, ueVar));
		path = new SKPath();
		path.AddRect(InfiniteBounds);
		bounds = InfiniteBounds;
	}

	public ClipRegion(RectangleF rect)
	{
		SKRect sKRect = ToSkRect(rect);
		source = rect;
		ue ueVar = ToPolygon(sKRect);
		polygons.he1RIf(ueVar);
		operations.Add(new Operation(c.Rectangle, rect, ueVar));
		path = new SKPath();
		path.AddRect(sKRect);
		bounds = sKRect;
	}

	public ClipRegion(SKPath outline)
	{
		// The outline is copied twice, so source and path are separate objects and disposing path
		// leaves source intact.
		SKPath sKPath = new SKPath(outline);
		source = sKPath;
		path = new SKPath(outline);
		// The points that zj.c returns for the copy are multiplied by 10000 and truncated to long.
		// For example, 2.5 becomes 25000.
		ue ueVar = ScalePoints(zj.c(sKPath, true), 10000f);
		polygons.he1RIf(ueVar);
		operations.Add(new Operation(c.Path, sKPath, ueVar));
		bounds = path.Bounds;
	}

	~ClipRegion()
	{
		Dispose(disposing: false);
	}

	public ClipRegion Clone()
	{
		ClipRegion region;
		if (source is RectangleF)
		{
			region = new ClipRegion((RectangleF)source);
		}
		else if (source is SKPath)
		{
			region = new ClipRegion((SKPath)source);
		}
		else
		{
			region = new ClipRegion();
		}
		// The constructor call only restores source. The rings are then replaced by per-element
		// copies of this region's rings, so the clone reflects every combine and transform applied
		// so far.
		region.polygons = new Le();
		for (int i = 0; i < polygons.i(); i++)
		{
			ue ueVar = new ue();
			for (int j = 0; j < polygons[i].i(); j++)
			{
				ueVar.he1RIf(polygons[i][j]);
			}
			region.polygons.he1RIf(ueVar);
		}
		region.RebuildPath(region.polygons);
		// The operations list is new, so appending to one region's list does not change the
		// other's.
		region.operations = new List<Operation>();
		foreach (Operation item in operations)
		{
			region.operations.Add(item);
		}
		region.bounds = bounds;
		return region;
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// A finalizer call passes false, so path is released only through an explicit Dispose.
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (disposing)
		{
			path?.Dispose();
		}
	}

	public void MakeEmpty()
	{
		source = RectangleF.Empty;
		ue ueVar = ToPolygon(SKRect.Empty);
		// The log is reset to a single Empty entry, matching the single ring built from
		// SKRect.Empty.
		operations.Clear();
		polygons.c();
		polygons.he1RIf(ueVar);
		operations.Add(new Operation(c.Empty, RectangleF.Empty, ueVar));
		path?.Dispose();
		path = new SKPath();
		bounds = SKRect.Empty;
	}

	public void MakeInfinite()
	{
		source = InfiniteRectangle;
		ue ueVar = ToPolygon(InfiniteSkRect);
		operations.Clear();
		polygons.c();
		polygons.he1RIf(ueVar);
		operations.Add(new Operation(c.Infinite, InfiniteRectangle, ueVar));
		path?.Dispose();
		path = new SKPath();
		path.AddRect(InfiniteSkRect);
		bounds = path.Bounds;
	}

	public void Transform(SKMatrix matrix)
	{
		foreach (ue item in polygons)
		{
			for (int i = 0; i < item.i(); i++)
			{
				te point = item[i];
				TransformPoint(ref point, matrix);
				item[i] = point;
			}
		}
		RebuildPath(polygons);
		// An empty path reports SKRect.Empty as its bounds rather than whatever path.Bounds would
		// give.
		bounds = path.IsEmpty ? SKRect.Empty : path.Bounds;
	}

	public void Translate(float dx, float dy)
	{
		SKMatrix matrix = SKMatrix.CreateTranslation(dx, dy);
		Transform(matrix);
	}

	public void Intersect(RectangleF rect)
	{
		operations.Add(new Operation(c.Rectangle, rect, ToPolygon(ToSkRect(rect)), a.Intersect));
		Combine(ie.Intersection);
	}

	public void Intersect(ClipRegion other)
	{
		// The entry refers to the other region's collection itself, not a copy. Combine then
		// copies its items into a fresh clip collection.
		operations.Add(new Operation(c.Path, other.polygons, other.polygons, a.Intersect));
		Combine(ie.Intersection);
	}

	public void Union(RectangleF rect)
	{
		operations.Add(new Operation(c.Rectangle, rect, ToPolygon(ToSkRect(rect)), a.Union));
		Combine(ie.Union);
	}

	public void Union(ClipRegion other)
	{
		operations.Add(new Operation(c.Path, other.polygons, other.polygons, a.Union));
		Combine(ie.Union);
	}

	public void Xor(ClipRegion other)
	{
		operations.Add(new Operation(c.Path, other.polygons, other.polygons, a.Xor));
		Combine(ie.Xor);
	}

	public void Exclude(RectangleF rect)
	{
		operations.Add(new Operation(c.Rectangle, rect, ToPolygon(ToSkRect(rect)), a.Exclude));
		Combine(ie.Difference);
	}

	public void Exclude(ClipRegion other)
	{
		operations.Add(new Operation(c.Path, other.polygons, other.polygons, a.Exclude));
		Combine(ie.Difference);
	}

	public void Complement(ClipRegion other)
	{
		// The result is other minus this region, and it replaces this region's rings. No Operation
		// is logged for this step.
		ClipRegion region = other.Clone();
		region.Exclude(this);
		polygons = region.polygons;
		RebuildPath(polygons);
		if (path.IsEmpty)
		{
			bounds = SKRect.Empty;
		}
		else
		{
			bounds = path.Bounds;
		}
	}

	public ArrayList GetPolygons()
	{
		ArrayList arrayList = new ArrayList();
		foreach (ue item in polygons)
		{
			PointF[] array = new PointF[item.i() + 1];
			for (int i = 0; i < item.i(); i++)
			{
				array[i] = ToPointF(item[i]);
			}
			// The first point is repeated at the end, so a stored ring of n points yields an array
			// of n+1.
			array[array.Length - 1] = array[0];
			arrayList.Add(array);
		}
		return arrayList;
	}

	private void Combine(ie clipType)
	{
		ke clipper = new ke();
		// The subject is the live polygons collection itself, and it also receives the result.
		Le subject = polygons;
		Le clip = new Le();
		foreach (ue item in operations[operations.Count - 1].Polygons)
		{
			clip.he1RIf(item);
		}
		clipper.F(subject, Ke.Subject, true);
		clipper.F(clip, Ke.Clip, true);
		polygons.c();
		// If G returns false, path and bounds are left as they were, even though polygons.c() has
		// already been called.
		if (clipper.G(clipType, polygons, He.NonZero, He.NonZero))
		{
			RebuildPath(polygons);
			if (path.IsEmpty)
			{
				bounds = SKRect.Empty;
			}
			else
			{
				bounds = path.Bounds;
			}
		}
	}

	private void RebuildPath(Le source)
	{
		path?.Dispose();
		path = new SKPath();
		foreach (ue item in source)
		{
			// Each ring becomes a MoveTo and a series of LineTo calls, with no Close call. Only a
			// ring whose last point repeats its first, as in ToPolygon's rings, ends where it
			// started.
			PointF pointF = ToPointF(item[0]);
			path.MoveTo(pointF.X, pointF.Y);
			for (int i = 1; i < item.i(); i++)
			{
				pointF = ToPointF(item[i]);
				path.LineTo(pointF.X, pointF.Y);
			}
		}
	}

	private static ue ToPolygon(SKRect rect)
	{
		ue ueVar = new ue();
		// Corners go top-left, top-right, bottom-right, bottom-left, then back to top-left. For
		// example, a Left of 1.5 gives 15000.
		ueVar.he1RIf(new te((long)(rect.Left * 10000f), (long)(rect.Top * 10000f)));
		ueVar.he1RIf(new te((long)(rect.Right * 10000f), (long)(rect.Top * 10000f)));
		ueVar.he1RIf(new te((long)(rect.Right * 10000f), (long)(rect.Bottom * 10000f)));
		ueVar.he1RIf(new te((long)(rect.Left * 10000f), (long)(rect.Bottom * 10000f)));
		ueVar.he1RIf(new te((long)(rect.Left * 10000f), (long)(rect.Top * 10000f)));
		return ueVar;
	}

	private static SKRect ToSkRect(RectangleF rect)
	{
		return new SKRect(rect.Left, rect.Top, rect.Right, rect.Bottom);
	}

	private static PointF ToPointF(te point)
	{
		// This reverses the scaling: 15000 becomes 1.5.
		return new PointF(point.a / 10000f, point.b / 10000f);
	}

	private static ue ScalePoints(Af points, float scale)
	{
		ue ueVar = new ue();
		for (int i = 0; i < points.M(); i++)
		{
			ueVar.he1RIf(new te((long)(points[i].X * scale), (long)(points[i].Y * scale)));
		}
		return ueVar;
	}

	private static void TransformPoint(ref te point, SKMatrix matrix)
	{
		// The point is unscaled, mapped as x' = ScaleX·x + SkewX·y + TransX and y' = SkewY·x +
		// ScaleY·y + TransY, then rescaled and truncated. For example, a translation by 2 takes
		// 15000 to 1.5, then 3.5, then 35000.
		float num = point.a / 10000f;
		float num2 = point.b / 10000f;
		long num3 = (long)((matrix.ScaleX * num + matrix.SkewX * num2 + matrix.TransX) * 10000f);
		long num4 = (long)((matrix.SkewY * num + matrix.ScaleY * num2 + matrix.TransY) * 10000f);
		point = new te(num3, num4);
	}
}
