/*
 * Holds a composite IGES entity's head, visibility flag, child list and tail element, and turns
 * the tail's curves into triangles. CreateDrawables joins the polyline drawables of every curve
 * child of the tail into one closed point ring, triangulates it with PolygonTriangulator2, and
 * wraps each triangle in a Polygon. GetChildren exposes the tail followed by the child list.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class IgesCompositeEntity : ContentBlock, hcy, IChildProvider, IIgesDrawableSource, DrawableBase
{
    private IMeshElement m_head;
    private bool m_visible;
    private List<IMeshElement> m_children;
    private IMeshElement m_tail;

    public IMeshElement GetHead()
    {
        return m_head;
    }

    private void SetHead(IMeshElement value)
    {
        m_head = value;
    }

    public bool IsVisible()
    {
        return m_visible;
    }

    private void SetVisible(bool value)
    {
        m_visible = value;
    }

    public List<IMeshElement> GetChildren2()
    {
        return m_children;
    }

    private void SetChildren(List<IMeshElement> value)
    {
        m_children = value;
    }

    public IMeshElement GetTail()
    {
        return m_tail;
    }

    private void SetTail(IMeshElement value)
    {
        m_tail = value;
    }


    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        return 0;
    }

    /// <summary>
    /// The tail comes first, then the child list; null parts are left out, so the result may be
    /// empty but is never null.
    /// </summary>
    public IMeshElement[] GetChildren()
    {
        List<IMeshElement> children = new List<IMeshElement>();
        if (GetTail() != null)
        {
            children.Add(GetTail());
        }
        if (GetChildren2() != null)
        {
            children.AddRange(GetChildren2());
        }
        return children.ToArray();
    }

    public IIgesDrawable[] CreateDrawables(IDrawableProperties properties)
    {
        List<IIgesDrawable> polygons = new List<IIgesDrawable>();

        // With no tail the result is an empty array. With a tail, any failure below, such as a
        // failed cast or an empty point list, returns null instead.
        if (GetTail() != null)
        {
            try
            {
                var composite = (SlotIndexer)((SegmentLinkHolder)GetTail()).Tertiary();
                List<Point3D> pointsCurve = new List<Point3D>();
                foreach (var curve in composite.GetChildren())
                {
                    IIgesDrawable[] drawables = ((PolylineCreator)curve).CreateDrawables(properties);
                    foreach (var u in drawables)
                    {
                        // Joined pieces that share an endpoint are not duplicated: if piece A ends
                        // at p2 and piece B runs p2, q1, then B's first point is dropped and the
                        // ring reads p0, p1, p2, q1.
                        List<Point3D> subPoints = new List<Point3D>(u.AllPoints);
                        var first = subPoints[0];
                        if (pointsCurve.Count > 0 && IsEqual(pointsCurve[pointsCurve.Count - 1], first))
                        {
                            subPoints.RemoveAt(0);
                        }
                        pointsCurve.AddRange(subPoints);
                    }
                }
                // A closing point that repeats the first point is dropped, so the triangulator
                // receives each vertex once.
                if (IsEqual(pointsCurve[pointsCurve.Count - 1], pointsCurve[0]))
                {
                    pointsCurve.RemoveAt(pointsCurve.Count - 1);
                }

                List<Vector3D2> vertices = new List<Vector3D2>();
                foreach (var u in pointsCurve)
                {
                    vertices.Add(new Vector3D2(u.X, u.Y, u.Z));
                }
                PolygonTriangulator2 triangulator = new PolygonTriangulator2();
                triangulator.Triangulate(vertices, null, null);

                var meshPoints = triangulator.GetResultPoints();

                // Result points are read in groups of three, one triangle per group. A count that
                // is not divisible by three throws inside the try, and the method returns null.
                for (int i = 0; i < meshPoints.Count; i+=3)
                {
                    polygons.Add(new Polygon(properties, new Point3D[]
                    {
                        new Point3D(meshPoints[i].GetX(), meshPoints[i].GetY(), meshPoints[i].GetZ()),
                        new Point3D(meshPoints[i+1].GetX(), meshPoints[i+1].GetY(), meshPoints[i+1].GetZ()),
                        new Point3D(meshPoints[i+2].GetX(), meshPoints[i+2].GetY(), meshPoints[i+2].GetZ())
                    }));
                }
            }
            catch
            {
                return null;
            }
        }
        return polygons.ToArray();
    }
    private bool IsEqual(Point3D p1, Point3D p2)
    {
        // Points match when every coordinate differs by strictly less than 0.0001: (0,0,0) and
        // (0.00005,0,0) match, but a difference of exactly 0.0001 on any axis does not.
        double eps = 0.0001;
        if (Math.Abs(p1.X - p2.X) < eps)
        {
            if (Math.Abs(p1.Y - p2.Y) < eps)
            {
                if (Math.Abs(p1.Z - p2.Z) < eps)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
