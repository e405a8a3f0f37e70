using System.Collections.Generic;
using SelneNo.FileFormats.Cdr.Types;
#if NET10_0_OR_GREATER
#nullable enable
#endif

internal sealed class CdrPath
{
    private readonly List<BrushOperationBase> _segments = new List<BrushOperationBase>();

    public CdrPath()
    {
        
    }

    public List<BrushOperationBase> GetSegments()
    {
        return this._segments;
    }

    /// <param name="points"></param>
    /// <param name="tags"></param>
    /// <returns></returns>
    internal static CdrPath BuildFromPoints(PointD[] points, byte[] tags)
    {
        CdrPath curve = new CdrPath();
        List<PointD> list_3P = new List<PointD>();

        for (var i = 0; i < points.Length; i++)
        {
            var tag = tags[i];
            bool close = (tag & 8) != 0;
            if ((tag & 0x40) == 0 && (tag & 0x80) == 0)
            {
                if (close)
                {
                    curve.AddClose();
                }

                list_3P.Clear();
                BrushOperationBase? last_segment = curve.GetSegments().Count > 0 ? curve.GetSegments()[curve.GetSegments().Count - 1] : null;
                if (last_segment is BrushOperation)
                {
                    last_segment.SetPosition(points[i]);
                }
                else
                {
                    curve.AddLine(points[i]);
                }
            }
            else if ((tag & 0x40) != 0 && (tag & 0x80) == 0)
            {
                list_3P.Clear();
                curve.AddMove(points[i]);
                if (close)
                {
                    curve.AddClose();
                }
            }
            else if ((tag & 0x40) == 0 && (tag & 0x80) != 0)
            {
                if (list_3P.Count >= 2)
                {
                    curve.AddCubic(list_3P[0], list_3P[1], points[i]);
                }
                else
                {
                    curve.AddMove(points[i]);
                }

                if (close)
                {
                    curve.AddClose();
                }

                list_3P.Clear();
            }
            else if ((tag & 0x40) != 0 && (tag & 0x80) != 0)
            {
                list_3P.Add(points[i]);
            }
        }

        return curve;
    }

    /// <param name="curve"></param>
    /// <returns></returns>
    internal static CdrPath Clone(CdrPath curve)
    {
        CdrPath clonedCurve = new CdrPath();

        foreach (BrushOperationBase currentSegment in curve.GetSegments())
        {
            BrushOperationBase clonedSegment = currentSegment.Clone();

            clonedCurve._segments.Add(clonedSegment);
        }

        return clonedCurve;
    }

    internal void AddLine(PointD pt)
    {
        List<BrushOperationBase> segments = this.GetSegments();
        BrushOperation line = new BrushOperation();
        line.SetPosition(pt);
        segments.Add(line);
    }

    internal void AddMove(PointD pt)
    {
        List<BrushOperationBase> segments = this.GetSegments();
        CloneableNode line = new CloneableNode();
        line.SetPosition(pt);
        segments.Add(line);
    }

    internal void AddClose()
    {
        this.GetSegments().Add(new NoOpVisitor());
    }

    /// <param name="pt1"></param>
    /// <param name="pt2"></param>
    /// <param name="pt3"></param>
    internal void AddCubic(PointD pt1, PointD pt2, PointD pt3)
    {
        List<BrushOperationBase> segments = this.GetSegments();
        PointPairShape line = new PointPairShape();
        line.SetPosition(pt1);
        line.SetFirstPoint(pt2);
        line.SetSecondPoint(pt3);
        segments.Add(line);
    }

    internal void AddQuad(PointD pt1, PointD pt2)
    {
        List<BrushOperationBase> segments = this.GetSegments();
        CdrPointShape arc = new CdrPointShape();
        arc.SetPosition(pt1);
        arc.SetPoint(pt2);
        segments.Add(arc);
    }

    internal void AddPoly(PointD[] pts, int seg_type)
    {
        CdrPath curve = this;
        List<BrushOperationBase> segments = curve._segments;
        PolylineObject segment = new PolylineObject();
        segment.SetFlags(seg_type);
        segment.SetPoints(pts);
        segments.Add(segment);
    }

    internal void AppendSegments(CdrPath curve)
    {
        foreach (BrushOperationBase segment in curve.GetSegments())
        {
            _segments.Add(segment.Clone());
        }
    }

    internal void Render(TransformMatrix matrix)
    {
        foreach (BrushOperationBase segment in GetSegments())
        {
            segment.ApplyRecord(matrix);
        }
    }
}
