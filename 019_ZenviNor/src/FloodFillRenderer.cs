/*
 * Flood-fills the bitmap returned by the device context's GetPrimaryFont, using the selected
 * brush's color. The record's point is mapped through the render target's transform, rounded to
 * whole pixels, and ignored if it falls outside the bitmap. The pixels are locked as 32bpp ARGB,
 * copied into a managed array, filled breadth-first over four neighbours, and copied back before
 * unlocking. In border mode the fill spreads over any pixel that differs from the record's color;
 * in surface mode it spreads only over pixels equal to that color.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal sealed class FloodFillRenderer : RasterOperationRenderer
{
    internal override void RenderCore(ShapeRecord5 a, RenderBridge b, DeviceContext2 c)
    {
        AnchorRecord record = (AnchorRecord)a;
        VisibilityMode2 mode = record.GetAnchor();
        PathAdapter brush = c.GetSelectedBrush() as PathAdapter;
        // Only a PathAdapter brush supplies a fill color; with any other selection the bitmap is
        // left untouched.
        if (brush == null)
        {
            return;
        }

        int fillColor = brush.GetPath().ToArgb();
        int borderColor = record.GetLabel().ToColor().ToArgb();
        // Both modes compare against the same record color, and surface mode simply inverts the
        // test.
        int surfaceColor = borderColor;

        Offset2D[] points = new Offset2D[] { new Offset2D(record.GetEndValue(), record.GetStartValue()) };
        b.GetTarget().TransformPoints(points);
        int startX = (int)Math.Round((double)points[0].GetX());
        int startY = (int)Math.Round((double)points[0].GetY());

        IntRectangle bounds = new IntRectangle(0, 0, c.GetPrimaryFont().GetWidth(), c.GetPrimaryFont().GetHeight());
        if (!bounds.Contains(new IntPoint(startX, startY)))
        {
            return;
        }
        IndexRecord2 data = c.GetPrimaryFont().LockBits(bounds, LockMode.ReadWrite, PixelFormat3.Format32bppArgb);
        // The array holds ThirdIndex()/4 ints per row times SecondIndex() rows; for example, 400
        // and 50 give 100 * 50 = 5000 ints.
        int[] pixels = new int[data.ThirdIndex() / 4 * data.SecondIndex()];
        Marshal.Copy(data.Handle(), pixels, 0, pixels.Length);

        // The index is x plus y times ints-per-row; for example, x 3, y 2 and ThirdIndex 400 give
        // 3 + 800/4 = 203.
        int startPixel = pixels[startX + startY * data.ThirdIndex() / 4];
        // The fill starts only when the seed pixel itself qualifies; otherwise the bits are
        // unlocked without any copy back.
        if (mode == VisibilityMode2.Border && startPixel != borderColor || mode == VisibilityMode2.Surface && startPixel == surfaceColor)
        {
            List<IntPoint> visited = new List<IntPoint>();
            Queue<IntPoint> queue = new Queue<IntPoint>();
            queue.Enqueue(new IntPoint(startX, startY));
            while (queue.Count > 0)
            {
                IntPoint point = queue.Dequeue();
                int index = point.GetX() + point.GetY() * data.ThirdIndex() / 4;
                if (mode == VisibilityMode2.Border && borderColor != pixels[index] || mode == VisibilityMode2.Surface && pixels[index] == surfaceColor)
                {
                    pixels[index] = fillColor;
                    visited.Add(point);
                    EnqueueIfNew(new IntPoint(point.GetX() - 1, point.GetY()), bounds, queue, visited);
                    EnqueueIfNew(new IntPoint(point.GetX() + 1, point.GetY()), bounds, queue, visited);
                    EnqueueIfNew(new IntPoint(point.GetX(), point.GetY() - 1), bounds, queue, visited);
                    EnqueueIfNew(new IntPoint(point.GetX(), point.GetY() + 1), bounds, queue, visited);
                }
            }
            // Changes reach the bitmap only through this copy, and the unlock below runs on both
            // paths.
            Marshal.Copy(pixels, 0, data.Handle(), pixels.Length);
        }
        c.GetPrimaryFont().UnlockBits(data);
    }

    /// <summary>
    /// Points outside the bounds, already queued, or already filled are skipped, so each pixel is
    /// filled at most once.
    /// </summary>
    private static void EnqueueIfNew(IntPoint point, IntRectangle bounds, Queue<IntPoint> queue, List<IntPoint> visited)
    {
        if (!bounds.Contains(point))
        {
            return;
        }
        if (queue.Contains(point))
        {
            return;
        }
        if (!visited.Contains(point))
        {
            queue.Enqueue(point);
        }
    }
}
