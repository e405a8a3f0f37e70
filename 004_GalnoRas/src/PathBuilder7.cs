/*
 * Tracks a clip region as two parts plus the transform from GetTransform. currentRegion is the
 * path being built by AddSegment and AddPoint. MergeCurrentPath folds it into mergedRegion, and
 * GetClipRegion reports the intersection of whichever parts are present. Capture and Restore
 * snapshot and reinstate both regions together with the transform. Each change ends by calling
 * SetTransform and Invalidate.
 */
using System.Drawing;

internal sealed class PathBuilder7
    : ISourceCollection
{
    private Region2 currentRegion;

    private Region2 mergedRegion;

    public void Reset()
    {
        currentRegion = null;
        this.SetTransform();
        Invalidate();
    }

    public void AddSegment(Region2 s, ClipOperation m)
    {
        EnsureRegion(m);
        switch (m)
        {
            case ClipOperation.Union:
                currentRegion = currentRegion.Union(s);
                break;
            case ClipOperation.Intersect:
                currentRegion = currentRegion.Intersect(s);
                break;
            case ClipOperation.Xor:
                currentRegion = currentRegion.Xor(s);
                break;
            case ClipOperation.Exclude:
                currentRegion = currentRegion.Exclude(s);
                break;
            case ClipOperation.Replace:
                currentRegion = s;
                break;
        }
        this.SetTransform();
        Invalidate();
    }

    /// <summary>
    /// Seeds an empty current region so the combine step has an operand. Intersect starts from an
    /// infinite region, so the first intersect yields s itself, while Union, Xor and Exclude start
    /// from a rectangle of Bounds. Replace needs no seed.
    /// </summary>
    private void EnsureRegion(ClipOperation m)
    {
        if (currentRegion != null)
        {
            return;
        }
        switch (m)
        {
            case ClipOperation.Intersect:
                currentRegion = Region2.CreateInfinite();
                break;
            case ClipOperation.Union:
            case ClipOperation.Xor:
            case ClipOperation.Exclude:
                currentRegion = new PositionedRectangle(Bounds);
                break;
        }
    }

    public void AddPoint(PointF v)
    {
        // A zero offset would leave the region unchanged, and with no current region there is
        // nothing to translate.
        if (v.IsEmpty)
        {
            return;
        }
        if (currentRegion == null)
        {
            return;
        }
        currentRegion = currentRegion.Translate(v.X, v.Y);
        this.SetTransform();
        Invalidate();
    }

    /// <summary>
    /// Closes the current path into the merged region. When the merged region is null, it
    /// takes the current one as it is. The current region is then cleared.
    /// </summary>
    public void MergeCurrentPath()
    {
        if (mergedRegion == null)
        {
            mergedRegion = currentRegion;
        }
        else if (currentRegion != null)
        {
            // Each later merge narrows the merged region by intersection, and a null current
            // region leaves it as it was.
            mergedRegion = mergedRegion.Intersect(currentRegion);
        }
        currentRegion = null;
    }

    public ValueTriple Capture()
    {
        return new ValueTriple(currentRegion, mergedRegion, GetTransform());
    }

    public void Restore(ValueTriple s)
    {
        currentRegion = s.GetSource();
        mergedRegion = s.GetTarget();
        this.SetTransform(s.GetOptions());
        Invalidate();
    }

    protected override Region2 GetClipRegion()
    {
        if (mergedRegion == null && currentRegion == null)
        {
            return null;
        }
        if (mergedRegion == null)
        {
            return currentRegion;
        }
        if (currentRegion == null)
        {
            return mergedRegion;
        }
        // With merged region A and current region B the result is A ∩ B, so a point must lie in
        // both to be inside the clip.
        return mergedRegion.Intersect(currentRegion);
    }
}
