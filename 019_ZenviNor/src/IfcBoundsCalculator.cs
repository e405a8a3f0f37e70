/*
 * Lazily computes the 3D bounding box of every line segment in the image's drawing nodes, measured
 * against the given observer point. Every getter calls EnsureBounds, which scans the nodes once
 * and caches the six extremes, and later calls reuse them. A cancellation token set before the
 * first getter call is checked once per segment during that scan.
 */
using System;
using System.Threading;

internal sealed class IfcBoundsCalculator
{
    private readonly global::ZenviNor.FileFormats.Ifc.IfcImage image;
    private readonly global::ZenviNor.FileFormats.ObserverPoint observerPoint;
    /// <summary>
    /// The extremes start inverted so that the first segment replaces them; with no segments they
    /// stay inverted, and the getters' Min/Max pairing then returns the float limits instead.
    /// </summary>
    private double minX = float.MaxValue;
    private double minY = float.MaxValue;
    private double minZ = float.MaxValue;
    private double maxX = float.MinValue;
    private double maxY = float.MinValue;
    private double maxZ = float.MinValue;
    /// <summary>
    /// This is set only after a complete scan, so a cancelled scan is redone on the next getter
    /// call; because the fields only ever widen, the partial values left behind do not distort the
    /// rescan.
    /// </summary>
    private bool boundsComputed;
    private System.Threading.CancellationToken cancellationToken;

    public IfcBoundsCalculator(global::ZenviNor.FileFormats.Ifc.IfcImage image, global::ZenviNor.FileFormats.ObserverPoint observerPoint)
    {
        this.image = image;
        this.observerPoint = observerPoint;
    }

    internal global::System.Threading.CancellationToken GetCancellationToken()
    {
        return cancellationToken;
    }

    internal void SetCancellationToken(global::System.Threading.CancellationToken token)
    {
        cancellationToken = token;
    }

    internal float GetWidth()
    {
        EnsureBounds();
        // The width is clamped to at least 1, so a span from 2 to 2.5 reports 1; depth has no such
        // clamp.
        return System.Math.Max(1f, GetMaxX() - GetMinX());
    }

    internal float GetHeight()
    {
        EnsureBounds();
        return System.Math.Max(1f, GetMaxY() - GetMinY());
    }

    public float GetDepth()
    {
        EnsureBounds();
        return (float)(System.Math.Max(minZ, maxZ) - System.Math.Min(minZ, maxZ));
    }

    internal float GetMinX()
    {
        EnsureBounds();
        return (float)System.Math.Min(minX, maxX);
    }

    internal float GetMaxX()
    {
        EnsureBounds();
        return (float)System.Math.Max(minX, maxX);
    }

    internal float GetMinY()
    {
        EnsureBounds();
        return (float)System.Math.Min(minY, maxY);
    }

    internal float GetMaxY()
    {
        EnsureBounds();
        return (float)System.Math.Max(minY, maxY);
    }

    internal float GetMinZ()
    {
        EnsureBounds();
        return (float)System.Math.Min(minZ, maxZ);
    }

    internal float GetMaxZ()
    {
        EnsureBounds();
        return (float)System.Math.Max(minZ, maxZ);
    }

    private void EnsureBounds()
    {
        if (boundsComputed)
        {
            return;
        }
        foreach (IDrawingNode node in image.gfpy())
        {
            // Nodes whose description equals this resource string are left out of the bounds.
            if (node.GetDescription() == ResourceStrings2.GetString(-923307813))
            {
                continue;
            }
            foreach (IRelatedItems item in node.GetItems())
            {
                foreach (LineSegment4 segment in item.GetRelated())
                {
                    // Throws OperationCanceledException mid-scan, leaving boundsComputed false.
                    GetCancellationToken().ThrowIfCancellationRequested();
                    // The six min/max updates for one segment are made together under a lock on
                    // this instance.
                    lock (this)
                    {
                        // Both endpoints of the segment are folded into the running minimum and
                        // maximum on each axis.
                        minX = Min3(minX, segment.GetStart().__n87d6afb5f068643ac4ce3c9c(observerPoint), segment.GetEnd().__n87d6afb5f068643ac4ce3c9c(observerPoint));
                        minY = Min3(minY, segment.GetStart().__na39d0f7b356bd099a3d3bbad(observerPoint), segment.GetEnd().__na39d0f7b356bd099a3d3bbad(observerPoint));
                        minZ = Min3(minZ, segment.GetStart().dxlz(observerPoint), segment.GetEnd().dxlz(observerPoint));
                        maxX = Max3(maxX, segment.GetStart().__n87d6afb5f068643ac4ce3c9c(observerPoint), segment.GetEnd().__n87d6afb5f068643ac4ce3c9c(observerPoint));
                        maxY = Max3(maxY, segment.GetStart().__na39d0f7b356bd099a3d3bbad(observerPoint), segment.GetEnd().__na39d0f7b356bd099a3d3bbad(observerPoint));
                        maxZ = Max3(maxZ, segment.GetStart().dxlz(observerPoint), segment.GetEnd().dxlz(observerPoint));
                    }
                }
            }
        }
        boundsComputed = true;
    }

    private double Max3(double first, double second, double third)
    {
        return System.Math.Max(System.Math.Max(first, second), third);
    }

    private double Min3(double first, double second, double third)
    {
        return System.Math.Min(System.Math.Min(first, second), third);
    }
}
