/*
 * Turns a path into pixel masks and derived data. GetPathPoints rasterizes the path into point
 * coordinates, and BuildMask marks those points in a byte grid indexed by row. That grid then
 * feeds colored ARGB output, edge detection, or a distance map. FindEdgePoints yields the grid's
 * boundary cells, and BuildDistanceMap records, for each marked cell, the nearest distance to a
 * given point list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal static class MaskUtilities
{
    /// <summary>
    /// Paints red through a clip of the path on an in-memory PNG sized to the path's right and
    /// bottom edges, so coordinates keep their origin, then collects every red pixel.
    /// </summary>
    internal static IList<SelneNo.Point> GetPathPoints(GraphicsPath input)
    {
        int index;
        IList<SelneNo.Point> pixels = new List<SelneNo.Point>();
        RectangleF bounds = input.Bounds;

        using (var stream = new MemoryStream())
        {
            using var outerContour = (RasterImage)SelneNo.Image.Create(new SelneNo.ImageOptions.PngOptions() { Source = new SelneNo.Sources.StreamSource(stream) }, (int)bounds.Right, (int)bounds.Bottom);

            var g = new SelneNo.Graphics(outerContour)
            {
                InterpolationMode = SelneNo.InterpolationMode.NearestNeighbor,
                SmoothingMode = SelneNo.SmoothingMode.None,
                Clip = new SelneNo.Region(input)
            };
            g.Clear(SelneNo.Color.Red);

            var rawImage = outerContour.LoadPixels(outerContour.Bounds);

            int imageWidth = outerContour.Bounds.Width;
            // Pixels come back row by row: with width 10, index 25 maps to point (5, 2).
            for (index = 0; index < rawImage.Length; index++)
            {
                if (rawImage[index] == SelneNo.Color.Red)
                {
                    pixels.Add(new SelneNo.Point(index % imageWidth, index / imageWidth));
                }
            }
        }

        return pixels;
    }

    internal static byte[][] BuildMask(IEnumerable<SelneNo.Point> points, int width, int height)
    {
        // Rows are indexed by y, so lookups are matrix[y][x]; a point outside width or height
        // throws IndexOutOfRangeException, and duplicate points just set 1 again.
        var matrix = new byte[height][];
        for (int i = 0; i < height; i++)
        {
            matrix[i] = new byte[width];
        }

        foreach (var point in points)
        {
            matrix[point.Y][point.X] = 1;
        }

        return matrix;
    }

    /// <summary>
    /// Writes four doubles per pixel in A, R, G, B order, scaled to 0..1; cells with a zero mask
    /// get all zeros. Width comes from the first row, so an empty matrix throws.
    /// </summary>
    internal static PixelBuffer5 BuildColoredPixels(byte[][] matrix, Color color)
    {
        int x;

        int width = matrix[0].Length;
        int height = matrix.Length;
        int numBytes = width * 4;

        double[] data = new double[width * height * 4];

        // For A = 255 and R = 128 this gives alpha 1.0 and red about 0.502.
        double alpha = color.A * (1.0 / 255.0);
        double red = color.R * (1.0 / 255.0);
        double green = color.G * (1.0 / 255.0);
        double blue = color.B * (1.0 / 255.0);

        for (int y = 0; y < height; y++)
        {
            // numBytes counts doubles per row: for width 3, pixel (1, 2) starts at 2*12 + 1*4 =
            // 28.
            int position = y * numBytes;
            for (x = 0; x < width; x++)
            {
                if (matrix[y][x] > 0)
                {
                    data[position + x * 4] = alpha;
                    data[position + x * 4 + 1] = red;
                    data[position + x * 4 + 2] = green;
                    data[position + x * 4 + 3] = blue;
                }
                else
                {
                    data[position + x * 4] = 0;
                    data[position + x * 4 + 1] = 0;
                    data[position + x * 4 + 2] = 0;
                    data[position + x * 4 + 3] = 0;
                }
            }
        }

        return new PixelBuffer5(data, width, height, (byte)4);

    }

    /// <summary>
    /// Keeps each nonzero cell with at least one zero 4-neighbour inside the grid; neighbours past
    /// the border don't count, so a fully filled grid yields no points. Here width is the row count
    /// and height the row length.
    /// </summary>
    internal static List<SelneNo.Point> FindEdgePoints(byte[][] labels)
    {
        int x;
        int width = labels.Length;
        int height = labels[0].Length;

        List<SelneNo.Point> pointsNear = new List<SelneNo.Point>();

        int iStep = 1;

        for (int y = 0; y < width; y++)
        {
            for (x = 0; x < height; x++)
            {
                if (labels[y][x] > 0)
                {
                    if (x + iStep < height && labels[y][x + iStep] == 0)
                    {
                        pointsNear.Add(new SelneNo.Point(x, y));
                    }
                    else if (x - iStep >= 0 && labels[y][x - iStep] == 0)
                    {
                        pointsNear.Add(new SelneNo.Point(x, y));
                    }
                    else if (y + iStep < width && labels[y + iStep][x] == 0)
                    {
                        pointsNear.Add(new SelneNo.Point(x, y));
                    }
                    else if (y - iStep >= 0 && labels[y - iStep][x] == 0)
                    {
                        pointsNear.Add(new SelneNo.Point(x, y));
                    }
                }
            }
        }

        return pointsNear;
    }

    private static double InternalDistance(int firstX, int firstZ, int secondX, int secondZ)
    {
        var testZ = secondZ - firstZ;
        var testX = secondX - firstX;
        return Math.Sqrt((testX * testX) + (testZ * testZ));
    }

    /// <summary>
    /// Scans every point by brute force; an empty array leaves Double.MaxValue.
    /// </summary>
    internal static double MinDistanceTo(int x, int z, SelneNo.Point[] points)
    {
        double minDistance = Double.MaxValue;

        for (int i = 0; i < points.Length; i++)
        {
            double currentDistance = InternalDistance(x, z, points[i].X, points[i].Y);
            if (minDistance > currentDistance)
            {
                minDistance = currentDistance;
            }
        }

        return minDistance;
    }

    /// <summary>
    /// The map is transposed against labels and indexed [column, row]; cells whose label is zero
    /// stay 0.
    /// </summary>
    internal static double[,] BuildDistanceMap(byte[][] labels, SelneNo.Point[] points)
    {
        var width = labels.Length;
        var height = labels[0].Length;

        double[,] dstMap = new double[height, width];

        for (int i = 0; i < width - 1; i++)
        {
            for (int j = 0; j < height - 1; j++)
            {
                if (labels[i][j] > 0)
                {
                    dstMap[j, i] = MinDistanceTo(j, i, points);
                }
            }
        }

        return dstMap;
    }
}
