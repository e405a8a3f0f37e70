using System;
using System.Collections.Generic;
using SelneNo.ExceptionHandling;
using SelneNo.FileFormats.Tiff;

namespace SelneNo.FileFormats.Core.Photo.Hdr
{
    /// <summary>
    /// Provides HDR processing of RasterImage array.
    /// </summary>
    public static partial class HdrProcessor
    {
        /// <summary>
        /// Selects up to `count` unique pixel positions: first roughly proportionally across brightness bins, then fills up with random picks from random bins.
        /// Returns list of Points (x,y).
        /// </summary>
        private static List<Point> GetSamplePixelsDistributed(RasterImage refImage, int count, int bins, int seed)
        {
            int w = refImage.Width;
            int h = refImage.Height;
            Random rnd = new Random(seed);

            // create bins
            List<Point>[] binPixels = new List<Point>[bins];
            for (int i = 0; i < bins; i++) binPixels[i] = new List<Point>();

            // count per bin for proportional distribution
            long[] binCount = new long[bins];

            // Fill bins by scanning image row by row.
            for (int row = 0; row < h; row++)
            {
                int[] scanline = refImage.LoadArgb32Pixels(new Rectangle(0, row, w, 1));
                for (int x = 0; x < w; x++)
                {
                    int argb = scanline[x];
                    int r = ((argb) >> 16) & 0xFF;
                    int g = (argb >> 8) & 0xFF;
                    int b = argb & 0xFF;
                    // luminance: simple approx
                    int lum = (int)((0.2126 * r + 0.7152 * g + 0.0722 * b) / 256.0 * bins);
                    if (lum < 0) lum = 0;
                    else if (lum >= bins) lum = bins - 1;
                    binPixels[lum].Add(new Point(x, row));
                    binCount[lum]++;
                }
            }

            // total pixels (should be w*h)
            double total = 0;
            for (int i = 0; i < bins; i++) total += binCount[i];

            // how many samples per bin (proportional), but at least 1 for non-empty bins
            int[] perBin = new int[bins];
            int assigned = 0;
            for (int i = 0; i < bins; i++)
            {
                if (binCount[i] == 0)
                {
                    perBin[i] = 0;
                    continue;
                }
                int need = (int)Math.Round(count * (binCount[i] / total));
                // Every non-empty bin gets at least one sample, so rare brightness levels are
                // still represented.
                if (need < 1) need = 1;
                if (need > binPixels[i].Count) need = binPixels[i].Count; // can't pick more than available
                perBin[i] = need;
                assigned += need;
            }

            // Adjust if our rounding assigned too many/too few
            int diff = count - assigned;
            // Rounding and the one-per-bin minimum can miss the target; a single forward pass
            // nudges bins up or down and may leave a remainder.
            int sign = diff > 0 ? 1 : -1;
            diff = Math.Abs(diff);
            int idxBin = 0;
            while (diff > 0 && idxBin < bins)
            {
                if (binCount[idxBin] == 0)
                {
                    idxBin++;
                }
                else if (sign > 0 && perBin[idxBin] < binPixels[idxBin].Count)
                {
                    perBin[idxBin]++;
                    diff--;
                }
                else if (sign < 0 && perBin[idxBin] > 1)
                {
                    perBin[idxBin]--;
                    diff--;
                }
                else
                {
                    idxBin++;
                }
            }

            // Choose pixels from each bin (random without replacement)
            bool[,] chosen = new bool[h, w];
            List<Point> selected = new List<Point>(count);

            for (int b = 0; b < bins; b++)
            {
                var lst = binPixels[b];
                if (lst.Count == 0) continue;
                // shuffle the bin, then take its first pixels
                for (int k = lst.Count - 1; k > 0; k--)
                {
                    int j = rnd.Next(k + 1);
                    Point tmp = lst[k];
                    lst[k] = lst[j];
                    lst[j] = tmp;
                }

                int want = perBin[b];
                for (int k = 0; k < want && k < lst.Count; k++)
                {
                    Point p = lst[k];
                    if (!chosen[p.Y, p.X])
                    {
                        selected.Add(p);
                        chosen[p.Y, p.X] = true;
                    }
                }
            }

            // If still not enough, try a limited number of random picks from random bins
            int attempts = 0;
            // Top-up picking is capped at bins*10 attempts, so fewer than count points may come
            // back.
            while (selected.Count < count && attempts < bins * 10)
            {
                var lst = binPixels[rnd.Next(bins)];
                if (lst.Count != 0)
                {
                    Point p = lst[rnd.Next(lst.Count)];
                    if (!chosen[p.Y, p.X])
                    {
                        selected.Add(p);
                        chosen[p.Y, p.X] = true;
                    }
                }
                attempts++;
            }

            return selected;
        }

        /// <summary>
        /// Gets the most exposed index.
        /// </summary>
        /// <param name="images">Input images.</param>
        /// <returns>Index of the most exposed image in the <paramref name="images"/>; 0 if none images is exposed.</returns>
        private static int GetMostExposedIndex(RasterImage[] images)
        {
            // Returns the first image whose EXIF exposure bias is exactly 0; every image must have
            // EXIF data, otherwise an exception is thrown.
            int i = 0;
            foreach (RasterImage image in images)
            {
                if (image.ExifData == null)
                {
                    throw new NullReferenceException(
                        ExceptionMessages.RequiredExifDataIsMissing);
                }

                TiffSRational exposureBias = image.ExifData.ExposureBiasValue;
                if (exposureBias != null && exposureBias.Value == 0)
                {
                    return i;
                }

                i++;
            }

            return 0;
        }

        /// <summary>
        /// HDR processing of <paramref name="images"/> array.
        /// </summary>
        /// <param name="images">Images for processing.</param>
        /// <param name="options">Processing options.</param>
        /// <returns>Array of the response function.</returns>
        public static int[] Process(RasterImage[] images, HdrImageOptions options)
        {
            int imageCount = images.Length;
            int sampleCount = options.SampleCount;

            int mostExposedIndex = GetMostExposedIndex(images);
            int width = images[mostExposedIndex].Width;
            int height = images[mostExposedIndex].Height;

            // Automatic count is one sample per 100000 pixels with a floor of 100; a 24-megapixel
            // frame gives 240.
            if (sampleCount == 0)
            {
                sampleCount = (int)Math.Max((width * height) / 100000F, 100);
            }

            for (int i = 0; i < imageCount; i++)
            {
                // Image data is cached before alignment and sampling, which read pixels many
                // times.
                images[i].CacheData();
            }

            if (options.AlignImages)
            {
                FrameAligner.Process(images, new FrameAlignerOptions());
            }

            // pixels selection
            List<Point> distributed = GetSamplePixelsDistributed(images[mostExposedIndex], sampleCount, 64, 84);

            RenderState9[] cb = new RenderState9[imageCount];
            for (int i = 0; i < imageCount; i++)
            {
                cb[i] = RenderState9.Create(images[i], distributed);
            }

            // matrix creation
            float[][][] smoothing = new float[3][][];

            for (int ch = 0; ch < 3; ch++)
            {
                smoothing[ch] = GetSmoothingMatrix(cb, options.SmoothFactor, ch);
            }

            ColorLookupTable processing = new ColorLookupTable();

            processing.Initialize(cb, smoothing, width, height, mostExposedIndex);
            processing.Process();

            return processing.Response();
        }

        internal static float GaussianWeight(float z)
        {
            // Gives weight 1 at the midpoint 127.5 and lower weight toward 0 and 255; at z=0 it is
            // about 0.17.
            return (float)Math.Exp(-Math.Pow((z - 127.5f) / 96.0, 2));
        }
    }
}
