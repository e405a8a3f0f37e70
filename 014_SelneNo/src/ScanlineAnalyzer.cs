/*
 * Static helpers that judge pixels bright by comparing the low byte of each packed value with a
 * threshold. CountColumnPixels and ComputeProjection build per-column counts over the upper part
 * of a region. TraceBoundary walks left and right along one row until it meets brightness, and
 * CollectBoundaryPoints gathers pixels at or above a threshold scaled from each region's brightest
 * value.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class ScanlineAnalyzer
{
    /// <summary>
    /// Returns 0 for an empty array and stops at 255, since no byte can exceed it.
    /// </summary>
    public static int MaxLowByte(int[] pixels)
    {
        int b = 0;
        for (int i = 0; i < pixels.Length; i++)
        {
            int c = (pixels[i] & 0xff);
            b = Math.Max(b, c);
            if (b == 0xff) break;
        }
        return b;
    }

    public static void ComputeProjection(RasterImage image, Rectangle region,
        double heightRatio, int threshold, out int[] counts, out int[] sums, out int[] deviations)
    {
        CountColumnPixels(image, region, threshold, heightRatio, out counts, out sums);

        // s counts only nonzero columns, so empty columns do not lower the average, yet they still
        // get a deviation of 100 below. For example, counts 0, 10 and 30 give an average of 20 and
        // deviations 100, 50 and -50.
        int s = 0; int valueSum = 0;
        for (int i = 0; i < counts.Length; i++)
        {
            if (counts[i] != 0)
            {
                s++;
                valueSum += counts[i];
            }
        }
        double average = (double)valueSum / s;
        deviations = new int[counts.Length];
        // With no nonzero column the average is NaN, and this loop is skipped, so every deviation
        // stays 0.
        for (int i = 0; s > 0 && i < counts.Length; i++)
        {
            deviations[i] = (int)(((average - counts[i]) / average) * 100);
        }
    }

    public static void CountColumnPixels(RasterImage image, Rectangle region,
        int threshold, double heightRatio, out int[] counts, out int[] sums)
    {
        // Only the top heightRatio share of the region is scanned, truncated; a height of 100 with
        // a ratio of 0.5 gives 50 rows.
        Rectangle area = new Rectangle(region.X, region.Y, region.Width, (int)(region.Height * heightRatio));
        int w = area.Width;
        int h = area.Height;
        counts = new int[w];
        sums = new int[w];

        //水平方向に一ピクセルずつスキャンする.
        int[] rgb = image.LoadArgb32Pixels(area);

        for (int x = 0; x < w; x++)
        {
            for (int y = 0; y < h; y++)
            {
                // Pixels are read as rows of w values, and a column counts only values strictly
                // above threshold.
                int pos = y * w + x;
                int cIntensity = (rgb[pos] & 0xff);
                if (cIntensity > threshold)
                {
                    counts[x]++;
                    sums[x] += cIntensity;
                }
            }
        }
    }

    public static void TraceBoundary(List<Point> points, Rectangle region, int[] pixels, int threshold, int step,
        int centerX, int maxStep, int y, bool checkNeighbours)
    {
        if (points == null) points = new List<Point>();
        int height = region.Height;
        bool leftDone = false;
        bool rightDone = false;

        int width = region.Width;
        int top = region.Y;
        int left = region.X;

        // The neighbor range is 2% of the height, truncated: 200 rows give 4, and fewer than 50
        // rows give 0, so HasBrightNeighbor then finds nothing.
        int range = (int)(height * .02);

        List<Point> leftPoints = new List<Point>();
        List<Point> rightPoints = new List<Point>();

        while (!leftDone || !rightDone)
        {
            // step grows before each probe, so probing starts at step + 1 from centerX; reaching
            // maxStep discards the points of any side still open.
            step++;
            if (step == maxStep)
            {
                if (!leftDone) leftPoints.Clear();
                if (!rightDone) rightPoints.Clear();
                leftDone = rightDone = true;
            }
            else
            {
                // 左軸.
                if (!leftDone)
                {
                    var px = centerX - step;
                    // Indexes treat pixels as region rows of width values addressed by absolute
                    // coordinates, so px must stay inside the region for every probe before
                    // maxStep.
                    int i = (y - top) * width + (px - left);
                    int cIntensity = (pixels[i] & 0xff);
                    bool result = false;

                    if (checkNeighbours) result = HasBrightNeighbor(px, y, region, pixels, threshold, range);

                    if ((cIntensity > threshold) | result) leftDone = true;
                    else leftPoints.Add(new Point(px, y));
                }

                // 右軸.
                if (!rightDone)
                {
                    int px = centerX + step;
                    int i = (y - top) * width + (px - left);
                    int cIntensity = (pixels[i] & 0xff);
                    bool result = false;

                    if (checkNeighbours) result = HasBrightNeighbor(px, y, region, pixels, threshold, range);

                    if ((cIntensity > threshold) | result) rightDone = true;
                    else rightPoints.Add(new Point(px, y));
                }
            }
        }
        // Left points come before right ones, each in order of distance from centerX.
        points.AddRange(leftPoints);
        points.AddRange(rightPoints);
    }

    public static void CollectBoundaryPoints(RasterImage image,
        List<Rectangle> regions, int percent, List<Point> points)
    {
        if (percent < 1) percent = 1;
        foreach (var region in regions)
        {
            int[] rgb = image.LoadArgb32Pixels(region);
            // The threshold is relative to the brightest low byte in each region, and at least 1
            // so that black pixels are never taken. With a maximum of 200 and a percent of 50 it
            // is 100.
            int threshold = Math.Max(1, (int)((MaxLowByte(rgb) * percent) / 100.0));
            Point[] point = FindBrightPoints(rgb, threshold, region);
            points.AddRange(point);
        }
    }

    private static bool HasBrightNeighbor(int x, int y, Rectangle region, int[] pixels, int threshold, int range)
    {
        bool found = false;
        int top = region.Y;
        int left = region.X;
        int width = region.Width;
        int minY = region.Top;
        int maxY = region.Bottom;
        for (int k = 1; k <= range; k++)
        {
            // Rows k above and below are clamped to the region, so near an edge the same row can
            // be tested again; the loop checks all range rows without stopping early.
            int topY = Math.Max(y - k, minY);
            int bottomY = Math.Min(y + k, maxY - 1);
            int i = (topY - top) * width + (x - left);
            int i2 = (bottomY - top) * width + (x - left);
            int rc = (pixels[i] & 0xff);
            int jc = (pixels[i2] & 0xff);
            if (rc > threshold || jc > threshold) found = true;
        }
        return found;
    }

    private static Point[] FindBrightPoints(int[] pixels, int threshold, Rectangle region)
    {
        List<Point> points = new List<Point>();
        int left = region.X;
        int top = region.Y;
        int width = region.Width;
        int height = region.Height;
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                int pos = y * width + x;
                // Compares at or above threshold, unlike the strict tests elsewhere, and returns
                // absolute coordinates in row order.
                if ((pixels[pos] & 0xff) >= threshold)
                {
                    points.Add(new Point(x + left, y + top));
                }
            }
        }
        return points.ToArray();
    }
}
