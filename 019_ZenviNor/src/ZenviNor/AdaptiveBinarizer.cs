using System;

namespace ZenviNor
{
    /// <summary>
    /// Turns a packed 3-byte-per-pixel colour image into black and white by comparing each pixel
    /// with the mean brightness of its square neighbourhood.
    /// </summary>
    public class AdaptiveBinarizer : IImagePreprocessor
    {
        /// <summary>
        /// Gets or sets the window size used for local adaptive binarization.
        /// </summary>
        /// <remarks>
        /// The value defines the local neighborhood size (kernel size) around each pixel.
        /// Larger values produce smoother binarization but may reduce local contrast sensitivity.
        /// The value is expected to be a positive odd integer (e.g., 3, 5, 7, 9, 11).
        /// </remarks>
        public int WindowSize { get; set; } = 15;

        /// <summary>
        /// Gets or sets the offset value used in adaptive thresholding.
        /// </summary>
        /// <remarks>
        /// A constant subtracted from the calculated local threshold.
        /// Positive values lower the threshold, so more pixels turn white.
        /// Negative values raise the threshold.
        /// </remarks>
        public int Offset { get; set; } = 10;

        /// <summary>
        /// The image must hold at least 3 * width * height bytes in B, G, R order; the output has
        /// the same length, with all three channels of a pixel set to 0 or 255.
        /// </summary>
        public byte[] Preprocess(byte[] image, int width, int height)
        {
            var binaryImage = new byte[image.Length];
            // Half of the window size
            int halfWindow = WindowSize / 2;

            // Converting 24 bit RGB into gray scale image is based on PRILATRO-R BT 601 standard
            // Y = 0,299 * R + 0,587 * G + 0,114 * B
            const double blueCoef = 0.114;
            const double greenCoef = 0.587;
            const double redCoef = 0.299;

            var gray = new byte[image.Length];
            for (var i = 0; i < width; i++)
            {
                for (var j = 0; j < height; j++)
                {
                    // Gray values are stored only at each pixel's first byte offset; the other two
                    // bytes of gray stay unused.
                    var p = 3 * (j * width + i);
                    // The blue coefficient is applied to the first byte and red to the third,
                    // matching BGR byte order. Example: bytes 0, 0, 255 give gray 76.
                    gray[p] = (byte)(blueCoef * image[p] + greenCoef * image[p + 1] + redCoef * image[p + 2]);
                }
            }

            // Main loop
            for (var x = 0; x < width; x++)
            {
                for (var y = 0; y < height; y++)
                {
                    // Window sums are recomputed for every pixel, so the cost grows with width *
                    // height * WindowSize squared.
                    double windowSum = 0;

                    // Only pixels inside the image are counted, so near edges the mean uses a
                    // clipped window rather than padding.
                    int validPixels = 0;

                    for (int dx = -halfWindow; dx <= halfWindow; dx++)
                    {
                        for (int dy = -halfWindow; dy <= halfWindow; dy++)
                        {
                            
                            var xf = x + dx;
                            var yf = y + dy;

                                // Making sure that sub portion of the image is within the bounds
                            if (xf >= 0 && xf < width && yf >= 0 && yf < height)
                            {
                                int pixelIndex = 3 * (yf * width + xf);
                                windowSum += gray[pixelIndex];
                                validPixels++;
                            }
                        }
                    }
                    // Compute the threshold: Mean-Offset
                    var threshold = windowSum / validPixels - Offset;
                    var idx = 3 * (y * width + x);
                    var targetByte = (byte)(gray[idx] > threshold ? 255 : 0);
                    // Set the pixel to black or white based on the threshold
                    binaryImage[idx] = binaryImage[idx+1] = binaryImage[idx+2] = targetByte;
                }
            }
            return binaryImage;
        }
    }
}
