/*
 * Fills the masked pixels of an image from their known neighbours. CreateSource builds an
 * edge-distance map from the mask tiles and a grayscale copy of the image. It marks each masked
 * pixel unknown, queues it by distance and then repairs pixels one at a time in queue order. Each
 * repaired pixel becomes known and gets a fresh gray level, so pixels handled later draw on it for
 * both colour and gradients. The known, distances and grayLevels arrays are indexed [x, y] and
 * match the image size.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Color = SelneNo.Color;
using Point = SelneNo.Point;

#nullable enable

internal sealed class TeleaInpainter : TileMatrix
{
    private readonly bool[,] known;

    private double[,] distances;

    private byte[,] grayLevels;

    private readonly int width;

    private readonly int height;

    private SelneNo.Watermark.Options.TeleaWatermarkOptions options;

    private readonly PriorityQueue<PriorityPixel> queue = new PriorityQueue<PriorityPixel>();

    internal TeleaInpainter(ColorData2 container, byte[][] maskData, SelneNo.Watermark.Options.WatermarkOptions unused)
        : base(container, maskData)
    {
        if (!(unused is SelneNo.Watermark.Options.TeleaWatermarkOptions))
        {
            // The Telea options are required, because their HalfPatchSize is the neighbourhood
            // radius used in InpaintPixel.
            throw new Exception("watermarkOptions");
        }

        options = (SelneNo.Watermark.Options.TeleaWatermarkOptions)unused;
        width = container.GetWidth();
        height = container.GetHeight();
        distances = new double[width, height];
        known = new bool[width, height];
        grayLevels = new byte[width, height];
    }

    
    internal override ColorData2 CreateSource(SelneNo.ProgressManagement.ProgressEventHandlerInfo progressHandler)
    {
        // Three fixed stages are counted here, and one step per queued pixel is added once the
        // queue is filled.
        ProgressHelper.AddToMax(progressHandler, 3);

        int i, j, col, row;

        Point[] lorrivans = PathPixelHelper.FindEdgePixels(GetTiles()).ToArray();
        distances = PathPixelHelper.ComputeDistanceMap(GetTiles(), lorrivans);
        grayLevels = ToGrayscale(GetMatrixInfo());
        ProgressHelper.HasEvent(progressHandler, SelneNo.ProgressManagement.EventType.PreProcessing);
        // Initialize damaged areas
        for (j = 0; j < height - 1; j++)
        {
            byte[] row1 = GetTiles()[j];
            for (i = 0; i < width - 1; i++)
            {
                // A mask byte above zero marks a damaged pixel, and mask rows are indexed by y
                // first.
                if (row1[i] > 0)
                {
                    known[i, j] = false;
                    queue.Enqueue(new PriorityPixel { X = i, Y = j, Distance = distances[i, j] });
                }
                else
                {
                    known[i, j] = true;
                }
            }
        }

        ProgressHelper.HasEvent(progressHandler, SelneNo.ProgressManagement.EventType.Processing);

        // Process damaged pixels
        ProgressHelper.AddToMax(progressHandler, queue.Count());
        while (queue.Count() > 0)
        {
            ProgressHelper.HasEvent(progressHandler, SelneNo.ProgressManagement.EventType.RelativeProgress);
            PriorityPixel point = queue.Dequeue();
            col = point.X;
            row = point.Y;
            InpaintPixel(col, row);
            known[col, row] = true;
            // Refreshing the gray level keeps later gradient estimates in line with the colour
            // just written.
            grayLevels[col, row] = ToGray(GetMatrixInfo().GetPixel(col, row));
        }
        ProgressHelper.HasEvent(progressHandler, SelneNo.ProgressManagement.EventType.Finalization);

        return GetMatrixInfo();
    }

    private void InpaintPixel(int x, int y)
    {
        int j, i;

        double v = GradientY(x, y);
        double w = GradientX(x, y);

        double VGt, VGs;
        VGs = 0;
        VGt = 0;
        double red, green, blue;
        red = 0;
        green = 0;
        blue = 0;

        int r = options.HalfPatchSize;
        // The loops scan a square of side 2r + 1, and the distance check below trims it to a disc
        // of radius r.
        for (j = y - r; j <= y + r; j++)
        {
            if (j >= 0 && j < height)
            {
                for (i = x - r; i <= x + r; i++)
                {
                    if (i >= 0 && i < width)
                    {
                        if (known[i, j])
                        {
                            if (!((x == i) && (y == j)))
                            {
                                int jDiff = y - j;
                                int dsq = ((x - i) * (x - i) + jDiff * jDiff);
                                double d = Math.Sqrt(dsq);
                                if (!(d > r))
                                {
                                    double dx = GradientY(i, j) - v;
                                    double dy = GradientX(i, j) - w;
                                    // dirFactor falls as the gradient difference between neighbour
                                    // and target grows, but never drops below 0.1; a combined
                                    // difference of 2 gives 3.
                                    double dirFactor = Math.Max(0.1, 5.0 - Math.Abs(dx + dy));
                                    double level = distances[i, j];
                                    // Neighbours whose edge distance is close to their offset from
                                    // the target weigh more: equal values give 1, and a gap of 1
                                    // gives 0.5.
                                    double wt = 1.0 / (1.0 + Math.Abs(level - d));
                                    // This equals 1 / d³, so a direct neighbour gives 1 and a
                                    // diagonal one about 0.354.
                                    double dstFactor = 1.0 / (d * dsq);
                                    double weight = Math.Abs(dirFactor * dstFactor * wt);
                                    Color color = GetMatrixInfo().GetPixel(i, j);
                                    red += weight * color.R;
                                    green += weight * color.G;
                                    blue += weight * color.B;
                                    VGt += weight;
                                }
                            }
                        }
                    }
                }
            }
        }

        // Dividing the sums by the total weight makes the result a weighted mean of the neighbour
        // colours.
        Color result = Color.FromArgb(
            (int)(red / VGt),
            (int)(green / VGt),
            (int)(blue / VGt));
        GetMatrixInfo().SetPixel(x, y, result);
    }

    private double GradientY(int x, int y)
    {

        // Uses a central difference when both vertical neighbours are known, a one-sided
        // difference when only one is, and 0 otherwise; known gray levels of 100 above and 140
        // below give 20.
        byte gray = grayLevels[x, y];

        // Determine the top neighbour coordinate.
        int y1 = Math.Max(y - 1, 0);

        // Determine the bottom neighbour coordinate.
        int y2 = Math.Min(y + 1, height);

        bool ly1 = known[x, y1];
        bool ly2 = known[x, y2];

        if (ly1 && ly2)
        {
            return (grayLevels[x, y2] - grayLevels[x, y1]) / 2.0;
        }
        if (ly1)
        {
            return gray - grayLevels[x, y1];
        }
        if (ly2)
        {
            return grayLevels[x, y2] - gray;
        }
        return 0;
    }

    
    private double GradientX(int x, int y)
    {

        // Same rule as GradientY but along x: if only the left neighbour is known, with gray 90
        // against its own 100, the result is 10.
        byte gray = grayLevels[x, y];

        // Determine the left neighbour coordinate.
        int x1 = Math.Max(x - 1, 0);

        // Determine the right neighbour coordinate.
        int x2 = Math.Min(x + 1, width);

        bool ly1 = known[x1, y];
        bool ly2 = known[x2, y];

        if (ly1 && ly2)
        {
            return (grayLevels[x2, y] - grayLevels[x1, y]) / 2.0;
        }

        if (ly1)
        {
            return gray - grayLevels[x1, y];
        }

        if (ly2)
        {
            return grayLevels[x2, y] - gray;
        }

        return 0;
    }

    private static byte[,] ToGrayscale(ColorData2 imageContainer)
    {
        int j, i;
        int width = imageContainer.GetWidth();
        int height = imageContainer.GetHeight();

        byte[,] gray = new byte[width, height];
        for (j = 0; j < height; j++)
        {
            for (i = 0; i < width; i++)
            {
                gray[i, j] = ToGray(imageContainer.GetPixel(i, j));
            }
        }
        return gray;
    }

    private static byte ToGray(Color c)
    {
        // The weighted sum is truncated, not rounded, so (100, 100, 100) gives 99.6 and stores 99.
        return (byte)(c.R * 0.299 + c.G * 0.587 + c.B * 0.11);
    }

    private struct PriorityPixel : IComparable<PriorityPixel>
    {
        internal int X;

        internal int Y;

        internal double Distance;

        int IComparable<PriorityPixel>.CompareTo(PriorityPixel obj)
        {
            // Orders pixels by Distance alone; equal distances compare as 0, so their relative
            // order is left to the queue.
            return Distance - obj.Distance < 0 ? -1 : Distance - obj.Distance > 0 ? 1 : 0;
        }
    }
}
