/// <summary>
/// Represents algorithm for processing image - each pixel is converted to black or white depending on it's average 
/// color compared to the most red and the most badly red pixels in the selected area.
/// </summary>

using System;
using System.Drawing;

namespace Aspose.OMR.ImageProcessing {
    /// <summary>
    /// Binarizes an area around the midpoint of its brightest and darkest first-channel values. The
    /// area is expected to be grayscale already, since only the first channel is read.
    /// </summary>
    public class AverageThresholdAlgorithm : IProcessingAlgorithm {
        /// <summary>
        /// Processes the image by converting each pixel to a white or black one according to it's average color and
        /// average pixels color in the area.
        /// </summary>
        /// <param name="image"></param>
        /// <param name="area"></param>
        #region IProcessingAlgorithm Members
        public void Process(OmrImage image, Rectangle area) {
            var buffer = image.Buffer;

            int areaBottom = area.Y + area.Height;
            int areaRight = area.X + area.Width;
            int width = image.Width;
            // The threshold is computed once, before any pixel is rewritten, so every pixel is
            // compared with the original range.
            byte red = FindMostRedAndLessRedColor(buffer, width, area);
            for (int y = area.Y; y < areaBottom; y++) {
                int y0 = y * width;
                for (int x = area.X; x < areaRight; x++) {
                    int i = (x + y0) * OmrImage.BytesPerPixel;
                    // Pixels at or above the midpoint become white, and the rest become black. For
                    // example, with a minimum of 40 and a maximum of 200, the midpoint is 120, so
                    // 120 turns white and 119 turns black.
                    byte color = (byte)(buffer[i] >= red ? 255 : 0);
                    buffer[i] = color;
                    buffer[i + 1] = color;
                    buffer[i + 2] = color;
                }
            }
        }
        #endregion

        /// <summary>
        /// Finds most red and badly red pixel.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="width"></param>
        /// <param name="area"></param>
        /// <returns></returns>
        private static byte FindMostRedAndLessRedColor(Byte[] buffer, int width, Rectangle area) {
            // Seeds both extremes from the first pixel of the area, so only area values set the range.
            byte brightnessMax = buffer[(area.X + area.Y * width) * OmrImage.BytesPerPixel];
            byte brightnessMin = brightnessMax;
            int areaBottom = area.Y + area.Height;
            int areaRight = area.X + area.Width;
            for (int y = area.Y; y < areaBottom; y++) {
                int y0 = y * width;
                for (int x = area.X; x < areaRight; x++) {
                    int i = (x + y0) * OmrImage.BytesPerPixel;
                    byte brightness = buffer[i];
                    // The else-if relies on max and min starting equal. A value that raises the
                    // max can never also be a new min.
                    if (brightnessMax < brightness)
                        brightnessMax = brightness;
                    else if (brightnessMin > brightness)
                        brightnessMin = brightness;
                }
            }

            // The sum is done in int, so it cannot overflow a byte. For example, (10 + 255) / 2 =
            // 132.
            return (byte)((brightnessMin + brightnessMax) / 2);
        }
    }
}
