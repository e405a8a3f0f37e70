/*
 * Keeps a clip region as a set of polygons and mirrors it in an SKPath (clipPath) plus its bounds.
 * Polygon vertices are long integers scaled by 10000. Constructors and the two reset methods seed
 * one rectangle or path outline, and the transform and translate methods move every vertex in
 * place. Each combining method appends a ClipEntry naming its operand and operation. Combine then
 * passes the current polygons and that last entry's paths to an Xm instance and rebuilds clipPath
 * from the result. The polygons list is the working shape, so after any change to it clipPath and
 * bounds must be rebuilt through RebuildPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using SkiaSharp;

internal sealed partial class pFs : MarshalByRefObject, IDisposable
{
    /// <summary>
    /// Holds the value the region was created or reset from: a RectangleF, an SKPath copy, or the
    /// boxed SKRect used by the parameterless constructor; the clone method picks its constructor
    /// by this type.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private object source;

    /// <summary>
    /// Spans -4194304 to 8388608 on each axis; scaled by 10000 the largest value is about 8.4e10,
    /// which fits easily in the long vertex coordinates.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SKRect infiniteBounds = new SKRect(-4194304f, -4194304f, 8388608f, 8388608f);

    /// <summary>
    /// The RectangleF constructor takes x, y, width and height, so this rectangle runs from
    /// -4194304 to 4194304 on each axis.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly RectangleF infiniteRectangle = new RectangleF(-4194304f, -4194304f, 8388608f, 8388608f);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SKRect infiniteRect = new SKRect(-4194304f, -4194304f, 8388608f, 8388608f);

    /// <summary>
    /// Owned by this instance: RebuildPath and the empty reset dispose the old path before
    /// replacing it, and Dispose releases it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SKPath clipPath;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SKRect bounds;

    /// <summary>
    /// Combine reads only the last entry's Paths. The clone copies the entry structs, but their
    /// Paths objects stay shared.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<ClipEntry> entries = new List<ClipEntry>();

    /// <summary>
    /// The working shape; every vertex is a coordinate times 10000, so 1.5 is stored as 15000.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Wm polygons = new Wm();

    /// <summary>
    /// Records one operand: its c kind, the original value, its polygons in scaled form, and the d
    /// operation used with it, which is d.None for the seeding entries.
    /// </summary>
    private struct ClipEntry
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public c Kind;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public object Source;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Wm Paths;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public d Operation;

        public ClipEntry(c kind)
            : this(kind, null, new Wm(), d.None)
        {
        }

        public ClipEntry(c kind, object source)
            : this(kind, source, new Wm(), d.None)
        {
        }

        public ClipEntry(c kind, object source, fm polygon)
            : this(kind, source, ToPaths(polygon), d.None)
        {
        }

        public ClipEntry(c kind, object source, Wm paths, d operation)
        {
            Kind = kind;
            Source = source;
            Paths = paths;
            Operation = operation;
        }
    }

    ~pFs()
    {
        Dispose(false);
    }

    /// <summary>
    /// Starts as one very large rectangle, so later combining operations act on an effectively
    /// unbounded region.
    /// </summary>
    public pFs()
    {
        source = infiniteBounds;
        fm polygon = ToPolygon(infiniteBounds);
        polygons.ImiFB(polygon);
        entries.Add(new ClipEntry(c.t, infiniteBounds, polygon));
        SKPathBuilder sKPathBuilder = new SKPathBuilder();
        try
        {
            sKPathBuilder.AddRect(infiniteBounds, SKPathDirection.Clockwise);
            clipPath = sKPathBuilder.Detach();
        }
        finally
        {
            ((IDisposable)sKPathBuilder)?.Dispose();
        }
        bounds = infiniteBounds;
    }

    public pFs(RectangleF rect)
    {
        SKRect sKRect = ToSkRect(rect);
        source = rect;
        fm polygon = ToPolygon(sKRect);
        polygons.ImiFB(polygon);
        entries.Add(new ClipEntry(c.d, rect, polygon));
        SKPathBuilder sKPathBuilder = new SKPathBuilder();
        try
        {
            sKPathBuilder.AddRect(sKRect, SKPathDirection.Clockwise);
            clipPath = sKPathBuilder.Detach();
        }
        finally
        {
            ((IDisposable)sKPathBuilder)?.Dispose();
        }
        bounds = sKRect;
    }

    /// <summary>
    /// Both source and clipPath are fresh copies of path, so the caller keeps its own path. Bounds
    /// come from the path itself, not from the scaled outline.
    /// </summary>
    public pFs(SKPath path)
    {
        SKPath sKPath = new SKPath(path);
        source = sKPath;
        clipPath = new SKPath(path);
        // Outline points from qy.c are scaled by 10000, the same as the rectangle polygons.
        fm polygon = ScaleOutline(qy.c(sKPath, true), 10000f);
        polygons.ImiFB(polygon);
        entries.Add(new ClipEntry(c.c, sKPath, polygon));
        bounds = clipPath.Bounds;
    }

    /// <summary>
    /// Builds a clone from source, then replaces its polygons with a vertex-by-vertex copy of this
    /// region's current polygons and rebuilds its path. The two instances then hold separate
    /// polygon lists.
    /// </summary>
    public pFs u21gSWJ8eughmTsC8ndB0SfgB()
    {
        pFs clone;
        if (source is RectangleF)
        {
            clone = new pFs((RectangleF)source);
        }
        else if (source is SKPath)
        {
            clone = new pFs((SKPath)source);
        }
        else
        {
            clone = new pFs();
        }
        clone.polygons = new Wm();
        for (int i = 0; i < polygons.O(); i++)
        {
            fm polygon = new fm();
            for (int j = 0; j < polygons[i].O(); j++)
            {
                polygon.ImiFB(polygons[i][j]);
            }
            clone.polygons.ImiFB(polygon);
        }
        clone.RebuildPath(clone.polygons);
        clone.entries = new List<ClipEntry>();
        foreach (ClipEntry item in entries)
        {
            clone.entries.Add(item);
        }
        // RebuildPath has already set the clone's bounds; this line overwrites them with the
        // original's bounds.
        clone.bounds = bounds;
        return clone;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only the managed SKPath is released, and only on the explicit Dispose call; the finalizer
    /// passes false and touches nothing.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            clipPath?.Dispose();
        }
    }

    /// <summary>
    /// Empties the region: entries and polygons are cleared and then hold one degenerate polygon of
    /// five points at the origin, and clipPath becomes a new empty path.
    /// </summary>
    public void k0IRmrjzFA05jSiHhq3VEjhH()
    {
        source = RectangleF.Empty;
        fm polygon = ToPolygon(SKRect.Empty);
        entries.Clear();
        polygons.c();
        polygons.ImiFB(polygon);
        entries.Add(new ClipEntry(c.a, RectangleF.Empty, polygon));
        clipPath?.Dispose();
        clipPath = new SKPath();
        bounds = SKRect.Empty;
    }

    /// <summary>
    /// Resets to the large rectangle, with the same single-entry, single-polygon state as the
    /// parameterless constructor.
    /// </summary>
    public void JMVa4YeXb7ekC()
    {
        source = infiniteRectangle;
        fm polygon = ToPolygon(infiniteRect);
        entries.Clear();
        polygons.c();
        polygons.ImiFB(polygon);
        entries.Add(new ClipEntry(c.t, infiniteRectangle, polygon));
        SKPathBuilder sKPathBuilder = new SKPathBuilder();
        try
        {
            sKPathBuilder.AddRect(infiniteRect, SKPathDirection.Clockwise);
            clipPath = sKPathBuilder.Detach();
        }
        finally
        {
            ((IDisposable)sKPathBuilder)?.Dispose();
        }
        bounds = clipPath.Bounds;
    }

    /// <summary>
    /// Applies the matrix to every stored vertex in place and rebuilds clipPath; entries and source
    /// are left unchanged.
    /// </summary>
    public void x7HjIy7lwSWqto(SKMatrix matrix)
    {
        foreach (fm item in polygons)
        {
            for (int i = 0; i < item.O(); i++)
            {
                im point = item[i];
                // Example: a translation with dx 2 moves a stored x of 15000 (1.5) to 35000 (3.5).
                TransformPoint(ref point, matrix);
                item[i] = point;
            }
        }
        RebuildPath(polygons);
    }

    public void FYEbHX3IClC51z2t5JWb(float dx, float dy)
    {
        SKMatrix translation = SKMatrix.CreateTranslation(dx, dy);
        x7HjIy7lwSWqto(translation);
    }

    /// <summary>
    /// The combining methods below all follow one pattern: append an entry for the operand with its
    /// d code, then call Combine with the matching Vm value.
    /// </summary>
    public void Q9IWNXy9dXbtZT1uZU4(RectangleF rect)
    {
        entries.Add(new ClipEntry(c.d, rect, ToPaths(ToPolygon(ToSkRect(rect))), d.d));
        Combine(Vm.d);
    }

    public void Smtjg6wTjvTsPRYoSXhQqHa94(pFs region)
    {
        // The operand region's polygons object itself, not a copy, is stored as both Source and
        // Paths.
        entries.Add(new ClipEntry(c.c, region.polygons, region.polygons, d.d));
        Combine(Vm.d);
    }

    public void b956yzzBe5ISD0hjzTP8rl(RectangleF rect)
    {
        entries.Add(new ClipEntry(c.d, rect, ToPaths(ToPolygon(ToSkRect(rect))), d.t));
        Combine(Vm.t);
    }

    public void GCZGvUgODGJgtkc6Cr3p77V7f1KOQ(pFs region)
    {
        entries.Add(new ClipEntry(c.c, region.polygons, region.polygons, d.t));
        Combine(Vm.t);
    }

    public void X8nfqkWxbCnPO(pFs region)
    {
        entries.Add(new ClipEntry(c.c, region.polygons, region.polygons, d.n));
        Combine(Vm.n);
    }

    public void PjVQuNDCqHXqX5EN0za(RectangleF rect)
    {
        entries.Add(new ClipEntry(c.d, rect, ToPaths(ToPolygon(ToSkRect(rect))), d.c));
        Combine(Vm.c);
    }

    public void G8dnPPYqbCnYuahboSG(pFs region)
    {
        entries.Add(new ClipEntry(c.c, region.polygons, region.polygons, d.c));
        Combine(Vm.c);
    }

    /// <summary>
    /// Runs the c operation with the operands reversed: a clone of region is the subject and this
    /// region is the clip. The clone's result polygons become this region's shape, and this
    /// region's entries are not updated.
    /// </summary>
    public void aWyVjK9C1IV974(pFs region)
    {
        pFs clone = region.u21gSWJ8eughmTsC8ndB0SfgB();
        clone.G8dnPPYqbCnYuahboSG(this);
        polygons = clone.polygons;
        // Disposing the clone releases only its clipPath, so the polygons taken from it stay
        // usable.
        clone.Dispose();
        RebuildPath(polygons);
    }

    /// <summary>
    /// Returns one PointF array per polygon, closed by repeating the first point. A polygon from
    /// ToPolygon already ends on its start, so its five vertices become six points.
    /// </summary>
    public ArrayList lIVkce0cOZX34CvOV()
    {
        ArrayList arrayList = new ArrayList();
        foreach (fm item in polygons)
        {
            PointF[] array = new PointF[item.O() + 1];
            for (int i = 0; i < item.O(); i++)
            {
                array[i] = ToPointF(item[i]);
            }
            array[array.Length - 1] = array[0];
            arrayList.Add(array);
        }
        return arrayList;
    }

    /// <summary>
    /// The subject is the current polygons and the clip is a fresh Wm holding the last entry's
    /// polygons, so that entry must be appended before this call.
    /// </summary>
    private void Combine(Vm operation)
    {
        Xm clipper = new Xm();
        Wm subjectPaths = polygons;
        Wm clipPaths = new Wm();
        foreach (fm item in entries[entries.Count - 1].Paths)
        {
            clipPaths.ImiFB(item);
        }
        clipper.Q(subjectPaths, Cm.Subject, true);
        clipper.Q(clipPaths, Cm.Clip, true);
        // polygons is the subject list, yet it is cleared after both Q calls and then receives the
        // result of a. If a returns false, polygons stays empty while clipPath and bounds keep the
        // previous shape.
        polygons.c();
        if (clipper.a(operation, polygons, qm.NonZero, qm.NonZero))
        {
            RebuildPath(polygons);
        }
    }

    /// <summary>
    /// Each polygon starts a new contour with MoveTo. Only the vertices stored in the polygon are
    /// drawn. The bounds follow the new path, and are empty when the path is empty.
    /// </summary>
    private void RebuildPath(Wm paths)
    {
        // The old clipPath is disposed only after every contour has been built, just before the
        // detached path replaces it.
        SKPathBuilder sKPathBuilder = new SKPathBuilder();
        try
        {
            foreach (fm item in paths)
            {
                // Vertex 0 opens the contour, and the loop then draws lines through vertices 1 to
                // O()-1.
                PointF pointF = ToPointF(item[0]);
                sKPathBuilder.MoveTo(pointF.X, pointF.Y);
                for (int i = 1; i < item.O(); i++)
                {
                    pointF = ToPointF(item[i]);
                    sKPathBuilder.LineTo(pointF.X, pointF.Y);
                }
            }
            clipPath?.Dispose();
            clipPath = sKPathBuilder.Detach();
        }
        finally
        {
            ((IDisposable)sKPathBuilder)?.Dispose();
        }
        bounds = clipPath.IsEmpty ? SKRect.Empty : clipPath.Bounds;
    }

    /// <summary>
    /// Vertices go left-top, right-top, right-bottom, left-bottom and back to left-top. Each
    /// coordinate is multiplied by 10000 and truncated toward zero by the long cast, so 0.5 becomes
    /// 5000.
    /// </summary>
    private static fm ToPolygon(SKRect rect)
    {
        fm polygon = new fm();
        polygon.ImiFB(new im((long)(rect.Left * 10000f), (long)(rect.Top * 10000f)));
        polygon.ImiFB(new im((long)(rect.Right * 10000f), (long)(rect.Top * 10000f)));
        polygon.ImiFB(new im((long)(rect.Right * 10000f), (long)(rect.Bottom * 10000f)));
        polygon.ImiFB(new im((long)(rect.Left * 10000f), (long)(rect.Bottom * 10000f)));
        polygon.ImiFB(new im((long)(rect.Left * 10000f), (long)(rect.Top * 10000f)));
        return polygon;
    }

    private static Wm ToPaths(fm polygon)
    {
        Wm paths = new Wm();
        paths.ImiFB(polygon);
        return paths;
    }

    private static SKRect ToSkRect(RectangleF rect)
    {
        return new SKRect(rect.Left, rect.Top, rect.Right, rect.Bottom);
    }

    /// <summary>
    /// Reverses the scaling, with d as X and v as Y, so a d of 15000 gives an X of 1.5.
    /// </summary>
    private static PointF ToPointF(im point)
    {
        return new PointF((float)point.d / 10000f, (float)point.v / 10000f);
    }

    /// <summary>
    /// Unlike ToPolygon, this appends no closing vertex; the point count comes from k().
    /// </summary>
    private static fm ScaleOutline(Sg outline, float scale)
    {
        fm polygon = new fm();
        for (int i = 0; i < outline.k(); i++)
        {
            polygon.ImiFB(new im((long)(outline[i].X * scale), (long)(outline[i].Y * scale)));
        }
        return polygon;
    }

    /// <summary>
    /// Applies only the affine part of the matrix (scale, skew and translation) and ignores the
    /// perspective terms. Coordinates are unscaled to floats, mapped, then rescaled and truncated.
    /// </summary>
    private static void TransformPoint(ref im point, SKMatrix matrix)
    {
        float x = (float)point.d / 10000f;
        float y = (float)point.v / 10000f;
        long newX = (long)((matrix.ScaleX * x + matrix.SkewX * y + matrix.TransX) * 10000f);
        long newY = (long)((matrix.SkewY * x + matrix.ScaleY * y + matrix.TransY) * 10000f);
        point = new im(newX, newY);
    }
}
