/*
 * Finds the connected region of set pixels in a bit mask that contains a seed point, staying
 * inside a rectangle. The static FloodFillMask builds a one-use filler. Its constructor checks the
 * rectangle and the seed and then queues the seed. Fill runs a breadth-first search: it adds each
 * set pixel it reaches to the result and queues unvisited neighbours in four or eight directions.
 * A point is marked visited when it is queued, so each point other than the seed enters the queue
 * at most once.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.MagicWand;
using SelneNo.MagicWand.ImageMasks;

internal sealed class FloodFiller {
    private readonly ImageBitMask cluster;
    private readonly FloodFillDirectionalMode directionalMode;
    private readonly Queue<Point> queue;
    private readonly ImageBitMask visited;
    private Rectangle borderArea;

    internal static ImageBitMask FloodFillMask(ImageBitMask cluster, Point seedPoint, FloodFillDirectionalMode directionalMode, Rectangle borderArea) {
        var floodFillWithBorders = new FloodFiller(cluster, seedPoint, directionalMode, borderArea);

        return floodFillWithBorders.Fill();
    }

    private FloodFiller(ImageBitMask cluster, Point seedPoint, FloodFillDirectionalMode directionalMode, Rectangle borderArea) {
        this.cluster = cluster;
        // The border has to be resolved before the seed check, because IsInside reads borderArea.
        this.borderArea = GetBorderArea(cluster, borderArea);
        this.directionalMode = directionalMode;
        if (!this.IsInside(seedPoint.X, seedPoint.Y)) {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312909917));
        }

        // visited covers the full cluster size, so any point inside the border is a valid index
        // into it.
        this.visited = new ImageBitMask(cluster.Width, cluster.Height);
        this.queue = new Queue<Point>();
        this.queue.Enqueue(seedPoint);
    }

    private ImageBitMask Fill() {
        var result = ImageBitMask.FromMaskWithSource(this.cluster);
        while (this.queue.Count > 0) {
            var point = this.queue.Dequeue();
            // Unset pixels are dequeued but do not spread, so the fill stops at the edge of the
            // region; they stay marked visited and are not checked again.
            if (this.cluster[point.X, point.Y]) {
                result.SetMaskPixel(point.X, point.Y, true);

                this.EnqueueNeighbors(point);
            }
        }

        return result;
    }

    private void EnqueueNeighbors(Point node) {
        this.TryEnqueue(node.X - 1, node.Y);
        this.TryEnqueue(node.X, node.Y - 1);
        this.TryEnqueue(node.X, node.Y + 1);
        this.TryEnqueue(node.X + 1, node.Y);
        // Diagonal neighbours are added only in eight-directional mode, which lets pixels that
        // touch only at corners join the region.
        if (this.directionalMode == FloodFillDirectionalMode.EightDirectional)
        {
            this.TryEnqueue(node.X - 1, node.Y - 1);
            this.TryEnqueue(node.X + 1, node.Y - 1);
            this.TryEnqueue(node.X + 1, node.Y + 1);
            this.TryEnqueue(node.X - 1, node.Y + 1);
        }
    }

    private void TryEnqueue(int x, int y) {
        if (this.IsInside(x, y)) {
            if (!this.visited[x, y]) {
                this.queue.Enqueue(new Point(x, y));
                this.visited.SetMaskPixel(x, y, true);
            }
        }
    }

    private bool IsInside(int x, int y) {
        // Right and Bottom are exclusive; for example, a border at X 2 with width 3 accepts x
        // values 2, 3 and 4.
        if (x < this.borderArea.Left || x >= this.borderArea.Right || y < this.borderArea.Top || y >= this.borderArea.Bottom) {
            return false;
        }
        return true;
    }

    private static Rectangle GetBorderArea(ImageBitMask cluster, Rectangle border) {
        // An empty rectangle means the whole mask.
        if (border == Rectangle.Empty) {
            return new Rectangle(0, 0, cluster.Width, cluster.Height);
        }

        // A border that reaches outside the mask is rejected, not clipped.
        if (border.Left < 0
            || border.Top < 0
            || border.Right > cluster.Width
            || border.Bottom > cluster.Height) {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312909904),
                new ArgumentOutOfRangeException(StringDecoder.DecodeString(312909858)));
        }

        return border;
    }
}
