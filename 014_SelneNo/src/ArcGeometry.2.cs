using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Rendering;

internal sealed class ArcGeometry
{
    #region  Methods

    private static void ComputeArcStep(System.Drawing.PointF p, System.Drawing.PointF pc, bool largeArc, bool sweep, out float cosT, out float sinT, out int triangles)
    {
        cosT = ((p.X * pc.X) + (p.Y * pc.Y));
        sinT = ((p.X * pc.Y) - (p.Y * pc.X));
        if (cosT >= 0f)
        {
            if (largeArc)
            {
                triangles = 4;
            }
            else
            {
                triangles = 1;
                return;
            }
        }
        else
        {
            triangles = largeArc ? 3 : 2;
        }
        float angle = (float)Math.Atan2(sinT, cosT);
        if (sweep)
        {
            if (angle < 0f)
            {
                angle += (float)(2 * Math.PI);
            }
        }
        else if (angle > 0f)
        {
            angle -= (float)(2 * Math.PI);
        }

        angle /= triangles;
        cosT = (float)Math.Cos(angle);
        sinT = (float)Math.Sin(angle);
    }

    private static float ComputeHandleLength(float ed, float r)
    {
        float r2 = r * r;
        float h = 0;
        float v2 = (r2 + ed) / 2;
        if (v2 < 0)
            return h;
        float rest = r2 - v2;
        if (rest <= 0)
            return h;

        rest = (float)Math.Sqrt(rest);
        v2 = (float)Math.Sqrt(v2);
        h = 4 * (r - v2) / 3;
        if (h <= rest * 1e-6f)
            h = 0;
        else
            h = 4 * (r - v2) / rest / 3;
        return h;
    }

    internal static void AppendArc(System.Drawing.PointF imgA, System.Drawing.PointF imgB, System.Drawing.SizeF size, float angle, bool largeArc, bool sweep, GarmenixPathFigure figure)
    {
        int triangles;
        List<PointF> points = ComputeArcPoints(
            imgA.X, imgA.Y, size.Width, size.Height, angle, largeArc, sweep, imgB.X, imgB.Y, out triangles);
        if (triangles == -1)
        {
            figure.AddChild(new GarmenixPolyLineSegment(imgA, imgA));
        }
        else if (triangles == 0)
        {
            figure.AddChild(new GarmenixPolyLineSegment(imgA, imgB));
        }
        else
        {
            for (int i = 0; i < points.Count; i += 3)
            {
                BezierNode item = new BezierNode(
                    (i == 0) ? imgA : points[i - 1], points[i], points[i + 1], points[i + 2]);
                figure.AddChild(item);
            }
        }
    }
   
    private static bool CheckRadius(float a, float b, ref float c)
    {
        var isSignificant = c * c > a * b;
        if (isSignificant && c < 0)
            c = 0;
        return isSignificant;
    }

