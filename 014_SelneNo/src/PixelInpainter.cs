/*
 * Fills the masked pixels of an image from their surroundings. BuildLayout finds the mask edge,
 * builds a distance map and a gray intensity map, then queues each masked pixel with its distance
 * as priority. Pixels are taken from the queue one at a time, and InpaintPixel sets each to a
 * weighted average of known neighbours within HalfPatchSize. Each filled pixel then becomes known
 * and its intensity is refreshed, so later pixels build on earlier results. The arrays are indexed
 * [x, y] and shared by all helper methods.
 */
using System;
using System.Linq;
using SelneNo;
using SelneNo.ProgressManagement;
using SelneNo.Watermark.Options;

internal sealed class PixelInpainter : ByteMatrixBase
{
    /// <summary>
    /// True for pixels whose colour is final: outside the mask or already filled.
    /// </summary>
    private readonly bool[,] known;
    /// <summary>
    /// Replaced in BuildLayout by the map built from the mask edge points.
    /// </summary>
    private double[,] distances;
    /// <summary>
    /// Gray cache used only for gradients; it must be updated whenever a pixel is filled.
    /// </summary>
    private byte[,] intensities;
    private readonly int width;
    private readonly int height;
    private TeleaWatermarkOptions options;
    private readonly PriorityQueue<QueuedPixel> queue = new PriorityQueue<QueuedPixel>();

    internal PixelInpainter(PixelBuffer5 image, byte[][] mask, WatermarkOptions options) : base(image, mask)
    {
        if (!(options is TeleaWatermarkOptions))
        {
            // Only TeleaWatermarkOptions are accepted, because HalfPatchSize is read from them.
            throw new Exception(StringDecoder.DecodeString(312823384));
        }

        this.options = (TeleaWatermarkOptions)options;
        width = image.GetWidth();
        height = image.GetHeight();
        distances = new double[width, height];
        known = new bool[width, height];
        intensities = new byte[width, height];
    }

    internal override PixelBuffer5 BuildLayout(ProgressEventHandlerInfo progress)
    {
        // Adds three steps to the progress range, one for each of the PreProcessing, Processing
        // and Finalization events.
        ProgressTracker.TryExtendProgressRange(progress, 3);
        Point[] edgePoints = MaskUtilities.FindEdgePoints(GetRows()).ToArray();
        distances = MaskUtilities.BuildDistanceMap(GetRows(), edgePoints);
        intensities = ComputeIntensities(GetLayout());
        ProgressTracker.TryRaiseProgressEvent(progress, EventType.PreProcessing);

        for (int y = 0; y < height - 1; y++)
        {
            byte[] row = GetRows()[y];
            for (int x = 0; x < width - 1; x++)
            {
                // A nonzero mask byte marks a pixel to fill, and zero marks a known pixel.
                if (row[x] > 0)
                {
                    known[x, y] = false;
                    QueuedPixel pixel = default(QueuedPixel);
                    pixel.X = x;
                    pixel.Y = y;
                    pixel.Priority = distances[x, y];
                    queue.Enqueue(pixel);
                }
                else
                {
                    known[x, y] = true;
                }
            }
        }

        ProgressTracker.TryRaiseProgressEvent(progress, EventType.Processing);
        // Adds one step per queued pixel to match the RelativeProgress event raised for each
        // dequeue.
        ProgressTracker.TryExtendProgressRange(progress, queue.GetCount());
        while (queue.GetCount() > 0)
        {
            ProgressTracker.TryRaiseProgressEvent(progress, EventType.RelativeProgress);
            QueuedPixel pixel = queue.Dequeue();
            int x = pixel.X;
            int y = pixel.Y;
            InpaintPixel(x, y);
            // Marking the pixel known and refreshing its gray value here lets later pixels use it
            // as a neighbour and in their gradients.
            known[x, y] = true;
            intensities[x, y] = ToGray(GetLayout().GetColor(x, y));
        }

        ProgressTracker.TryRaiseProgressEvent(progress, EventType.Finalization);
        return GetLayout();
    }

