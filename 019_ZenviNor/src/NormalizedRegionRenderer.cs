/*
 * Normalizes every surface's points against a pixel region, then queues rendering of that region.
 * Render turns the region into fractions of the target's width and height. Each surface then
 * replaces its points with coordinates clamped to 0..1 inside that fractional rectangle. Only
 * afterwards does an action reach Enqueue. The two nested closure classes carry the renderer and
 * the region into the delegates given to ForEachSurface and Enqueue.
 */
using System;
using System.Collections.Generic;

internal sealed partial class NormalizedRegionRenderer : RenderBase
{
    public NormalizedRegionRenderer(RenderTarget target)

        : base(target)
    {
    }

    public void Render(ZenviNor.Rectangle region)
    {
        RenderClosure closure = new RenderClosure();
        closure.owner = this;
        closure.region = region;
        // Projection runs here, before the action is queued, so the surfaces already hold
        // normalized points by the time the queued render is reached.
        ProjectRegion(closure.region);
        Enqueue(new DelegateAction(closure.Invoke));
    }

    private void ProjectRegion(ZenviNor.Rectangle region)
    {
        ProjectionClosure closure = new ProjectionClosure();
        closure.owner = this;
        closure.normalizedRegion = ToNormalizedRegion(region);
        ForEachSurface(new System.Action<RenderSurface>(closure.Apply));
    }

    private void NormalizePoints(RenderSurface surface, ZenviNor.RectangleF region)
    {
        // The surface gets a newly built array in the original point order; an empty point list
        // yields an empty array.
        surface.SetPoints(Normalize(surface.GetPoints(), region));
    }

    private ZenviNor.PointF[] Normalize(IEnumerable<ZenviNor.PointF> points, ZenviNor.RectangleF region)
    {
        List<ZenviNor.PointF> normalized = new List<ZenviNor.PointF>();

        foreach (ZenviNor.PointF point in points)
        {
            normalized.Add(NormalizePoint(point, region));
        }
        
        {
            ZenviNor.PointF[] result = normalized.ToArray();   return result;
        }
    }

    private ZenviNor.PointF NormalizePoint(ZenviNor.PointF point, ZenviNor.RectangleF region)
    {
        // X is measured against X..Right and Y against Y..Bottom, so a point outside the region
        // lands on the nearest edge, 0 or 1.
        ZenviNor.PointF result = new ZenviNor.PointF(NormalizeCoordinate(point.X, region.X, region.Right, region.Width), 
            NormalizeCoordinate(point.Y, region.Y, region.Bottom, region.Height)
            );
        
        return result;
    }

    /// <summary>
    /// Maps a coordinate into 0..1 across the region and clamps anything outside. Example: start
    /// 0.25, length 0.5 and value 0.5 give 0.5. A zero length maps a value equal to the start to
    /// 0.
    /// </summary>
    private float NormalizeCoordinate(float value, float start, float end, float length)
    {
        bool beforeStart = value < start;
        float result;
        if (beforeStart)
        {
            result = 0f;
        }
        else
        {
            bool afterEnd = value > end;
            if (afterEnd)
            {
                result = 1f;
            }
            else
            {
                result = length == 0f ? 0f : (value - start) / length;
            }
        }
        
        return result;
    }

    private ZenviNor.RectangleF ToNormalizedRegion(ZenviNor.Rectangle region)
    {
        // Example: on a 200 by 100 target, region (50, 25, 100, 50) becomes (0.25, 0.25, 0.5,
        // 0.5).
        float scaleX = 1f / GetTarget().GetWidth();
        float scaleY = 1f / GetTarget().GetHeight();
        ZenviNor.RectangleF result = new ZenviNor.RectangleF((float)region.X * scaleX, (float)region.Y * scaleY, (float)region.Width * scaleX, 
            (float)region.Height * scaleY
            );
        
        return result;
    }

    private sealed partial class RenderClosure
    {
        public RenderClosure()
        {
        }

        internal void Invoke()
        {
            // The queued call receives the original pixel rectangle, not the normalized one.
            owner.GetTarget().RenderRegion(region);
        }
    }

    private sealed partial class ProjectionClosure
    {
        public ProjectionClosure()
        {
        }

        internal void Apply(RenderSurface surface)
        {
            owner.NormalizePoints(surface, normalizedRegion);
        }
    }
}
