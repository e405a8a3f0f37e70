/*
 * Computes the 2D bounding box of a CF2 image from the tessellated points of every flattened
 * element, widening the image's declared extents. All of the work happens in the constructor, and
 * the min and max points are then only read through the getters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Security.Policy;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Xml.Linq;
using System.Security;
using System.Security.Cryptography;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadEntities;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.CF2;


internal sealed class BoundingBox6
{
    private Cad3DPoint minPoint;
    private Cad3DPoint maxPoint;

    public BoundingBox6(CF2Image image)
    {
        var renderers = Cf2ImageRenderer.FlattenElements(image);
        List<Vector3D2> points = new List<Vector3D2>();
        foreach (var renderer in renderers)
        {
            points.AddRange(renderer.BuildPoints(image));
        }

        // An image with no points gets a degenerate box at the origin, and its declared extents
        // are ignored.
        if (points.Count == 0)
        {
            SetMinPoint(new Cad3DPoint(0, 0));
            SetMaxPoint(new Cad3DPoint(0, 0));
        }
        else
        {
            // A missing extent falls back to the opposite float limit, so the first point replaces
            // it in the Min/Max loop below.
            var lower = image.Extents.Min ?? new ZenviNor.PointF(float.MaxValue, float.MaxValue);
            var upper = image.Extents.Max ?? new ZenviNor.PointF(float.MinValue, float.MinValue);
            SetMinPoint(new Cad3DPoint(lower.X, lower.Y));
            SetMaxPoint(new Cad3DPoint(upper.X, upper.Y));
            // Each point can only widen the box: extents (0,0)-(10,10) and a point (12,-3) give
            // (0,-3)-(12,10).
            foreach (var point in points)
            {
                GetMinPoint().X = Math.Min(GetMinPoint().X, point.GetX());
                GetMinPoint().Y = Math.Min(GetMinPoint().Y, point.GetY());
                GetMaxPoint().X = Math.Max(GetMaxPoint().X, point.GetX());
                GetMaxPoint().Y = Math.Max(GetMaxPoint().Y, point.GetY());
            }
        }
    }

    public Cad3DPoint GetMinPoint()
    {
        BoundingBox6 self = this;
        return self.minPoint;
    }

    private void SetMinPoint(Cad3DPoint point)
    {
        minPoint = point;
    }

    public Cad3DPoint GetMaxPoint()
    {
        BoundingBox6 self = this;
        return self.maxPoint;
    }

    private void SetMaxPoint(Cad3DPoint point)
    {
        maxPoint = point;
    }
}
