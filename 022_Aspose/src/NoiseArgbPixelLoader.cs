/*
 * Adds random transparency noise to ARGB pixels: Process runs ApplyNoise on every entry of the
 * buffer, which lowers the alpha of visible pixels by a random amount bounded by NoisePercent and
 * keeps the color channels.
 */
using System;
using Aspose.PSD;
using System.Runtime.CompilerServices;


internal sealed class NoiseArgbPixelLoader : IPartialArgb32PixelLoader {
	private int noisePercent;

	public NoiseArgbPixelLoader()
	{

	}

	internal int NoisePercent() {
		return noisePercent;
	}

	internal void NoisePercent(int value) {
		noisePercent = value;
	}

	public void Process(Rectangle rectangle, int[] pixels, Point start, Point end) {
		// Each call seeds a new Random.
		Random random = new Random();
		for (int i = 0; i < pixels.Length; i++) {
			pixels[i] = ApplyNoise(pixels[i], random);
		}
	}

	private int ApplyNoise(int pixel, Random random) {
		int alpha = (byte)(pixel >> 24);
		if (alpha > 0) {
			// About one pixel in three keeps its alpha. Otherwise, e.g. alpha 200 at 10 percent
			// gives maxNoise 20 and a new alpha from 181 to 200; the clamp matters only above 100
			// percent, and a negative percent makes Random.Next throw.
			int roll = random.Next(3);
			int selector = roll;

			int newAlpha;
			if (selector == 0) {
				newAlpha = alpha;
			}
			else {
				double factor = NoisePercent() / 100d;
				int maxNoise = (int)Math.Round(alpha * factor);
				int noise = random.Next(maxNoise);
				newAlpha = alpha - noise;
			}

			if (newAlpha < 0) {
				newAlpha = 0;
			}
			pixel = (byte)newAlpha << 24 | (byte)(pixel >> 16) << 16 | (byte)(pixel >> 8) << 8 | (byte)pixel;
		}
		return pixel;
	}
}
