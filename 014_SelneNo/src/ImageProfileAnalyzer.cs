/*
 * Measures the low byte of ARGB pixel values in image regions. It builds per-column counts of
 * pixels above a threshold and each column's percent deviation from the mean of the non-empty
 * columns. It also walks outward along a row collecting dark points, and gathers points at or
 * above a threshold taken from each region's brightest pixel. Pixel arrays are row-major with the
 * region's width as stride, so image coordinates are turned into indexes by subtracting the
 * region's origin.
 */
using System;
using System.Collections.Generic;
using SelneNo;
#nullable disable

internal sealed class ImageProfileAnalyzer
{
    /// <summary>
    /// Returns the largest low byte in the array, or 0 for an empty array, and stops early once it
    /// reaches 255 because no byte can be higher.
    /// </summary>
    public static int MaxByteValue(int[] pixels)
    {
        int max = 0;
        foreach (int pixel in (pixels))
        {
            int value = pixel & 0xFF;
            max = Math.Max(max, value);
            if (max == 0xFF)
                break;
        }
        return max;
    }

    /// <summary>
    /// Positive deviations mean fewer counted pixels than average. With counts {10, 0, 30} the
    /// average over the two non-empty columns is 20, giving deviations {50, 100, -50}, so empty
    /// columns always get 100.
    /// </summary>
    public static void ComputeHistogramDeviation(RasterImage image, Rectangle bounds, double heightRatio, int threshold, out int[] counts, out int[] sums, out int[] deviations)
    {
        BuildColumnHistogram(image, bounds, threshold, heightRatio, out counts, out sums);

        int total = 0;
        int nonEmpty = 0;
        int columnCount = counts.Length;
        for (int column = 0; column < columnCount; column++)
        {
            if (counts[column] <= 0)
                continue;

            ++nonEmpty;
            total += counts[column];
        }

        // When every column is empty this is 0/0, which is NaN for doubles. The loop guard below
        // then leaves every deviation at 0.
        double average = (double)total / (double)nonEmpty;
        deviations = new int[columnCount];
        for (int column = 0; nonEmpty > 0 && column < columnCount; column++)
            deviations[column] = (int)(((double)average - (double)counts[column]) / (double)average * 100d);
    }

