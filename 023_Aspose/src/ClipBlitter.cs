/*
 * Copies a clipped rectangle of pixels from one surface to another. The constructor turns negative
 * source coordinates into a destination offset, clips the region against both surfaces and throws
 * when nothing remains. Execute passes the source rectangle and this object on. ProcessRegion
 * hands each region's pixels to the context and writes them at the matching destination rows,
 * either directly or through a command recorder.
 */
using System;

internal sealed class ClipBlitter : CopyStepBase, IByteSizer
{
    private readonly ColorSpace3 destination;
    private readonly IntRect destinationRect;

    private readonly PackedPoint sourcePoint;
    private readonly BlitContext context;

    public ClipBlitter(ColorSpace3 source, PackedPoint sourcePoint, ColorSpace3 destination, IntRect destinationRect, byte mode)
    {
        // A source point of (-5, 3) gives an offset left of 5 and a source x of 0, so copying
        // starts five pixels into the destination.
        bool adjusted = false;
        IntRect offsetRect;
        offsetRect = default(IntRect);
        PackedPoint clampedPoint = sourcePoint;
        if (sourcePoint.GetX() < 0)
        {
            offsetRect.SetLeft(-sourcePoint.GetX());
            clampedPoint.SetX(0);
            adjusted = true;
        }
        if (sourcePoint.GetY() < 0)
        {
            offsetRect.SetTop(-sourcePoint.GetY());
            clampedPoint.SetY(0);
            adjusted = true;
        }
        // If either coordinate was clamped, the caller's destinationRect is replaced by the offset
        // rectangle, sized to the rest of the destination.
        if (adjusted)
        {
            offsetRect.SetWidth(((ImageBase)destination).fFiFd() - offsetRect.GetLeft());
            offsetRect.SetHeight(destination.fFiFv() - offsetRect.GetTop());
            destinationRect = offsetRect;
            sourcePoint = clampedPoint;
        }
        destinationRect = ClipBlitter.ComputeClipRegion(source, sourcePoint, destination, destinationRect);
        // The clamped point must lie inside the source bounds and the clipped area must be
        // non-zero, or construction throws.
        if (!((ImageBase)source).fFiFd().ContainsPoint(sourcePoint))
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596717582));
        }
        if (destinationRect.GetWidth() * destinationRect.GetHeight() == 0)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596717685));
        }
        this.context = new BlitContext(source, mode);
        this.destination = destination;
        this.destinationRect = destinationRect;
        this.sourcePoint = sourcePoint;
    }

    /// <summary>
    /// Each side is intersected with its own surface bounds. The target keeps its position and
    /// takes the smaller width and height: a 100×50 target against an 80×60 source region gives
    /// 80×50. An empty side yields the default rectangle.
    /// </summary>
    public static IntRect ComputeClipRegion(ColorSpace3 source, PackedPoint sourcePoint, ColorSpace3 destination, IntRect destinationRect)
    {
        IntRect sourceRegion = IntRect.Intersect(new IntRect(sourcePoint, ((ImageBase)source).fFiFd()), ((ImageBase)source).fFiFd());
        IntRect targetRegion = IntRect.Intersect(destinationRect, ((ImageBase)destination).fFiFd());

        if (sourceRegion.GetWidth() * sourceRegion.GetHeight() == 0 || targetRegion.GetWidth() * targetRegion.GetHeight() == 0)
        {
            return default(IntRect);
        }

        targetRegion.SetWidth(Math.Min(targetRegion.GetWidth(), sourceRegion.GetWidth()));
        targetRegion.SetHeight(Math.Min(targetRegion.GetHeight(), sourceRegion.GetHeight()));
        return targetRegion;
    }

    /// <summary>
    /// Uses the same intersections as ComputeClipRegion but returns false instead of throwing on
    /// empty areas; only null surfaces throw.
    /// </summary>
    public static bool HasVisibleArea(ColorSpace3 source, PackedPoint sourcePoint, ColorSpace3 destination, IntRect destinationRect)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596717688));
        }

        if (destination == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596717679));
        }

        IntRect sourceRegion = IntRect.Intersect(new IntRect(sourcePoint, ((ImageBase)source).fFiFd()), ((ImageBase)source).fFiFd());
        IntRect targetRegion = IntRect.Intersect(destinationRect, ((ImageBase)destination).fFiFd());

        return sourceRegion.GetWidth() * sourceRegion.GetHeight() > 0 && targetRegion.GetWidth() * targetRegion.GetHeight() > 0;
    }

    public void Execute()
    {
        this.context.hej.d().oEiFd(new IntRect(this.sourcePoint, this.destinationRect.GetSize()), this);
    }

    /// <summary>
    /// Four bytes per pixel, so 10 pixels span 40 bytes.
    /// </summary>
    public long ComputeByteOffset(long count)
    {
        return count * 4L;
    }

    public void ProcessRegion(IntRect region, int[] pixels, PackedPoint regionOrigin, PackedPoint regionOffset)
    {
        this.context.d(pixels, region);

        // The target top is measured from the source point: with sourcePoint.Y 10 and region top
        // 14 the top lies 4 rows below that of destinationRect, whose left it keeps.
        IntRect target = this.destinationRect;
        int top = region.GetTop();
        PackedPoint start = this.sourcePoint;
        target.SetTop(this.destinationRect.GetTop() + top - start.GetY());
        target.SetSize(region.GetSize());

        ColorSpace3 output = destination;

        // When this check holds, the write goes through the command recorder, keyed by the two
        // hash codes combined with XOR.
        if (SurfaceHelpers.d(output))
        {
            CommandRecorder recorder = CommandRecorder.d();
            recorder.d(output, recorder.GetHashCode() ^ output.GetHashCode());
            recorder.d(output, target, this.context);
        }
        else
        {
            output.oEiFd(target, this.context);
        }
    }
}
