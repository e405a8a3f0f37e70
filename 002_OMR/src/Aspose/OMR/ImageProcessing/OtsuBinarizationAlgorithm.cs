using System;
using System.Drawing;

namespace Aspose.OMR.ImageProcessing {
    /// <summary>
    /// Threshold algorithm implemntation
    /// </summary>
    public class OtsuBinarizationAlgorithm : IProcessingAlgorithm {
        #region IProcessingAlgorithm implementation

        /// <summary>
        /// Processes the image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="area">The area.</param>
        public void Process(OmrImage image, Rectangle area) {
            // This is Otsu thresholding. It picks the histogram split that maximizes between-class
            // variance, then binarizes the area.
            ProcessBitmap(image, area);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Processes the bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap.</param>
        private static void ProcessBitmap(OmrImage image, Rectangle area) {
            byte threshold = GetTreshold(image, area);
            var buffer = image.Buffer;
            int areaBottom = area.Y + area.Height;
            int areaRight = area.X + area.Width;
            int width = image.Width;
            for (int y = area.Y; y < areaBottom; y++) {
                int y0 = y * width;
                for (int x = area.X; x < areaRight; x++) {
                    int i = (x + y0) * OmrImage.BytesPerPixel;
                    // Pixels at or below the threshold become black, and the rest become white, so
                    // the threshold level itself falls in the dark class.
                    byte color = (byte)(buffer[i] <= threshold ? 0 : 255);
                    buffer[i] = color;
                    buffer[i + 1] = color;
                    buffer[i + 2] = color;
                }
            }
        }

        /// <summary>
        /// Gets the treshold for specified bitmap
        /// </summary>
        /// <param name="bitmap">The bitmap.</param>
        /// <returns></returns>
        private static byte GetTreshold(OmrImage image, Rectangle area) {
            // This is a histogram of first-channel values only, which assumes the area has already
            // been converted to grayscale.
            int[] pixels = new int[256];
            var buffer = image.Buffer;
            int areaBottom = area.Y + area.Height;
            int areaRight = area.X + area.Width;
            int width = image.Width;
            for (int y = area.Y; y < areaBottom; y++) {
                int y0 = y * width;
                for (int x = area.X; x < areaRight; x++) {
                    int i = (x + y0) * OmrImage.BytesPerPixel;
                    pixels[buffer[i]]++;
                }
            }

            return GetTreshold(pixels);
        }

        /// <summary>
        /// Gets the treshold of the specified pixels.
        /// </summary>
        /// <param name="pixels">The pixels.</param>
        /// <returns></returns>
        private static Byte GetTreshold(int[] pixels) {
            // a temporary variable to work with
            float _value;

            // length of pixels
            int _length = pixels.Length;

            // sum of all pixels multiplied by their values
            float _sum = 0;

            int n = 0;

            // getting initial aggregates
            for (int i = 0; i < _length; i++) {
                int _pixel = pixels[i];
                // The weighted sum is held in float, which avoids int overflow on large areas at
                // some cost in precision.
                _sum += i * _pixel;
                n += _pixel;
            }

            // current sum of processed pixels
            float n1 = 0;

            // number of processed pixels
            int m = 0;

            float max = 0;

            int th = 0;

            // do it for all pixels
            for (int i = 0; i < _length; i++) {
                // count pixels
                m += pixels[i];

                // slip
                if (m == 0) {
                    // Skips leading empty bins, so an empty lower class never divides by zero.
                    continue;
                }

                // calculate next part of aggregate
                n1 += i * pixels[i];

                // do count left number of pixels
                int n2 = n - m;

                // the end ?
                if (n2 == 0) {
                    // Stops once the upper class is empty. For an empty or single-valued area, th
                    // stays 0.
                    break;
                }

                // calculate medium color
                _value = n1 / m;

                float _difference = (_sum - n1) / n2;
                // This is the unnormalized between-class variance m * n2 * (mean1 - mean2)^2. The
                // strict comparison keeps the lowest index on ties.
                float sigma = (float)m * (float)n2 * (_value - _difference) * (_value - _difference);

                if (sigma > max) {
                    max = sigma;
                    th = i;
                }
            }

            return (byte)(th);
        }

        #endregion
    }
}