    public static void BuildColumnHistogram(RasterImage image, Rectangle bounds, int threshold, double heightRatio, out int[] counts, out int[] sums)
    {
        // Only the top part of the bounds is read; a height of 100 with a ratio of 0.25 keeps 25
        // rows, truncated toward zero.
        Rectangle area = new Rectangle(bounds.X, bounds.Y, bounds.Width, (int)(bounds.Height * heightRatio));
        int width = area.Width;
        int height = area.Height;
        counts = new int[width];
        sums = new int[width];

        int[] pixels = image.LoadArgb32Pixels(area);

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                int index = (y * width) + x;
                int value = pixels[index] & 0xFF;
                // Only values strictly above the threshold are counted and summed.
                if (value <= threshold)
                    continue;

                counts[x]++;
                sums[x] += value;
            }
        }
    }

    /// <summary>
    /// Steps outward from centerX along row y, one pixel per side per turn, starting at offset step
    /// + 1. Each side stops at its first pixel above the threshold, or with a bright pixel near it
    /// in the same column when checkNeighbors is set. A side still open when step reaches limit
    /// discards what it collected.
    /// </summary>
    public static void TraceEdgePoints(List<Point> points, Rectangle bounds, int[] pixels, int threshold, int step, int centerX, int limit, int y, bool checkNeighbors)
    {
        if (points == null)
            points = new List<Point>();

        int height = bounds.Height;
        int width = bounds.Width;
        int top = bounds.Y;
        int left = bounds.X;
        // The vertical search reaches 2% of the bounds height, truncated; a height of 200 gives 4
        // rows each way.
        int neighborRange = (int)((double)height * 0.02);
        bool leftDone = false, rightDone = false;

        List<Point> leftPoints = new List<Point>();
        List<Point> rightPoints = new List<Point>();
        while (true)
        {
            ++step;
            if (step == limit)
            {
                if (!leftDone)
                    leftPoints.Clear();
                if (!rightDone)
                    rightPoints.Clear();
                leftDone = rightDone = true;
            }
            else
            {
                if (!leftDone)
                {
                    int x = centerX - step;
                    int index = ((y - top) * width) + (x - left);
                    int value = pixels[index] & 0xFF;
                    bool nearBright = false;
                    if (checkNeighbors)
                        nearBright = HasBrightNeighbor(x, y, bounds, pixels, threshold, neighborRange);

                    if (value <= threshold & !nearBright)
                        leftPoints.Add(new Point(x, y));
                    else
                        leftDone = true;
                }

                if (!rightDone)
                {
                    int x = centerX + step;
                    int index = ((y - top) * width) + (x - left);
                    int value = pixels[index] & 0xFF;
                    bool nearBright = false;
                    if (checkNeighbors)
                        nearBright = HasBrightNeighbor(x, y, bounds, pixels, threshold, neighborRange);

                    if (value <= threshold & !nearBright)
                        rightPoints.Add(new Point(x, y));
                    else
                        rightDone = true;
                }
            }

            if (leftDone && rightDone)
                break;
        }

        // Left points come first, each side ordered from nearest the center outward.
        points.AddRange(leftPoints);
        points.AddRange(rightPoints);
    }

    public static void CollectThresholdPoints(RasterImage image, List<Rectangle> regions, int percent, List<Point> result)
    {
        // The threshold is set per region from that region's brightest pixel, and is at least 1 so
        // that black pixels are never taken. With a maximum of 200 and a percent of 50, it is 100.
        if (percent < 1)
            percent = 1;

        // Each region is read and thresholded on its own, and its points are appended to result in
        // region order. Overlapping regions can therefore add the same point twice.
        foreach (Rectangle region in (regions))
        {
            int[] pixels = image.LoadArgb32Pixels(region);
            int threshold = Math.Max(1, (int)(MaxByteValue(pixels) * percent / 100d));

            Point[] found = FindPointsAboveThreshold(pixels, threshold, region);
            result.AddRange(found);
        }
    }

    /// <summary>
    /// Checks up to range rows above and below x. Rows are clamped to the bounds, so near an edge
    /// the edge row is tested again, and a range of 0 returns false.
    /// </summary>
    static bool HasBrightNeighbor(int x, int y, Rectangle bounds, int[] pixels, int threshold, int range)
    {
        bool found = false;
        int top = bounds.Y;
        int left = bounds.X;
        int width = bounds.Width;
        int minY = bounds.Top;
        int maxY = bounds.Bottom;

        for (int offset = 1; offset <= range; offset++)
        {
            int upperY = Math.Max(y - offset, minY);
            int lowerY = Math.Min(y + offset, maxY - 1);
            int upperIndex = ((upperY - top) * width) + (x - left);
            int lowerIndex = ((lowerY - top) * width) + (x - left);
            int upperValue = pixels[upperIndex] & 0xFF;
            int lowerValue = pixels[lowerIndex] & 0xFF;
            if (upperValue > threshold || lowerValue > threshold)
                found = true;
        }

        return found;
    }

    /// <summary>
    /// Unlike the histogram, this test is inclusive, keeping values equal to the threshold, and it
    /// returns points in image coordinates.
    /// </summary>
    static Point[] FindPointsAboveThreshold(int[] pixels, int threshold, Rectangle bounds)
    {
        List<Point> points = new List<Point>();
        int width,
            y;
        int left = bounds.X;
        int top = bounds.Y;
        width = bounds.Width;
        int height = bounds.Height;
        for (y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                int index = (y * width) + x;
                if ((pixels[index] & 0xFF) < threshold)
                    continue;

                points.Add(new Point(x + left, y + top));
            }
        }

        return points.ToArray();
    }
}