    private static List<PointF> ComputeArcPoints(
        float px, float py, float currentRadiiX, float currentRadiiY, float angle, bool largeArc, bool sweep, float cpx, float cpy, out int triangles)
    {
        triangles = -1;
        float halfDx = ((cpx - px) / 2f);
        float halfDy = ((cpy - py) / 2f);
        float distance = ((halfDx * halfDx) + (halfDy * halfDy));
        if (distance < 1E-12f)
            return null;

        if (!CheckRadius(distance, 1e-12f, ref currentRadiiX) || !CheckRadius(distance, 1e-12f, ref currentRadiiY))
        {
            triangles = 0;
            return null;
        }
            
        if (currentRadiiX == 0f || currentRadiiY == 0f)
        {
            triangles = 0;
            return null;
        }
        angle = ((-angle) * 0.017453292f);

        float cos = (float)Math.Cos(angle);
        float sin = (float)Math.Sin(angle);
        float temp = ((halfDx * cos) - (halfDy * sin));
        halfDy = ((halfDx * sin) + (halfDy * cos));
        halfDx = temp;

        halfDx /= currentRadiiX;
        halfDy /= currentRadiiY;
        distance = ((halfDx * halfDx) + (halfDy * halfDy));

        float centerX;
        float centerY;
        bool scaled = false;
        if (distance > 1f)
        {
            temp = (float)Math.Sqrt(distance);
            currentRadiiX *= temp;
            currentRadiiY *= temp;
            centerX = centerY = 0f;
            scaled = true;
            halfDx /= temp;
            halfDy /= temp;
        }
        else
        {
            temp = ((float)Math.Sqrt(((1f - distance) / distance)));
            if (largeArc != sweep)
            {
                centerX = -((temp * halfDy));
                centerY = (temp * halfDx);
            }
            else
            {
                centerX = (temp * halfDy);
                centerY = -((temp * halfDx));
            }
        }
        PointF a = new PointF(-halfDx - centerX, -halfDy - centerY);
        PointF pc = new PointF(halfDx - centerX, halfDy - centerY);
        Transform2D matrix = new Transform2D(cos * currentRadiiX, -sin * currentRadiiX, sin * currentRadiiY,
            cos * currentRadiiY, (cpx + px) / 2f, (cpy + py) / 2f);

        if (!scaled)
        {
            matrix.Translate(matrix.ScaleX * centerX +
                matrix.ShearX * centerY, matrix.ShearY * centerX +
                matrix.ScaleY * centerY, MatrixOrder.Append);
        }

        ComputeArcStep(a, pc, largeArc, sweep, out float stepCos, out var stepSin, out triangles);
        float handle = ComputeHandleLength(stepCos, 1f);
        if (!sweep)
            handle = -handle;
        float offsetX = -handle * a.Y;
        float offsetY = handle * a.X;
        List<PointF> collection = new List<PointF>();
        for (int i = 1; i < triangles; i++)
        {
            PointF next = new PointF((a.X * stepCos) - (a.Y * stepSin),
                (a.X * stepSin) + (a.Y * stepCos));
            float nextOffsetX = -handle * next.Y;
            float nextOffsetY = handle * next.X;
            collection.Add(matrix.TransformPoint(
                new PointF(a.X + offsetX, a.Y + offsetY)));
            collection.Add(matrix.TransformPoint(
                new PointF(next.X - nextOffsetX, next.Y - nextOffsetY)));
            collection.Add(matrix.TransformPoint(next));
            a = next;
            offsetX = nextOffsetX;
            offsetY = nextOffsetY;
        }
        float endOffsetX = -handle * pc.Y;
        float endOffsetY = handle * pc.X;
        collection.Add(matrix.TransformPoint(new PointF(a.X + offsetX, a.Y + offsetY)));
        collection.Add(matrix.TransformPoint(
                new PointF(pc.X - endOffsetX, pc.Y - endOffsetY)));
        collection.Add(new PointF(cpx, cpy));
        return collection;
    }

    internal static void SetRectangleControlPoints(RectangleF rect, PointF[] pt)
    {
        float p;
        float left;
        float factor = 0.2761424f;
        
        SizeF offset = new SizeF(rect.Width * factor, rect.Height * factor);
        PointF center = new PointF((rect.Left + rect.Right) / 2f, (rect.Top + rect.Bottom) / 2f);
        pt[12].X = left = p = rect.Left;
        pt[11].X = p = left;
        pt[1].X = p = left;
        pt[0].X = p;
        pt[7].X = p = rect.Right;
        pt[6].X = p;
        pt[5].X = p;
        pt[10].X = p = center.X - offset.Width;
        pt[2].X = p;
        pt[8].X = p = center.X + offset.Width;
        pt[4].X = p;
        pt[9].X = p = center.X;
        pt[3].X = p;
        pt[4].Y = p = rect.Top;
        pt[3].Y = p;
        pt[2].Y = p;
        pt[10].Y = p = rect.Bottom;
        pt[9].Y = p;
        pt[8].Y = p;
        pt[11].Y = p = center.Y + offset.Height;
        pt[7].Y = p;
        pt[1].Y = p = center.Y - offset.Height;
        pt[5].Y = p;
        pt[12].Y = p = center.Y;
        pt[0].Y = p;
        pt[6].Y = p;
    }
  
    internal static RectangleF ScaleRectangle(float dpiX, float dpiY, RectangleF rc)
    {
        return new RectangleF(dpiX * rc.Left / 96f, dpiY * rc.Top / 96f, dpiX * rc.Width / 96f,
            dpiY * rc.Height / 96f);
    }

    #endregion

}
