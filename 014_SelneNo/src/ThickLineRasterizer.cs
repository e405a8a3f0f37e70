/*
 * Lazily yields the pixels of a line using integer Bresenham stepping, widened by horizontal runs
 * that grow past the line's midpoint. Coordinates are swapped so the loop walks the longer axis
 * with increasing x, then swapped back for each yielded point.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class ThickLineRasterizer
{
    public static IEnumerable<Point> GetLinePoints(int x0, int y0, int x1, int y1, int thickness, int maxWidth)
    {
        bool steep = Math.Abs(y1 - y0) > Math.Abs(x1 - x0);
        if (steep)
        {
            int temp = x0;
            x0 = y0;
            y0 = temp;
            temp = x1;
            x1 = y1;
            y1 = temp;
        }

        if (x0 > x1)
        {
            int temp = x0;
            x0 = x1;
            x1 = temp;
            temp = y0;
            y0 = y1;
            y1 = temp;
        }

        int deltaX = x1 - x0;
        int deltaY = Math.Abs(y1 - y0);
        int error = deltaX / 2;
        int yStep = y0 < y1 ? 1 : -1;
        int y = y0;
        // Example: thickness 4, maxWidth 20 and deltaX 10 give maxExtra 9 and growth 24. At x - x0
        // = 6, extra is 60 * 24 / 100 = 14, capped to 9, so 10 points lie on each side.
        int maxExtra = maxWidth / 2 - 1;
        int growth = thickness * 6;

        for (int x = x0; x <= x1; x++)
        {
            int px = steep ? y : x;
            int py = steep ? x : y;
            yield return new Point(px, py);

            int extra = 0;
            if (deltaX > 0 && x - x0 > deltaX / 2)
            {
                double percent = (double)(x - x0) / (double)deltaX * 100d;
                extra = (int)(percent * growth / 100d);
                if (extra > maxExtra)
                {
                    extra = maxExtra;
                }
            }

            // Before the midpoint extra is 0, so thickness 4 adds one point per side and thickness
            // below 4 adds none; points are not deduplicated.
            for (int offset = 1; offset < thickness / 2 + extra; offset++)
            {
                yield return new Point(px + offset, py);
                yield return new Point(px - offset, py);
            }

            error -= deltaY;
            if (error < 0)
            {
                y += yStep;
                error += deltaX;
            }
        }
    }
}
