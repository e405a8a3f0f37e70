/*
 * Turns a GraphicsPath into pixel data and derives masks and distances from it. GetPathPixels
 * rasterizes the path to points, and CreateMask turns those points into a 0/1 grid indexed [y][x].
 * The other methods read that grid to build an ARGB buffer, find boundary pixels and measure
 * distances to them. Every grid method reads its width from row 0, so an empty grid throws.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SelneNo;
using SelneNo.ImageOptions;

internal static class PathPixelHelper
{
    internal static IList<Point> GetPathPixels(GraphicsPath path)
    {
        List<Point> points = new List<Point>();
        var bounds = path.Bounds;
        using (var ms = new MemoryStream())
        {
            // The image spans from 0 to the path's right and bottom edges, so pixel indices match
            // path coordinates.
            using var im = (RasterImage) Image.Create(new PngOptions() { Source = new SelneNo.Sources.StreamSource(ms) }, (int)bounds.Right, (int)bounds.Bottom);
            Graphics gr = new Graphics(im) { InterpolationMode = InterpolationMode.NearestNeighbor, SmoothingMode = SmoothingMode.None, Clip = new Region(path) };
            // With the clip set to the path region, clearing paints red only inside the path, so
            // the red pixels are the path's pixels.
            gr.Clear(Color.Red);
            var array1 = im.LoadPixels(im.Bounds);
            int width = im.Bounds.Width;
            for (int i = 0; i < array1.Length; i++)
            {
                if (array1[i] == Color.Red)
                {
                    // Flat index i maps back to column i % width and row i / width; for example,
                    // width 10 and i 23 give (3, 2).
                    points.Add(new Point(i % width, i / width));
                }
            }
        }

        return points;
    }

    internal static byte[][] CreateMask(System.Collections.Generic.IEnumerable<SelneNo.Point> p, int Width, int Height)
    {
var pixels = new byte[Height][];
        for (int i = 0; i < Height; i++)
        {
            pixels[i] = new byte[Width];
        }

        foreach (var point in p)
        {
            // A point outside Width × Height throws; duplicate points just set the same cell
            // again.
            pixels[point.Y][point.X] = 1;
        }
        return pixels;
    }

    internal static ColorData2 CreateColoredBuffer(byte[][] pixels, SelneNo.Color c)
    {
var width = pixels[0].Length;
        var height = pixels.Length;
        // Each pixel takes four doubles in A, R, G, B order, each from 0 to 1. For example, row 1,
        // column 2 of a 5-wide grid starts at 5 × 4 + 2 × 4 = 28.
        var array = width * 4;
        var data = new double[width * height * 4];
        double _a = c.A * 1.0 / 255;

        double _r = c.R * 1.0 / 255;

        double _g = c.G * 1.0 / 255;

        double _b = c.B * 1.0 / 255;
        for (int i = 0; i < height; i++)
        {
            var from = i * array;

            for (int j = 0; j < width; j++)
            {
                if (pixels[i][j] > 0)
                {
                    data[from + j * 4] = _a;
                    data[from + j * 4 + 1] = _r;
                    data[from + j * 4 + 2] = _g;
                    data[from + j * 4 + 3] = _b;
                }
                else
                {
                    data[from + j * 4] = 0;
                    data[from + j * 4 + 1] = 0;
                    data[from + j * 4 + 2] = 0;
                    data[from + j * 4 + 3] = 0;

                }
            }
        }
        return new ColorData2(data, width, height, 4);
    }

    internal static List<Point> FindEdgePixels(byte[][] pixels )
    {
var height = pixels.Length;
        var width = pixels[0].Length;
        List<Point> maskedPoints;
        maskedPoints = new List<Point>();
        int step = 1;
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // A set pixel is an edge when any in-bounds 4-neighbour is 0, and the else-if
                // chain adds it only once. Neighbours outside the grid do not count, so a set
                // pixel on the border whose in-grid neighbours are all set is not an edge.
                if (pixels[y][x] > 0)
                {
                    if (x + step < width && pixels[y][x + step] == 0)
                    {
                        maskedPoints.Add(new Point(x, y));
                    }
                    else if (x - step >= 0 && pixels[y][x - step] == 0)
                    {
                        maskedPoints.Add(new Point(x, y));
                    }
                    else if (y + step < height && pixels[y + step][x] == 0)
                    {
                        maskedPoints.Add(new Point(x, y));
                    }
                    else if (y - step >= 0 && pixels[y - step][x] == 0)
                    {
                        maskedPoints.Add(new Point(x, y));
                    }
                }
            }
        }
    return maskedPoints;
    }

    private static double Distance(int x1, int y1, int x2, int y2)
    {
        var dx = x2 - x1;
        var dy = y2 - y1;
        return Math.Sqrt(dx * dx + dy * dy);
    }

    internal static double MinDistanceTo(int x1, int y1, Point[] mp)
    {
// Brute-force Euclidean scan; an empty array returns double.MaxValue.
var minDist = double.MaxValue;
        for (var i = 0; i < mp.Length; i++)
        {
            var dist = Distance(x1, y1, mp[i].X, mp[i].Y);
            if (minDist > dist)
            {
                minDist = dist;
            }
        }
        return minDist;
    }

    internal static double[,] ComputeDistanceMap(byte[][] pixels, Point[] maskedpoints)
    {
var height = pixels.Length;
        var width = pixels[0].Length;
        double[,] disttransmatrix;
        disttransmatrix = new double[width, height];
        for (int y = 0; y < height - 1; y++)
        {
            for (int x = 0; x < width - 1; x++)
            {
                if (pixels[y][x] > 0)
                {
                    disttransmatrix[x,y] = MinDistanceTo(x, y, maskedpoints);
                }
            }
        }
        return disttransmatrix;
    }
}
