/*
 * Turns a path into a stroke outline from a scale, whose half goes to the outliner, an extent and
 * styles for both ends. Offset first lets PrepareGeometry shorten two-point straight runs when a
 * left or right end geometry carries a negative offset. It then walks the prepared path segment by
 * segment, feeds each segment to a PathOutliner and finally has it copy the outline into the
 * target. PrepareGeometry also sets capCoversSegment, which is passed to the outliner, so it must
 * run before that object is built.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Builds the outline of a path with start and end caps.
/// </summary>
internal sealed class GeoOffsetOperation
{
    // Fields
    private float scale;
    private float extent;
    private CapStyle startCap;
    private JoinStyle endCap;
    private bool isClosed;
    /// <summary>
    /// Set by PrepareGeometry when a negative end offset is at least as long as the segment it
    /// would shorten.
    /// </summary>
    private bool capCoversSegment;
    private PathGeometry2 leftGeometry;
    private PathGeometry2 rightGeometry;

    // Methods
    public CapStyle GetStartCap()
    {
        return this.startCap;
    }

    public void SetStartCap(CapStyle value)
    {
        this.startCap = value;
    }

    public PathGeometry2 GetLeftGeometry()
    {
        return this.leftGeometry;
    }

    public void SetLeftGeometry(PathGeometry2 value)
    {
        this.leftGeometry = value;
    }

    public PathGeometry2 GetRightGeometry()
    {
        return this.rightGeometry;
    }

    public void SetRightGeometry(PathGeometry2 value)
    {
        this.rightGeometry = value;
    }

    public JoinStyle GetEndCap()
    {
        return this.endCap;
    }

    public void SetEndCap(JoinStyle value)
    {
        this.endCap = value;
    }

    public bool IsClosed()
    {
        return this.isClosed;
    }

    public void SetIsClosed(bool value)
    {
        this.isClosed = value;
    }

    // Instance constructors
    public GeoOffsetOperation()
    {
        // With scale 1 the outliner receives a half-scale of 0.5; extent starts at 4.
        this.scale = 1;
        this.extent = 4;
        this.startCap = default(CapStyle);
        this.endCap = default(JoinStyle);
        this.isClosed = false;
    }

    public void SetExtent(float value)
    {
        this.extent = value;
    }

    public void SetScale(float value)
    {
        this.scale = value;
    }
    public void Offset(PathGeometry2 source, PathGeometry2 target)
    {
        PathOutliner outliner;

        float halfScale = this.scale*0.5f;
        // A zero or negative scale produces no outline and leaves the target untouched.
        if (halfScale <= 0)
            return;
        PathGeometry2 prepared = this.PrepareGeometry(source);

        outliner = new PathOutliner(
            prepared,halfScale,this.extent,
            GetStartCap(),GetLeftGeometry(),GetRightGeometry(),scale,GetEndCap(),this.capCoversSegment);

        PathGeometry2.CurveWalker walker=new PathGeometry2.CurveWalker(prepared,false);
        // Keeps the kind of the most recent drawing segment; MoveTo and Close leave it unchanged,
        // so EndStroke and CopyOutlineTo learn whether the path ended on a straight line.
        SegmentKind lastKind=SegmentKind.MoveTo;

        // Sized for a cubic: MoveTo reads points[0], and the drawing segments read from points[1]
        // up to points[3].
        Vector22[] points=new Vector22[4];
        bool done=false;
        while (!done)
        {
            switch (walker.blzx(points, false))
            {
                case SegmentKind.MoveTo:
                    outliner.BeginStroke(points[0]);
                    break;
                case SegmentKind.LineTo:
                    outliner.LineTo(points[1]);
                    lastKind=SegmentKind.LineTo;
                    break;
                case SegmentKind.QuadTo:
                    outliner.AddSegment(points[1],points[2]);
                    lastKind=SegmentKind.QuadTo;
                    break;
                case SegmentKind.CubicTo:
                    outliner.AddCornerSegment(points[1],points[2],points[3]);
                    lastKind=SegmentKind.CubicTo;
                    break;
                case SegmentKind.Close:
                    outliner.EndStroke(lastKind==SegmentKind.LineTo);
                    break;
                case SegmentKind.End:
                    done=true;
                    break;
                default:
                    // Any segment kind other than the six handled ones stops the walk with an
                    // exception.
                    throw new InvalidOperationException(ResourceStrings2.GetString(-923577876));
            }
        }
        outliner.CopyOutlineTo(target,lastKind==SegmentKind.LineTo);
        if (this.isClosed)
            throw new NotSupportedException();
        if (source.blxb())
            throw new NotSupportedException();
    }
    /// <summary>
    /// Moves point along the line from origin through it by distance, outward when positive and
    /// back toward origin when negative. Origin (0,0), point (10,0) and distance -3 give angle 0
    /// and a new point of (7,0).
    /// </summary>
    private static void ExtendPoint(Vector22 origin, ref Vector22 point, float distance)
    {
        double angle = Math.Atan2(point.cdku - origin.cdku,point.cdkt-origin.cdkt);
        point.cdkt+=(float)Math.Cos(angle)*distance;
        point.cdku+=(float)Math.Sin(angle)*distance;
    }
    /// <summary>
    /// Groups points into runs that each start at a MoveTo, pairing the n-th segment kind from the
    /// enumerator with the n-th point; it stops at End or when the points run out.
    /// </summary>
    private static List<List<Vector22>> SplitIntoSeries(PathGeometry2 geometry)
    {
        List<List<Vector22>> result = new List<List<Vector22>>();
        int num = 0;
        PathGeometry2.PathEnumerator enumerator = new PathGeometry2.PathEnumerator(geometry);
        List<Vector22> series1 = new List<Vector22>();
        for (SegmentKind kind=enumerator.blzf();kind!=SegmentKind.End && num<geometry.blwx().Length; num++)
        {
            if (kind==SegmentKind.MoveTo && series1.Count>0)
            {
                result.Add(series1);
                series1 = new List<Vector22>();
            }
            series1.Add(geometry.blwx()[num]);
            kind = enumerator.blzf();
        }

        if (series1.Count>0)
        {
            result.Add(series1);
        }

        return result;
    }
    /// <summary>
    /// Acts only when a left or right end geometry is set and the geometry is of type Lines. It
    /// returns the input unchanged as soon as any run has other than two points, so a partly built
    /// result is dropped.
    /// </summary>
    private PathGeometry2 PrepareGeometry(PathGeometry2 geometry)
    {
        this.capCoversSegment = false;
        if (this.GetLeftGeometry()==null && this.GetRightGeometry()==null || geometry.blwq()!=GeometryType.Lines)
        {
            return geometry;
        }
        List<List<Vector22>> seriesList = SplitIntoSeries(geometry);
        if (seriesList.Count==0)
        {
            return geometry;
        }
        PathGeometry2 result = new PathGeometry2();
        foreach (List<Vector22> item in seriesList)
        {
            if (item.Count!=2)
            {
                return geometry;
            }
            Vector22 start = item[0];
            Vector22 end = item[1];
            if (this.GetRightGeometry()!=null)
            {
                // Only a negative offset changes the segment: end is pulled toward start by its
                // size, so start (0,0), end (10,0) and offset -2 give end (8,0).
                float rightOffset=this.GetRightGeometry().blxo().dgmp*this.scale;
                if (rightOffset<0f)
                {
                    // When the offset would use up the whole segment and geometry.blww() returns
                    // 2, the segment is kept as is and the cap is flagged to cover it.
                    if (Math.Abs(rightOffset)>=Vector22.cdkz(start,end) && geometry.blww()==2)
                    {
                        this.capCoversSegment=true;
                        return geometry;
                    }
                    if (geometry.blww()>2)
                    {
                        // Adding 1/4096 shortens the pull slightly, so -2 becomes about -1.99976.
                        rightOffset+=0.000244140625f;
                    }
                    ExtendPoint(start,ref end,rightOffset);
                }
            }
            if (this.GetLeftGeometry()!=null)
            {
                // Mirrors the right-hand case, pulling start toward end instead.
                float leftOffset=this.GetLeftGeometry().blxo().dgmp*this.scale;
                if (leftOffset<0f)
                {
                    if (Math.Abs(leftOffset)>=Vector22.cdkz(start,end) && geometry.blww()==2)
                    {
                        this.capCoversSegment=true;
                        return geometry;
                    }
                    if (geometry.blww()>2)
                    {
                        leftOffset+=0.000244140625f;
                    }
                    ExtendPoint(end,ref start,leftOffset);
                }
            }
            result.blxj(start.cdkt,start.cdku);
            result.blxk(end.cdkt,end.cdku);
        }
        return result;
    }
}
