/*
 * Aligns same-sized raster images to one reference image. Process finds feature points once, on a
 * grayscale, blurred copy of the reference, by keeping the strongest score in each 3×3 window of a
 * score map. It then passes those points with each other image to AlignImage, which gets an offset
 * from ctna and, when allowed and non-zero, draws the image shifted onto a copy of the reference.
 * Copies are made by saving to a memory stream and loading back. Shifted copies replace the
 * originals in the caller's array, and the originals are disposed.
 */
namespace SelneNo.FileFormats.Core.Photo
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using SelneNo.ImageFilters.FilterOptions;
    using SelneNo;

    public static unsafe partial class FrameAligner
    {
        /// <summary>
        /// Returns one entry per image. The reference image's entry is always (0,0), and each other
        /// entry is that image's found offset, or null when none was found. Shifted images replace
        /// their originals in the array.
        /// </summary>
        public static List<Point?> Process(RasterImage[] images, FrameAlignerOptions options)
        {
            // A null options object gives the same defaults as a new FrameAlignerOptions. The
            // index is not range-checked, so an index outside the array throws on the next line.
            var standardIndex = options?.StandardImageIndex ?? 0;
            var standard = images[standardIndex];
            var threshold = options?.Threshold ?? 0.3f;
            var maxOffset = options?.MaxOffset ?? 20;
            var modifyImages = options?.ModifyImages ?? true;

            var offsets = new List<Point?>();
            // Feature points come from the reference only and are reused for every other image.
            // The 0.02 factor and the 3×3 window are fixed here.
            var featurePoints = FindFeaturePoints(standard, threshold, 0.02f, 3);
            for (int i = 0; i < images.Length; i++)
            {
                if (i == standardIndex) { offsets.Add(new Point(0, 0)); continue; }
                Point? offset;
                var aligned = AlignImage(featurePoints, maxOffset, modifyImages, images[i], standard, out offset);
                offsets.Add(offset);
                // AlignImage returns the same object when nothing was shifted, so only a real
                // replacement disposes the original. Any other reference the caller holds to that
                // original then points to a disposed image.
                if (!ReferenceEquals(aligned, images[i])) { images[i].Dispose(); images[i] = aligned; }
            }

            return offsets;
        }

        /// <summary>
        /// Returns the input image unchanged when no offset was found, when modifyImage is false,
        /// or when the offset is (0,0). The offset is reported through the out parameter in every
        /// case.
        /// </summary>
        private static RasterImage AlignImage(
            List<Point> featurePoints, int maxOffset, bool modifyImage, RasterImage image, RasterImage standard, out Point? offset)
        {
            offset = ctna(image, maxOffset, featurePoints);
            if (!offset.HasValue) return image;
            var shift = offset.Value;
            if (!modifyImage || (shift.X == 0 && shift.Y == 0)) return image;
            // Starting from a copy of the reference means pixels the shifted image cannot cover
            // keep the reference's pixels, while the Exif data comes from the image being aligned.
            var result = CloneImage(standard);
            result.ExifData = image.ExifData;
            // Bounds is the part of the image that stays inside the frame after shifting. For a
            // 100×80 image and shift (5,-3) it is X 0, Y 3, size 95×77, so source rows 3..79 land
            // on rows 0..76 and columns 0..94 land on 5..99.
            var bounds = new Rectangle(Math.Max(0, -shift.X), Math.Max(0, -shift.Y), image.Width - Math.Abs(shift.X), image.Height - Math.Abs(shift.Y));
            IPartialArgb32PixelLoader loader = new OffsetPixelLoader(result, shift);
            image.LoadPartialArgb32Pixels(bounds, loader);
            return result;
        }

        /// <summary>
        /// Works on a clone so the caller's image is neither grayscaled nor blurred, and the clone
        /// is disposed once the peaks are returned.
        /// </summary>
        private static List<Point> FindFeaturePoints(RasterImage image, float threshold, float factor, int windowSize)
        {
            using (var gray = CloneImage(image))
            {
                gray.Grayscale();
                gray.Filter(gray.Bounds, new GaussianBlurFilterOptions(3, 1) { BordersProcessing = false, IgnoreAlpha = true });
                return FindPeaks(ctmx(ctmw(gray), factor, windowSize), threshold, windowSize, 1);
            }
        }

        /// <summary>
        /// Slides a windowSize×windowSize window over the grid in steps of stride and keeps each
        /// window's maximum when it reaches the map's threshold times threshold. The last window in
        /// each direction is pulled back to end at the grid edge: with 10 rows and a window of 3, y
        /// = 7 uses top 7 and ends the row loop. The grid needs at least windowSize rows and
        /// columns, or the window start goes negative.
        /// </summary>
        private static List<Point> FindPeaks(ScoreMap map, float threshold, int windowSize, int stride)
        {
            var minScore = map.GetThreshold() * threshold;
            var lastRow = false;

            var grid = map.GetGrid();
            var peak = new Point();
            var peaks = new List<Point>();

            var rows = grid.Length;
            var columns = grid[0].Length;
            for (int y = 0; y < rows; y += stride)
            {
                if (lastRow) break;
                int top;
                if (y + windowSize >= rows) { top = rows - windowSize; lastRow = true; } else { top = y; }
                var lastColumn = false;
                for (int x = 0; x < columns; x += stride)
                {
                    if (lastColumn) break;
                    int left;
                    if (x + windowSize >= columns) { left = columns - windowSize; lastColumn = true; } else { left = x; }
                    // On ties the first cell in row-major order wins, because only a strictly
                    // larger value replaces best.
                    var best = float.MinValue;
                    for (int u = 0; u < windowSize; u++)
                    {
                        var row = top + u;
                        for (int w = 0; w < windowSize; w++)
                        {
                            var column = left + w;
                            if (best < grid[row][column])
                            {
                                best = grid[row][column];
                                peak = new Point(column, row);
                            }
                        }
                    }
                    // Overlapping windows often share the same maximum, so duplicates are dropped.
                    // Contains is a linear search over the peaks found so far.
                    if (best >= minScore && !peaks.Contains(peak))
                    {
                        peaks.Add(peak);
                    }
                }
            }

            return peaks;
        }

        /// <summary>
        /// Starts from an empty candidate with score 0 and keeps the first strictly higher score.
        /// If no score is positive, the result is that empty candidate with offset (0,0).
        /// </summary>
        private static AlignmentCandidate SelectBestCandidate(List<AlignmentCandidate> candidates)
        {
            var count = candidates.Count;
            var best = new AlignmentCandidate();
            best.SetScore(0);
            for (int i = 0; i < count; i++)
            {
                if (candidates[i].GetScore() > best.GetScore())
                    best = candidates[i];
            }
            return best;
        }

        private static AlignmentCandidate EvaluateOffset(Point* points, Point* candidates, int pointCount, int candidateCount, Point offset, float weight)
        {
            var result = new AlignmentCandidate();
            // Score is the match count times weight, stored together with the offset that produced
            // it.
            var score = CountMatches(points, candidates, pointCount, candidateCount, offset) * weight;
            result.SetScore(score); result.SetOffsetX(offset.X); result.SetOffsetY(offset.Y);
            return result;
        }

        /// <summary>
        /// Counts the points that equal some candidate moved by offset. The break makes each point
        /// count at most once, so the result lies between 0 and pointCount, at a cost of up to
        /// pointCount × candidateCount comparisons.
        /// </summary>
        private static int CountMatches(Point* points, Point* candidates, int pointCount, int candidateCount, Point offset)
        {
            var matches = 0;
            for (int i = 0; i < pointCount; i++)
            {
                var point = points[i];
                for (int j = 0; j < candidateCount; j++)
                {
                    var candidate = candidates[j];
                    var shifted = new Point(candidate.X + offset.X, candidate.Y + offset.Y);
                    if (shifted == point) { matches++; break; }
                }
            }
            return matches;
        }

        /// <summary>
        /// Makes a deep copy through a full save and reload, so the cost grows with image size.
        /// CacheData runs while the stream is still open, before the using block disposes it.
        /// </summary>
        private static RasterImage CloneImage(RasterImage image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream);
                stream.Position = 0;
                var clone = (RasterImage)Image.Load(stream);
                clone.CacheData();
                return clone;
            }
        }

        /// <summary>
        /// Receives pixel chunks from LoadPartialArgb32Pixels in source coordinates and writes each
        /// chunk into target at the same rectangle moved by offset.
        /// </summary>
        private sealed class OffsetPixelLoader : IPartialArgb32PixelLoader
        {
            private RasterImage target;
            private Point offset;

            public OffsetPixelLoader(RasterImage target, Point offset) { this.target = target; this.offset = offset; }

            public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
            {
                var destination = new Rectangle(pixelsRectangle.X + offset.X, pixelsRectangle.Y + offset.Y, pixelsRectangle.Width, pixelsRectangle.Height);
                target.SaveArgb32Pixels(destination, pixels);
            }
        }

        /// <summary>
        /// Holds whole ARGB rows, starting with rows 0 to 2, so the image needs at least three
        /// rows. On a miss it loads the row and removes the key oldestRow, which starts at 0 and
        /// then advances by one. With rows asked for in increasing order it keeps three consecutive
        /// rows: asking for 3 drops 0, then asking for 4 drops 1.
        /// </summary>
        private sealed class RowCache
        {
            private RasterImage image;
            private Dictionary<int, int[]> rows;
            private int oldestRow;
            public RowCache(RasterImage image)
            {
                this.image = image;
                rows = new Dictionary<int, int[]>();
                rows[0] = image.LoadArgb32Pixels(new Rectangle(0, 0, image.Width, 1));
                rows[1] = image.LoadArgb32Pixels(new Rectangle(0, 1, image.Width, 1));
                rows[2] = image.LoadArgb32Pixels(new Rectangle(0, 2, image.Width, 1));
            }
            public int[] GetRow(int row)
            {
                if (rows.ContainsKey(row)) return rows[row];
                var pixels = image.LoadArgb32Pixels(new Rectangle(0, row, image.Width, 1));
                rows.Remove(oldestRow);
                rows.Add(row, pixels);
                oldestRow++;
                return pixels;
            }
        }

        private sealed class AlignmentCandidate
        {
            private float score;
            private int offsetX;
            private int offsetY;
            public float GetScore() { return score; }
            public void SetScore(float value) { score = value; }
            public int GetOffsetX() { return offsetX; }
            public void SetOffsetX(int value) { offsetX = value; }
            public int GetOffsetY() { return offsetY; }
            public void SetOffsetY(int value) { offsetY = value; }
        }

        /// <summary>
        /// Holds a score grid indexed [row][column] together with the reference value that
        /// FindPeaks scales by its threshold fraction.
        /// </summary>
        private sealed class ScoreMap
        {
            private float[][] grid;
            private float threshold;
            public float[][] GetGrid() { return grid; }
            public void SetGrid(float[][] value) { grid = value; }
            public float GetThreshold() { return threshold; }
            public void SetThreshold(float value) { threshold = value; }
        }
        private sealed class GridPair
        {
            private float[][] firstGrid;
            private float[][] secondGrid;
            public float[][] GetFirstGrid() { return firstGrid; }
            public void SetFirstGrid(float[][] value) { firstGrid = value; }
            public float[][] GetSecondGrid() { return secondGrid; }
            public void SetSecondGrid(float[][] value) { secondGrid = value; }
        }
    }
}
