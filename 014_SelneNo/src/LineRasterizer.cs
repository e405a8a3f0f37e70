using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Rasterizes lines that widen towards their end.
/// </summary>
internal sealed class LineRasterizer
{
    /// <summary>
    /// Gets the points of a line whose width grows in its second half.
    /// </summary>
    /// <param name="x0">The x of the start.</param>
    /// <param name="y0">The y of the start.</param>
    /// <param name="x1">The x of the end.</param>
    /// <param name="y1">The y of the end.</param>
    /// <param name="width">The width of the line.</param>
    /// <param name="maxWidth">The width that limits the growth.</param>
    /// <returns>The points.</returns>
    internal static IEnumerable<Point> GetLinePoints(int x0, int y0, int x1, int y1, int width, int maxWidth)
    {
        // For a steep line x and y are swapped so the loop always steps along the longer axis,
        // then swapped back when points are emitted.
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

        // The loop then always runs from left to right.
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
        // Starting the error at half of deltaX centres the y steps along the line.
        int error = deltaX / 2;
        int yStep = y0 < y1 ? 1 : -1;
        int y = y0;
        // For example a maxWidth of 10 allows at most 4 extra pixels on each side.
        int maxExtra = maxWidth / 2 - 1;
        int growth = width * 6;

        for (int x = x0; x <= x1; x++)
        {
            int px = steep ? y : x;
            int py = steep ? x : y;
            yield return new Point(px, py);

            int extra = 0;
            // Only the second half of the line widens; a zero-length line never does.
            if (deltaX > 0 && x - x0 > deltaX / 2)
            {
                // At three quarters of the way, percent is 75; with width 2 the growth is 12, so
                // extra is 9 before the cap.
                double percent = (double)(x - x0) / deltaX * 100d;
                extra = (int)(percent * growth / 100d);
                if (extra > maxExtra)
                    extra = maxExtra;
            }

            // Pixels spread sideways along x only, even for steep lines; with width 1 and no
            // extra, only the centre pixel is emitted.
            for (int i = 1; i < width / 2 + extra; i++)
            {
                yield return new Point(px + i, py);
                yield return new Point(px - i, py);
            }

            // This is the Bresenham step: y moves one row each time the error falls below zero.
            error -= deltaY;
            if (error < 0)
            {
                y += yStep;
                error += deltaX;
            }
        }
    }
}
