/// <summary>
/// Turns an image stored as three bytes per pixel into black and white using Otsu's method. It
/// computes a weighted grey value for each pixel, builds a 256-bin histogram and picks the
/// threshold that maximizes between-class variance. It then writes 0 or 255 into all three channels
/// of each pixel.
/// </summary>
internal sealed class OtsuThresholdPreprocessor : ZenviNor.IImagePreprocessor
{
    public byte[] Preprocess(byte[] inputPixels, int width, int height)
    {

        byte[] outputPixels = new byte[inputPixels.Length];
        int[] hist = new int[256];
        for (int c = 0; c < width; c++)
        {
            for (int r = 0; r < height; r++)
            {
                // Pixels are row-major with no row padding, so the input must hold at least 3 *
                // width * height bytes.
                int idx = 3 * (r * width + c);

                // These are the standard luma weights with the blue weight on the first byte, so
                // channels are read in B, G, R order. The weights sum to 1, which keeps the
                // truncated value within 0 to 255.
                byte pixel = (byte)(0.114 * inputPixels[idx] + 0.587 * inputPixels[idx + 1] + 0.299 * inputPixels[idx + 2]);
                outputPixels[idx] = pixel;
                ++hist[pixel];
            }
        }

        int total = width * height;
        float sum = 0;
        for (int t = 0; t < 256; t++)
        {
            sum += t * hist[t];
        }

        float sumB = 0;
        float wB = 0;
        float wF = 0;

        // max class variance
        float varMax = 0;

        // optimal threshold
        int threshold = 0;

        for (int t = 0; t < 256; t++)
        {
            wB += hist[t];
            // Empty low bins are skipped until some pixels fall into the background class.
            if (wB == 0)
            {
                continue;
            }

            wF = total - wB;
            if (wF == 0)
            {
                // Once every pixel is in the background class there is nothing left to split, so
                // no higher threshold can score.
                break;
            }

            sumB += t * hist[t];
            float mB = sumB / wB;
            float mF = (sum - sumB) / wF;
            // Example: two pixels at grey 10 and two at 200. At t = 10, wB = 2, wF = 2, mB = 10
            // and mF = 200, giving 2 * 2 * 190 * 190 = 144400. Later bins tie without exceeding
            // this value, so the threshold stays at 10.
            float varBetween = wB * wF * (mB - mF) * (mB - mF);

            // check if found better threshold
            if (varBetween > varMax)
            {
                varMax = varBetween;
                threshold = t;
            }
        }

        for (int c = 0; c < width; c++)
        {
            for (int r = 0; r < height; r++)
            {
                int idx = 3 * (r * width + c);
                // The comparison is strictly greater, so pixels exactly at the threshold become
                // black.
                byte distr = (byte)((outputPixels[idx] > threshold) ? 0xFF : 0x0);
                outputPixels[idx + 2] = outputPixels[idx + 1] = outputPixels[idx] = distr;
            }
        }

        return outputPixels;
    }
}
