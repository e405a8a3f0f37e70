/*
 * Breadth-first flood fill over a bit mask, limited to a rectangle inside the mask. Fill builds a
 * filler that queues the seed, then Run takes points off the queue. A point set in the source mask
 * is set in the result and its in-bounds neighbours are queued; an unset point ends that branch. A
 * visited mask, marked when a point is queued, stops a point being queued again by another
 * neighbour.
 */
using System;
using System.Collections.Generic;

using SelneNo;
using SelneNo.MagicWand;
using SelneNo.MagicWand.ImageMasks;

internal sealed class FloodFiller
{
    private readonly ImageBitMask sourceMask;
    private readonly FloodFillDirectionalMode directionalMode;
    private readonly Queue<Point> queue;
    private readonly ImageBitMask visited;
    private Rectangle bounds;
    private FloodFiller(ImageBitMask a, Point b, FloodFillDirectionalMode c, Rectangle g)
    {
        this.sourceMask = a;
        this.bounds = FloodFiller.ValidateBounds(a, g);
        this.directionalMode = c;
        // The seed must lie inside the checked bounds, or construction fails before any buffers
        // are allocated.
        if (!this.IsInBounds(b.X, b.Y))
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522793462));
        }
        this.visited = new ImageBitMask(a.Width, a.Height);
        this.queue = new Queue<Point>();
        this.queue.Enqueue(b);
    }
    internal static ImageBitMask Fill(ImageBitMask a, Point b, FloodFillDirectionalMode c, Rectangle g)
    {
        FloodFiller filler = new FloodFiller(a, b, c, g);
        return filler.Run();
    }
    private ImageBitMask Run()
    {
        // The result starts as a full copy of the source mask, and the loop only ever sets pixels
        // in it.
        ImageBitMask imageBitMask = ImageBitMask.CopyFromMask(this.sourceMask);
        while (this.queue.Count > 0)
        {
            Point point = this.queue.Dequeue();
            if (this.sourceMask[point.X, point.Y])
            {
                imageBitMask.SetMaskPixel(point.X, point.Y, true);
                this.EnqueueNeighbors(point);
            }
        }
        return imageBitMask;
    }
    private void EnqueueNeighbors(Point a)
    {
        this.TryEnqueue(a.X - 1, a.Y);
        this.TryEnqueue(a.X, a.Y - 1);
        this.TryEnqueue(a.X, a.Y + 1);
        this.TryEnqueue(a.X + 1, a.Y);
        // Diagonal neighbours are added only in EightDirectional mode; any other mode stops at the
        // four edge neighbours.
        if (this.directionalMode != FloodFillDirectionalMode.EightDirectional)
        {
            return;
        }
        this.TryEnqueue(a.X - 1, a.Y - 1);
        this.TryEnqueue(a.X + 1, a.Y - 1);
        this.TryEnqueue(a.X + 1, a.Y + 1);
        this.TryEnqueue(a.X - 1, a.Y + 1);
    }
    private void TryEnqueue(int a, int b)
    {
        if (this.IsInBounds(a, b) && !this.visited[a, b])
        {
            this.queue.Enqueue(new Point(a, b));
            this.visited.SetMaskPixel(a, b, true);
        }
    }
    private bool IsInBounds(int a, int b)
    {
        // Bounds are half-open: Right and Bottom lie outside, so a 10-wide rectangle at Left 0
        // covers x 0 to 9.
        return a >= this.bounds.Left && a < this.bounds.Right && b >= this.bounds.Top && b < this.bounds.Bottom;
    }
    private static Rectangle ValidateBounds(ImageBitMask a, Rectangle b)
    {
        if (b == Rectangle.Empty)
        {
            return new Rectangle(0, 0, a.Width, a.Height);
        }
        // Empty bounds mean the whole mask, and bounds reaching past the mask are rejected. With a
        // 100x50 mask, a rectangle at x 90 of width 20 has Right 110 and throws.
        if (b.Left < 0 || b.Top < 0 || b.Right > a.Width || b.Bottom > a.Height)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522793467), new ArgumentOutOfRangeException(StringTable.GetString(1522793385)));
        }
        return b;
    }
}
