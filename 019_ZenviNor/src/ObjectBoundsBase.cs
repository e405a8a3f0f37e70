using System;
using ZenviNor;
using ZenviNor.FileFormats;

internal abstract class ObjectBoundsBase
{
    protected readonly Image sourceImage;
    protected readonly ObserverPoint observerPoint;

    protected ObjectBoundsBase(Image image, ObserverPoint point)
    {
        sourceImage = image;
        observerPoint = point;
    }

    /// <summary>
    /// Minimums start at Single.MaxValue and maximums at Single.MinValue, so the first point
    /// processed by Calculate replaces them.
    /// </summary>
    protected double minX = Single.MaxValue;
    protected double minY = Single.MaxValue;
    protected double minZ = Single.MaxValue;

    protected double maxX = Single.MinValue;
    protected double maxY = Single.MinValue;
    protected double maxZ = Single.MinValue;

    /// <summary>
    /// Gets bounding box width, at least 1
    /// </summary>
    internal float GetWidth()
    {
        // Spans under 1 are raised to 1; for example, 0.25 becomes 1. Before Calculate the span is
        // MaxValue minus MinValue, which overflows float to infinity.
        return Math.Max(1, GetMaxX() - GetMinX());
    }
    /// <summary>
    /// Gets bounding box height, at least 1
    /// </summary>
    internal float GetHeight()
    {
        return Math.Max(1, GetMaxY() - GetMinY());
    }

    /// <summary>
    /// Gets bounding box depth
    /// </summary>
    public float GetDepth()
    {
        // Unlike width and height, depth has no lower bound and is 0 for a flat box.
        return (float) (Math.Max(minZ, maxZ) - Math.Min(minZ, maxZ));
    }

    /// <summary>
    /// Gets min bounding box x(width)
    /// </summary>
    internal float GetMinX()
    {
        // Min/Max keeps the getters ordered even when the stored minimum exceeds the maximum, as
        // before Calculate.
        return (float) Math.Min(minX, maxX);
    }

    /// <summary>
    /// Gets max bounding box x(width)
    /// </summary>
    internal float GetMaxX()
    {
        return (float) Math.Max(minX, maxX);
    }

    /// <summary>
    /// Gets min bounding box y(height)
    /// </summary>
    internal float GetMinY()
    {
        return (float) Math.Min(minY, maxY);
    }

    /// <summary>
    /// Gets max bounding box y(height)
    /// </summary>
    internal float GetMaxY()
    {
        return (float) Math.Max(minY, maxY);
    }

    /// <summary>
    /// Gets min bounding box z(depth)
    /// </summary>
    internal float GetMinZ()
    {
        return (float) Math.Min(minZ, maxZ);
    }

    /// <summary>
    /// Gets max bounding box z(depth)
    /// </summary>
    internal float GetMaxZ()
    {
        return (float) Math.Max(minZ, maxZ);
    }

    /// <summary>
    /// Implementations fill minX through maxZ. The getters are meaningful only afterwards.
    /// </summary>
    public abstract void Calculate();
    
    /// <summary>
    /// Returns the largest of three values.
    /// </summary>
    protected double Max3(double mxm, double mxn, double mxz)
    {
        return Math.Max(Math.Max(mxm, mxn), mxz);
    }

    /// <summary>
    /// Returns the smallest of three values.
    /// </summary>
    protected double Min3(double mxm, double mxn, double mxz)
    {
        return Math.Min(Math.Min(mxm, mxn), mxz);
    }
}
