/*
 * Builds a 256-color opaque palette from the pixels it is given. Process sorts each pixel's red
 * and green into eight bins and its blue into four, keeping a running sum and count per bin.
 * BuildPalette then combines every red, green and blue bin average into 8 × 8 × 4 = 256 entries.
 * The bins are never cleared, so every Process call made before CreatePalette adds to the result.
 */
using SelneNo;

internal sealed class Argb32PaletteQuantizer : PixelLoaderBase3, IStridedPixelLoader, IPartialArgb32PixelLoader
{
	private readonly int[] redSums = new int[8];

	private readonly int[] redCounts = new int[8];

	private readonly int[] greenSums = new int[8];

	private int[] greenCounts = new int[8];

	private int[] blueSums = new int[4];

	private int[] blueCounts = new int[4];

	[global::System.Runtime.CompilerServices.SpecialName]
	public int GetStride()
	{
		return 131072;
	}

	public void Process(Rectangle rectangle, int[] pixels, Point sourcePoint, Point targetPoint)
	{
		for (int i = 0; i < pixels.Length; i++)
		{
			int num3 = pixels[i];
			int num4 = (num3 >> 16) & 0xFF;
			int num5 = (num3 >> 8) & 0xFF;
			int num6 = num3 & 0xFF;
			// The top three bits choose the bin: red 200 gives 200 >> 5 = 6, the bin for 192–223.
			// Blue keeps only its top two bits, so 200 >> 6 = 3.
			redSums[num4 >> 5] += num4;
			redCounts[num4 >> 5]++;
			greenSums[num5 >> 5] += num5;
			greenCounts[num5 >> 5]++;
			blueSums[num6 >> 6] += num6;
			blueCounts[num6 >> 6]++;
		}
	}

	public int[] BuildPalette(int maxColors)
	{
		int[] array = new int[256];
		int num = 0;
		for (int i = 0; i < 8; i++)
		{
			int num2 = ((redCounts[i] != 0) ? (redSums[i] / redCounts[i]) : 0);
			for (int j = 0; j < 8; j++)
			{
				int num3 = ((greenCounts[j] != 0) ? (greenSums[j] / greenCounts[j]) : 0);
				for (int k = 0; k < 4; k++)
				{
					int num4 = ((blueCounts[k] != 0) ? (blueSums[k] / blueCounts[k]) : 0);
					// OR-ing with -16777216 sets alpha to 0xFF. A bin that no pixel fell into
					// contributes 0 for its channel.
					array[num++] = num2 << 16 | num3 << 8 | num4 | -16777216;
				}
			}
		}
		return array;
	}

	public ColorPalette CreatePalette()
	{
		return new ColorPalette(BuildPalette(256));
	}
}
