/*
 * Turns a set of exposures into an int array. Process picks a reference image by Exif exposure
 * bias, caches every image, can align the images first, and samples pixel positions from the
 * reference so that each brightness level is represented. States are then built per image at those
 * positions, a smoothed set is computed per colour channel, and WeightGrid receives both through
 * syb, syf and syg, called in that order.
 */
namespace SelneNo.FileFormats.Core.Photo.Hdr
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static unsafe partial class HdrProcessor
    {
        /// <summary>
        /// Groups pixels into binCount brightness bins and gives each bin a share of sampleCount
        /// proportional to its size. Points are then drawn from shuffled bins using a Random seeded
        /// with seed, so the same image and seed give the same points. Every pixel is stored in a
        /// bin, so memory grows with image size.
        /// </summary>
        private static List<Point> SelectSamplePoints(RasterImage image, int sampleCount, int binCount, int seed)
        {
            var random = new Random(seed);
            var width = image.Width;
            var height = image.Height;
            var bins = new List<Point>[binCount];
            for (int i = 0; i < binCount; i++)
            {
                bins[i] = new List<Point>();
            }
            var histogram = new long[binCount];
            for (int y = 0; y < height; y++)
            {
                var row = image.LoadArgb32Pixels(new Rectangle(0, y, width, 1));
                for (int x = 0; x < width; x++)
                {
                    var pixel = row[x];
                    var red = (pixel >> 16) & 0xFF;
                    var green = (pixel >> 8) & 0xFF;
                    var blue = pixel & 0xFF;
                    // Weighted sum of the 8-bit channels, scaled to the bin range. For red 200,
                    // green 100 and blue 50 the sum is 117.65, and 117.65 / 256 × 64 = 29.4 gives
                    // bin 29. White gives 63.75, which is bin 63.
                    var bin = (int)((0.2126 * red + 0.7152 * green + 0.0722 * blue) / 256.0 * binCount);
                    if (bin < 0) bin = 0;
                    else if (bin >= binCount) bin = binCount - 1;
                    bins[bin].Add(new Point(x, y));
                    histogram[bin]++;
                }
            }

            var total = 0.0;
            for (int i = 0; i < binCount; i++)
            {
                total += histogram[i];
            }

            var quotas = new int[binCount];
            int assigned = 0;
            for (int index = 0; index < binCount; index++)
            {
                if (histogram[index] == 0) { quotas[index] = 0; continue; }
                // A bin of 30 pixels out of 10,000 gets a share of 0.3 of 100 samples, which
                // rounds to 0 and is raised to 1. The share is also capped at the bin's size.
                var quota = (int)Math.Round(sampleCount * (histogram[index] / total));
                if (quota < 1) quota = 1;
                if (quota > bins[index].Count) quota = bins[index].Count;
                quotas[index] = quota;
                assigned += quota;
            }

            // Rounding and the minimum of 1 can leave the total off. Samples are added or removed
            // one at a time starting from bin 0, staying on a bin until it is full or down to 1,
            // so the darkest bins absorb the difference first.
            var remainder = sampleCount - assigned;
            var direction = remainder > 0 ? 1 : -1;
            remainder = Math.Abs(remainder);
            int current = 0;
            while (remainder > 0 && current < binCount)
            {
                if (histogram[current] == 0) { current++; continue; }
                if (direction > 0 && quotas[current] < bins[current].Count) { quotas[current]++; remainder--; }
                else if (direction < 0 && quotas[current] > 1) { quotas[current]--; remainder--; }
                else current++;
            }

            var result = new List<Point>(sampleCount);
            var used = new bool[height, width];
            for (int i = 0; i < binCount; i++)
            {
                var list = bins[i];
                if (list.Count == 0) continue;
                // A Fisher–Yates shuffle, so taking the first quota entries is a uniform random
                // pick.
                for (int j = list.Count - 1; j > 0; j--)
                {
                    int swap;
                    swap = random.Next(j + 1);
                    var tmp = list[j]; list[j] = list[swap]; list[swap] = tmp;
                }
                var take = quotas[i];
                for (int j = 0; j < take && j < list.Count; j++)
                {
                    var point = list[j];
                    if (!used[point.Y, point.X]) { result.Add(point); used[point.Y, point.X] = true; }
                }
            }
            // Random top-up, limited to binCount × 10 attempts whether or not they hit, so the
            // result can still be shorter than sampleCount.
            int guard = 0;
            while (result.Count < sampleCount && guard < binCount * 10)
            {
                var binIndex = random.Next(binCount);
                var list = bins[binIndex];
                if (list.Count == 0) { guard++; continue; }
                var point = list[random.Next(list.Count)];
                if (!used[point.Y, point.X]) { result.Add(point); used[point.Y, point.X] = true; }
                guard++;
            }

            return result;
        }

        /// <summary>
        /// Returns the first image whose exposure bias is present and exactly 0, or 0 otherwise.
        /// The search stops at the match, so missing Exif data throws only before it.
        /// </summary>
        private static int FindStandardImageIndex(RasterImage[] images)
        {
            int index = 0;
            foreach (var image in images)
            {
                if (image.ExifData == null)
                {
                    throw new NullReferenceException(StringDecoder.DecodeString(312512671));
                }
                var bias = image.ExifData.ExposureBiasValue;
                if (bias != null && bias.Value == 0f) return index;
                index++;
            }
            return 0;
        }

        public static int[] Process(RasterImage[] images, HdrImageOptions options)
        {
            var imagesCount = images.Length;
            var sampleCount = options.SampleCount;
            var standardImageIndex = FindStandardImageIndex(images);
            var width = images[standardImageIndex].Width;
            var height = images[standardImageIndex].Height;

            if (sampleCount == 0)
            {
                // One sample per 100,000 pixels, with a minimum of 100: 6000×4000 gives 240, and
                // 1920×1080 gives 20.7, raised to 100.
                sampleCount = (int)Math.Max((width * height) / 100000f, 100);
            }

            for (int i = 0; i < imagesCount; i++)
            {
                images[i].CacheData();
            }

            if (options.AlignImages)
            {
                // Default options make image 0 the alignment reference and let shifted copies
                // replace, and dispose, entries of images before sampling.
                FrameAligner.Process(images, new FrameAlignerOptions());
            }

            var samplePoints = SelectSamplePoints(images[standardImageIndex], sampleCount, 64, 84);

            var rawDatas = new RasterEncodingState[imagesCount];
            for (int i = 0; i < imagesCount; i++)
            {
                rawDatas[i] = RasterEncodingState.qln(images[i], samplePoints);
            }

            var smooth = new float[3][];
            for (int c = 0; c < 3; c++)
                smooth[c] = ctoo(rawDatas, options.SmoothFactor, c);

            var processor = new WeightGrid();
            processor.syb(rawDatas, smooth, width, height, standardImageIndex);
            processor.syf();
            return processor.syg();
        }

        /// <summary>
        /// Peaks at 1 for 127.5: 31.5 gives exp(-1) ≈ 0.37, and 0 or 255 give about 0.17.
        /// </summary>
        internal static float ResponseWeight(float value) { return (float)Math.Exp(-Math.Pow((value - 127.5f) / 96.0, 2)); }
    }
}