    private void InpaintPixel(int x, int y)
    {
        // The gradients at the target pixel are taken before it is filled and compared with each
        // neighbour's gradients below.
        double gradientY = GetVerticalGradient(x, y);
        double gradientX = GetHorizontalGradient(x, y);
        double weightSum = 0d;
        double red = 0d;
        double green = 0d;
        double blue = 0d;
        int radius = options.HalfPatchSize;

        for (int ny = y - radius; ny <= y + radius; ny++)
        {
            if (ny >= 0 && ny < height)
            {
                for (int nx = x - radius; nx <= x + radius; nx++)
                {
                    if (nx >= 0 && nx < width && known[nx, ny])
                    {
                        if (x != nx || y != ny)
                        {
                            int dy = y - ny;
                            int squaredDistance = (x - nx) * (x - nx) + dy * dy;
                            double distance = Math.Sqrt(squaredDistance);
                            // Limits the square window to a disc. With radius 2, offset (2, 1) has
                            // distance 2.24 and is skipped.
                            if (distance <= radius)
                            {
                                double deltaY = GetVerticalGradient(nx, ny) - gradientY;
                                double deltaX = GetHorizontalGradient(nx, ny) - gradientX;
                                // Equal gradients give the maximum of 5. A summed difference of
                                // 4.9 or more drops to the floor of 0.1.
                                double directionFactor = Math.Max(0.1, 5d - Math.Abs(deltaY + deltaX));
                                // Favours neighbours whose distance from the mask edge is close to
                                // their distance from the target.
                                double levelFactor = 1d / (1d + Math.Abs(distances[nx, ny] - distance));
                                // Falls off with the cube of the distance: offset (1, 0) gives 1,
                                // and offset (1, 1) gives 1 / (1.414 * 2) = 0.354.
                                double distanceFactor = 1d / (distance * squaredDistance);
                                double weight = Math.Abs(directionFactor * distanceFactor * levelFactor);
                                Color color = GetLayout().GetColor(nx, ny);
                                red += weight * color.R;
                                green += weight * color.G;
                                blue += weight * color.B;
                                weightSum += weight;
                            }
                        }
                    }
                }
            }
        }

        // Each channel is the weighted average, truncated to an integer.
        Color result = Color.FromArgb((int)(red / weightSum), (int)(green / weightSum), (int)(blue / weightSum));
        GetLayout().SetColor(x, y, result);
    }

    /// <summary>
    /// Uses a central difference halved when both vertical neighbours are known. Otherwise it uses
    /// a one-sided difference, or 0 when neither is known. Example: above 100 and below 140 give
    /// 20. At y = 0 the upper neighbour is the pixel itself.
    /// </summary>
    private double GetVerticalGradient(int x, int y)
    {
        byte center = intensities[x, y];
        int above = Math.Max(y - 1, 0);
        int below = Math.Min(y + 1, height);
        bool hasAbove = known[x, above];
        bool hasBelow = known[x, below];
        if (hasAbove && hasBelow)
        {
            return (intensities[x, below] - intensities[x, above]) / 2d;
        }

        if (hasAbove)
        {
            return center - intensities[x, above];
        }

        if (hasBelow)
        {
            return intensities[x, below] - center;
        }

        return 0d;
    }

    /// <summary>
    /// Same rules as the vertical gradient, along x: a halved central difference, else one-sided,
    /// else 0.
    /// </summary>
    private double GetHorizontalGradient(int x, int y)
    {
        byte center = intensities[x, y];
        int left = Math.Max(x - 1, 0);
        int right = Math.Min(x + 1, width);
        bool hasLeft = known[left, y];
        bool hasRight = known[right, y];
        if (hasLeft && hasRight)
        {
            return (intensities[right, y] - intensities[left, y]) / 2d;
        }

        if (hasLeft)
        {
            return center - intensities[left, y];
        }

        if (hasRight)
        {
            return intensities[right, y] - center;
        }

        return 0d;
    }

    /// <summary>
    /// Computes the gray value of every pixel of the current image, masked pixels included.
    /// </summary>
    private static byte[,] ComputeIntensities(PixelBuffer5 image)
    {
        int imageWidth = image.GetWidth();
        int imageHeight = image.GetHeight();
        byte[,] result = new byte[imageWidth, imageHeight];
        for (int y = 0; y < imageHeight; y++)
        {
            for (int x = 0; x < imageWidth; x++)
            {
                result[x, y] = ToGray(image.GetColor(x, y));
            }
        }

        return result;
    }

    private static byte ToGray(Color color)
    {
        // The weighted sum is truncated to a byte.
        return (byte)(color.R * 0.299 + color.G * 0.587 + color.B * 0.11);
    }

    private struct QueuedPixel : IComparable<QueuedPixel>
    {
        internal int X;
        internal int Y;
        internal double Priority;

        /// <summary>
        /// Returns the sign of the priority difference; equal priorities compare as 0.
        /// </summary>
        int IComparable<QueuedPixel>.CompareTo(QueuedPixel other)
        {
            if (Priority - other.Priority < 0d)
            {
                return -1;
            }

            return Priority - other.Priority > 0d ? 1 : 0;
        }
    }
}
