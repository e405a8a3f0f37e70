/*
 * Turns a 3-bytes-per-pixel image into black and white. Each pixel's luminance is compared with a
 * threshold built from the mean and standard deviation of its square neighbourhood, and 0 or 255
 * is written to all three of its bytes.
 */
using System;
using ZenviNor;

internal sealed class NiblackBinarizer : IImagePreprocessor
{
	private int windowSize = 35;

	public int WindowSize()
	{
		return windowSize;
	}

	public void SetWindowSize(int value)
	{
		windowSize = value;
	}

	public byte[] Preprocess(byte[] pixels, int width, int height)
	{
		byte[] result = new byte[pixels.Length];
		// The window spans 2*halfWindow+1 pixels per side, so the default 35 gives 35x35 and an
		// even size grows by one.
		int halfWindow = windowSize / 2;
		double redWeight = 0.299;
		double greenWeight = 0.587;
		double blueWeight = 0.114;
		double sensitivity = 0.3;
		double dynamicRange = 128.0;
		// Only the first byte of each pixel triple is filled here; the other two stay zero and are
		// never read.
		byte[] gray = new byte[pixels.Length];
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				// Bytes are read in blue, green, red order, so the 0.114 weight goes to the first
				// byte of the triple.
				int index = 3 * (y * width + x);
				gray[index] = (byte)(blueWeight * pixels[index] + greenWeight * pixels[index + 1] + redWeight * pixels[index + 2]);
			}
		}
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++)
			{
				int sum = 0;
				double sumOfSquares = 0.0;
				int count = 0;
				for (int dx = -halfWindow; dx <= halfWindow; dx++)
				{
					for (int dy = -halfWindow; dy <= halfWindow; dy++)
					{
						int neighbourX = x + dx;
						int neighbourY = y + dy;
						// The window is clipped at the image edges. The centre pixel always passes
						// this test while halfWindow is not negative, so count is at least 1.
						if (neighbourX >= 0 && neighbourX < width && neighbourY >= 0 && neighbourY < height)
						{
							int value = gray[3 * (neighbourY * width + neighbourX)];
							sum += value;
							sumOfSquares += value * value;
							count++;
						}
					}
				}
				int mean = sum / count;
				double deviation = Math.Sqrt(sumOfSquares / count - mean * mean);
				// Example: a mean of 100 and a deviation of 64 give 100*(1+0.3*(0.5-1)) = 85, so a
				// pixel of 90 becomes white.
				double threshold = mean * (1.0 + sensitivity * (deviation / dynamicRange - 1.0));
				int pixelIndex = 3 * (y * width + x);
				byte color = (byte)(gray[pixelIndex] > threshold ? 255 : 0);
				result[pixelIndex + 2] = color;
				result[pixelIndex + 1] = color;
				result[pixelIndex] = color;
			}
		}
		return result;
	}
}
