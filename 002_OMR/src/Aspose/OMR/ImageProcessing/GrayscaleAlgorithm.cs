using System;
using System.Drawing;

namespace Aspose.OMR.ImageProcessing {
    /// <summary>
    /// Represents grayscale image processing algorithm, converts image to grayscale.
    /// </summary>
    public class GrayscaleAlgorithm : IProcessingAlgorithm {
        /// <summary>
        /// Processes the image by converting each pixel to a gray pixel having its darkest channel value.
        /// </summary>
        /// <param name="image"></param>
        #region IProcessingAlgorithm Members
        public void Process(OmrImage image, Rectangle area) {
            var buffer = image.Buffer;
            int areaBottom = area.Y + area.Height;
            int areaRight = area.X + area.Width;
            int width = image.Width;
            for (int y = area.Y; y < areaBottom; y++) {
                var Y0 = y * width;
                for (int x = area.X; x < areaRight; x++) {
                    var i = (x + Y0) * OmrImage.BytesPerPixel;
                    // Taking the darkest channel keeps coloured pen marks dark. For example, (200,
                    // 40, 220) becomes 40 on all three channels.
                    var mediumBrightness = Math.Min(buffer[i + 2], Math.Min(buffer[i + 1], buffer[i]));
                    buffer[i] = mediumBrightness;
                    buffer[i + 1] = mediumBrightness;
                    buffer[i + 2] = mediumBrightness;
                }
            }
        }
        #endregion
    }
}
