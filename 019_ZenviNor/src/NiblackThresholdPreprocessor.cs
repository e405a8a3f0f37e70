/*
 * Binarizes a 3-byte-per-pixel image with a Niblack local threshold. Preprocess first builds a
 * gray buffer, then compares each pixel with the mean plus k times the standard deviation of its
 * surrounding window, writing white above it and black otherwise.
 */
using ZenviNor;

internal sealed class NiblackThresholdPreprocessor : IImagePreprocessor
{
    private int windowSize = 41;

    public NiblackThresholdPreprocessor()
    {
    }

    public int GetWindowSize()
    {
        NiblackThresholdPreprocessor preprocessor = this;
        return preprocessor.windowSize;
    }

    /// <summary>
    /// Size is stored without checks; 0 or 1 gives a window of the pixel alone, while -2 or less
    /// leaves every window empty and Preprocess divides by zero.
    /// </summary>
    public void SetWindowSize(int size)
    {
        windowSize = size;
    }

    public byte[] Preprocess(byte[] rawBytes, int width, int height)
    {
        int windowSize = this.windowSize;
        // The default 41 gives halfWindow 20 and offsets -20 to 20; size 40 also gives a 41-by-41
        // window.
        int halfWindow = windowSize / 2;

        byte[] result = new byte[rawBytes.Length];
        byte[] grayScaleImage = new byte[rawBytes.Length];

        double rWeight = 0.299, gWeight = 0.587, bWeight = 0.114;
        // Convert to grayscale
        for (int y = 0; y < width; y++)
        {
            for (int x = 0; x < height; x++)
            {
                int index = (x * width + y) * 3;
                // The first byte of each pixel gets the blue weight, so input is read as blue,
                // green, red, and only that first byte of the gray buffer is written.
                grayScaleImage[index] =
                    (byte)(bWeight * rawBytes[index] + gWeight * rawBytes[index + 1] +
                           rWeight * rawBytes[index + 2]);
            }
        }
// Niblack threshold
        double k = -0.7; // Niblack parameter
        for (int y = 0; y < width; y++)
        {
            for (int x = 0; x < height; x++)
            {
                int sum = 0;
                double sumOfSquares = 0;
                int count = 0;

                // Offsets outside the image are skipped, so border windows hold fewer samples: a
                // corner pixel with halfWindow 20 counts 21 by 21, or 441.
                for (int dy = -halfWindow; dy <= halfWindow; dy++)
                {
                    for (int dx = -halfWindow; dx <= halfWindow; dx++)
                    {
                        int ny = y + dy;
                        int nx = x + dx;

                        if (ny >= 0 && ny < width && nx >= 0 && nx < height)
                        {
                            int posn = (nx * width + ny) * 3;
                            int pixelValue = grayScaleImage[posn];

                            // Sum for mean calculation
                            sum += pixelValue;

                            // Sum of squares for std. deviation calculation
                            sumOfSquares += pixelValue * pixelValue;

                            count++;
                        }
                    }
                }

                // Compute mean and standard deviation
                int mean = sum / count;
                double stdDev = System.Math.Sqrt(sumOfSquares / count - mean * mean);

                // Set threshold
                double threshold = mean + k * stdDev;

                // Compare pixel value to threshold and assign binary color
                int position = (x * width + y) * 3;
                // The mean is an integer and truncates; mean 120, deviation 20 and k -0.7 give a
                // threshold of 106, so a gray value of 110 becomes 255.
                byte color = (byte)(grayScaleImage[position] > threshold ? 255 : 0);

                result[position] = result[position + 1] = result[position + 2] = color;
            }
        }

        // Return binarized image
        return result;
    }
}
