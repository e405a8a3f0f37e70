/*
 * Aligns a set of frames to one chosen standard frame by matching feature points. For each frame,
 * a copy is turned to grayscale and blurred, and the local maxima of a score grid that reach a
 * cutoff based on its mean become its feature points. The standard's points are computed once. For
 * every other frame, integer shifts within the maximum offset are scored by how many standard
 * points an image point lands on, and the best shift is kept if it scores at least 90. When
 * modifying is on, a shifted copy replaces the frame in the caller's array and the old frame is
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo.ImageFilters.FilterOptions;

namespace SelneNo.FileFormats.Core.Photo
{
    /// <summary>
    /// Provides alignment of images by feature points.
    /// </summary>
    public static partial class FrameAligner
    {
        /// <summary>
        /// Aligns the images and returns their offsets.
        /// </summary>
        /// <param name="images">Input images.</param>
        /// <param name="options">Processing options.</param>
        /// <returns>Offsets images array.</returns>
        public static List<Point?> Process(RasterImage[] images, FrameAlignerOptions options)
        {
            // Null options fall back to the same defaults as FrameAlignerOptions: standard index
            // 0, threshold 0.3, maximum offset 20, and modifying images on. The index is not
            // range-checked, so an out-of-range value throws when images is indexed.
            int standard = options?.StandardImageIndex ?? 0;
            RasterImage standardImage = images[standard];
            // This threshold only affects the standard's points; GetImageOffset finds the other
            // frames' points with a fixed 0.3.
            float threshold = options?.Threshold ?? 0.3f;
            int maxOffset = options?.MaxOffset ?? 20;
            bool modify = options?.ModifyImages ?? true;
            var offsets = new List<Point?>();
            // The standard frame always gets offset (0,0) at its own index, so the list is indexed
            // like the images whatever the standard index is.
            // Feature points of the standard are found once and reused for every other frame.
            List<Point> standardPoints = GetFeaturePoints(standardImage, threshold, 0.02f, 3);
            for (int i = 0; i < images.Length; i++)
            {
                if (i == standard)
                {
                    offsets.Add(new Point(0, 0));
                    continue;
                }

                Point? offset;
                RasterImage img = GetAlignedImage(standardPoints, maxOffset, modify, images[i], standardImage, out offset);
                // A null entry means no shift scored 90 or more, and that frame stays as it was.
                offsets.Add(offset);
                // A different instance is a new aligned copy, so the original is disposed and its
                // slot overwritten; callers see the aligned frames through the array they passed
                // in.
                if (img != images[i])
                {
                    images[i].Dispose();
                    images[i] = img;
                }
            }

            return offsets;
        }

        /// <summary>
        /// Returns the image itself when no offset was found, when modifying is off, or when the
        /// offset is zero. Otherwise it returns a new image holding the frame's pixels shifted by
        /// the offset. The out offset is set in every case.
        /// </summary>
        private static RasterImage GetAlignedImage(List<Point> standardPoints, int maxOffset, bool modify, RasterImage image, RasterImage standardImage, out Point? offset)
        {
            offset = GetImageOffset(image, maxOffset, standardPoints);
            if (!offset.HasValue) return image;
            Point off = offset.Value;
            if (!modify || off.X == 0 && off.Y == 0)
            {
                return image;
            }

            // The canvas starts as a copy of the standard frame, so it has the standard's size,
            // and the strip the shift leaves uncovered keeps the standard's pixels. EXIF data is
            // taken from the shifted frame, not the standard.
            RasterImage aligned = CreateCustomImage(standardImage);
            aligned.ExifData = image.ExifData;
            // The source rectangle covers only pixels that stay inside the image after the shift;
            // for offset (5,-3) on 100x80 it is (0,3,95,77).
            Rectangle rect = new Rectangle(
                Math.Max(0, -off.X), Math.Max(0, -off.Y),
                image.Width - Math.Abs(off.X),
                image.Height - Math.Abs(off.Y));
            // The loader writes each chunk at its source position plus the offset, so a pixel at
            // (x,y) lands at (x+offX, y+offY).
            IPartialArgb32PixelLoader loader = new OffsetPixelLoader(aligned, off);

            image.LoadPartialArgb32Pixels(rect, loader);

            return aligned;
        }

        /// <summary>
        /// Works on a copy that is disposed at the end, so the grayscale and blur steps never touch
        /// the source image. The points are in score-grid coordinates and are found with a step of
        /// 1.
        /// </summary>
        private static List<Point> GetFeaturePoints(RasterImage sourceImage, float threshold, float incrementalDivisor, int kernelSize)
        {
            using (RasterImage image = CreateCustomImage(sourceImage))
            {
                image.Grayscale();
                Rectangle rect = image.Bounds;
                image.Filter(rect, new GaussianBlurFilterOptions(3, 1) { BordersProcessing = false, IgnoreAlpha = true });
                ScoreGrid grid = ComputeScoreGrid(ExtractMatrix(image), incrementalDivisor, kernelSize);
                return GetFeaturePoints(grid, threshold, kernelSize, 1);
            }
        }

        /// <summary>
        /// Slides a kernelSize square window over the grid by step and keeps each window's maximum
        /// position when that value reaches mean times threshold. A window that would cross the
        /// bottom or right edge is pulled back to end at the edge, and that row or column loop then
        /// stops. With height 10, kernel 3 and step 4, rows start at 0, 4 and then 7 instead of 8.
        /// The grid must be at least kernelSize in each direction.
        /// </summary>
        private static List<Point> GetFeaturePoints(ScoreGrid grid, float threshold, int kernelSize, int step)
        {
            float maxValue = grid.GetMean() * threshold;
            bool lastRow = false;
            float[][] matrix = grid.GetGrid();

            Point cur = default(Point);
            List<Point> res = new List<Point>();
            int height = matrix.Length;
            int width = matrix[0].Length;

            for (int i = 0; i < height; i += step)
            {
                if (lastRow)
                {
                    break;
                }
                int startY;
                if (i + kernelSize >= height)
                {
                    startY = height - kernelSize;
                    lastRow = true;
                }
                else
                {
                    startY = i;
                }
                bool lastCol = false;

                for (int j = 0; j < width; j += step)
                {
                    if (lastCol)
                    {
                        break;
                    }

                    int startX;
                    if (j + kernelSize >= width)
                    {
                        startX = width - kernelSize;
                        lastCol = true;
                    }
                    else
                    {
                        startX = j;
                    }

                    float maxPoint = float.MinValue;
                    for (int y = 0; y < kernelSize; y++)
                    {
                        int absY = startY + y;
                        for (int x = 0; x < kernelSize; x++)
                        {
                            int absX = startX + x;
                            // The strict comparison keeps the first maximum in row-major order
                            // when values tie.
                            if (maxPoint < matrix[absY][absX])
                            {
                                maxPoint = matrix[absY][absX];
                                cur = new Point(absX, absY);
                            }
                        }
                    }

                    if (maxPoint >= maxValue)
                    {
                        // Overlapping windows often share a maximum, so each point is added only
                        // once.
                        if (!res.Contains(cur)) res.Add(cur);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Tries every candidate shift and returns as soon as one scores 100. Otherwise it returns
        /// the best shift only when its score reaches 90, else null.
        /// </summary>
        private static Point? GetImageOffset(RasterImage image, int maxOffset, List<Point> standartPoints)
        {
            List<Point> imagePoints = GetFeaturePoints(image, 0.3f, 0.02f, 3);
            // The score is a percentage of this frame's point count: with 40 points each match is
            // worth 2.5, so 36 matched standard points give 90.
            float incremental = 100.0f / imagePoints.Count;

            AlignmentCandidate maxRes = new AlignmentCandidate();
            List<AlignmentCandidate> results = new List<AlignmentCandidate>();

            unsafe
            {
                // Pins array copies of both lists so GetResult can read them through pointers; the
                // pins last until this block ends.
                fixed (Point* stdPointsPtr = standartPoints.ToArray())
                fixed (Point* imgPointsPtr = imagePoints.ToArray())
                {
                    int sCount = standartPoints.Count;
                    int iCount = imagePoints.Count;

                    // Each (j,i) pair is tried as (j,i), (j,-i), (-j,i) and (-j,-i), so X and Y
                    // each range from -(maxOffset-1) to maxOffset-1. When i or j is 0, the same
                    // shift is scored more than once.
                    for (int i = 0; i < maxOffset; i++)
                    {
                        for (int j = 0; j < maxOffset; j++)
                        {
                            AlignmentCandidate cur = GetResult(stdPointsPtr, imgPointsPtr, sCount, iCount, new Point(j, i), incremental);
                            if (maxRes.GetScore() < cur.GetScore())
                            {
                                maxRes = cur;
                            }

                            if (maxRes.GetScore() >= 100)
                            {
                                return new Point(maxRes.GetOffsetX(), maxRes.GetOffsetY());
                            }

                            results.Add(cur);

                            cur = GetResult(stdPointsPtr, imgPointsPtr, sCount, iCount, new Point(j, -i), incremental);
                            if (maxRes.GetScore() < cur.GetScore())
                            {
                                maxRes = cur;
                            }

                            if (maxRes.GetScore() >= 100)
                            {
                                return new Point(maxRes.GetOffsetX(), maxRes.GetOffsetY());
                            }

                            results.Add(cur);

                            cur = GetResult(stdPointsPtr, imgPointsPtr, sCount, iCount, new Point(-j, i), incremental);
                            if (maxRes.GetScore() < cur.GetScore())
                            {
                                maxRes = cur;
                            }

                            if (maxRes.GetScore() >= 100)
                            {
                                return new Point(maxRes.GetOffsetX(), maxRes.GetOffsetY());
                            }

                            results.Add(cur);

                            cur = GetResult(stdPointsPtr, imgPointsPtr, sCount, iCount, new Point(-j, -i), incremental);
                            if (maxRes.GetScore() < cur.GetScore())
                            {
                                maxRes = cur;
                            }

                            if (maxRes.GetScore() >= 100)
                            {
                                return new Point(maxRes.GetOffsetX(), maxRes.GetOffsetY());
                            }

                            results.Add(cur);
                        }
                    }
                }
            }

            // GetAverageResult picks the highest-scoring stored candidate, taking the earliest on
            // ties, rather than averaging. Below a best score of 90 the frame counts as unmatched.
            AlignmentCandidate res = GetAverageResult(results);
            if (maxRes.GetScore() < 90) return null;
            return new Point(res.GetOffsetX(), res.GetOffsetY());
        }

        private static AlignmentCandidate GetAverageResult(List<AlignmentCandidate> results)
        {
            int length = results.Count;

            AlignmentCandidate maxRes = new AlignmentCandidate();
            maxRes.SetScore(0);
            for (int i = 0; i < length; i++)
            {
                if (results[i].GetScore() > maxRes.GetScore())
                {
                    maxRes = results[i];
                }
            }

            return maxRes;
        }

        /// <summary>
        /// Scales the match count by the per-point percentage and stores it in one candidate
        /// together with the shift that was tried.
        /// </summary>
        private static unsafe AlignmentCandidate GetResult(Point* standartPoints, Point* imagePoints, int stdSize, int imgSize, Point offset, float incremental)
        {
            AlignmentCandidate res = new AlignmentCandidate();

            float accuracy = GetPointsRate(standartPoints, imagePoints, stdSize, imgSize, offset) * incremental;
            res.SetScore(accuracy);
            res.SetOffsetX(offset.X);
            res.SetOffsetY(offset.Y);

            return res;
        }

        /// <summary>
        /// Counts the standard points that at least one image point, moved by offset, lands on. The
        /// break stops at the first hit, so each standard point counts once and the result is at
        /// most stdSize. The offset therefore maps frame coordinates onto standard coordinates.
        /// </summary>
        private static unsafe int GetPointsRate(Point* standartPoints, Point* imagePoints, int stdSize, int imgSize, Point offset)
        {
            int cur = 0;

            for (int i = 0; i < stdSize; i++)
            {
                Point stdPoint = standartPoints[i];
                for (int j = 0; j < imgSize; j++)
                {
                    Point imgPoint = imagePoints[j];
                    if (new Point(imgPoint.X + offset.X, imgPoint.Y + offset.Y) == stdPoint)
                    {
                        cur++;
                        break;
                    }
                }
            }

            return cur;
        }

        /// <summary>
        /// Makes an independent copy by saving the image to memory and loading it back. CacheData
        /// is called while the stream is still open, before the using block disposes it.
        /// </summary>
        private static RasterImage CreateCustomImage(RasterImage image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream);
                stream.Position = 0;
                RasterImage result = (RasterImage)Image.Load(stream);
                result.CacheData();
                return result;
            }
        }

        /// <summary>
        /// Holds the score grid and its mean; the mean times the threshold is the cutoff for
        /// feature points.
        /// </summary>
        private sealed class ScoreGrid
        {
            private float[][] grid;
            private float mean;

            public float[][] GetGrid()
            {
                return grid;
            }

            public void SetGrid(float[][] value)
            {
                grid = value;
            }

            public float GetMean()
            {
                return mean;
            }

            public void SetMean(float value)
            {
                mean = value;
            }
        }

        /// <summary>
        /// Holds one tried shift and its percentage score. A new instance starts with score 0 and
        /// offset (0,0), and the search uses it as the starting best.
        /// </summary>
        private sealed class AlignmentCandidate
        {
            private float score;

            private int offsetX;

            private int offsetY;

            public float GetScore()
            {
                return score;
            }

            public void SetScore(float value)
            {
                score = value;
            }

            public int GetOffsetX()
            {
                return offsetX;
            }

            public void SetOffsetX(int value)
            {
                offsetX = value;
            }

            public int GetOffsetY()
            {
                return offsetY;
            }

            public void SetOffsetY(int value)
            {
                offsetY = value;
            }
        }

        /// <summary>
        /// Holds two jagged float matrices behind paired getters and setters.
        /// </summary>
        private sealed class MatrixPair
        {
            private float[][] primaryMatrix;
            private float[][] secondaryMatrix;

            public float[][] GetPrimaryMatrix()
            {
                return primaryMatrix;
            }

            public void SetPrimaryMatrix(float[][] value)
            {
                primaryMatrix = value;
            }

            public float[][] GetSecondaryMatrix()
            {
                return secondaryMatrix;
            }

            public void SetSecondaryMatrix(float[][] value)
            {
                secondaryMatrix = value;
            }
        }

        /// <summary>
        /// Receives chunks from LoadPartialArgb32Pixels and saves each one into the target image at
        /// the chunk's rectangle moved by the offset.
        /// </summary>
        private sealed class OffsetPixelLoader : IPartialArgb32PixelLoader
        {
            private RasterImage image;
            private Point offset;

            public OffsetPixelLoader(RasterImage image, Point offset)
            {
                this.image = image;
                this.offset = offset;
            }

            /// <summary>
            /// Processes pixels.
            /// </summary>
            /// <param name="sourceRectangle">Rectangle for loading.</param>
            /// <param name="values">The argb-32 pixels.</param>
            /// <param name="inStartPoint">Start point for input pixels array.</param>
            /// <param name="inEndPoint">End point for input pixels array.</param>
            public void Process(Rectangle sourceRectangle, int[] values, Point inStartPoint, Point inEndPoint)
            {
                Rectangle rect = new Rectangle(sourceRectangle.X + offset.X, sourceRectangle.Y + offset.Y, sourceRectangle.Width, sourceRectangle.Height);
                image.SaveArgb32Pixels(rect, values);
            }
        }

        private sealed class RowCache
        {
            private RasterImage image;
            private Dictionary<int, int[]> rows;
            private int cacheCounter;

            /// <summary>
            /// Rows 0 to 2 are loaded up front, so the cache starts with three entries.
            /// </summary>
            public RowCache(RasterImage image)
            {
                this.image = image;
                rows = new Dictionary<int, int[]>();
                rows[ 0 ] = image.LoadArgb32Pixels(new Rectangle(0, 0, image.Width, 1));
                rows[ 1 ] = image.LoadArgb32Pixels(new Rectangle(0, 1, image.Width, 1));
                rows[ 2 ] = image.LoadArgb32Pixels(new Rectangle(0, 2, image.Width, 1));
            }

            /// <summary>
            /// On a miss, it loads the row and removes the entry keyed by the counter, which then
            /// increases. For rows requested in ascending order, three rows stay cached: asking for
            /// 3 evicts 0, then asking for 4 evicts 1.
            /// </summary>
            public int[] GetRow(int index)
            {
                if (rows.ContainsKey(index))
                {
                    return rows[index];
                }

                int[] row = image.LoadArgb32Pixels(new Rectangle(0, index, image.Width, 1));
                rows.Remove(cacheCounter);
                rows.Add(index, row);
                cacheCounter++;

                return row;
            }
        }
    }
}
