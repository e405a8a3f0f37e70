/// <summary>
/// Builds a 256-bin luminance histogram from every pixel the source yields, passes it with the
/// pixel count to PixelFilters.FindOtsuThreshold, and hands the resulting byte to d before base
/// processing runs.
/// </summary>
internal sealed class AutoThresholdFilter : DM {
	public AutoThresholdFilter(ColorSpace3 colorSpace, IntRect bounds) : base(colorSpace, bounds, 0) {
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override bool SupportsInPlace() {
		return true;
	}

	protected override void ProcessPixels(ElementFactory<System.Collections.Generic.IEnumerable<PixelSource>> source) {
		this.d(AutoThresholdFilter.ComputeThreshold(source));
		base.ProcessPixels(source);
	}

	private static byte ComputeThreshold(ElementFactory<System.Collections.Generic.IEnumerable<PixelSource>> source) {
		int total = 0;
		int[] histogram = new int[256];
		foreach (PixelSource item in source.Invoke()) {
			foreach (int pixel in item.d()) {
				// The weights sum to 1, so the index stays within 0..255; 0xFF8040 gives 54.2 +
				// 91.5 + 4.6, truncated to 150.
				int luminance = (int)((double)((pixel >> 16) & 255) * 0.2126 + (double)((pixel >> 8) & 255) * 0.7152 + (double)(pixel & 255) * 0.0722);
				histogram[luminance]++;
			}

			total += item.d().Length;
		}

		return PixelFilters.FindOtsuThreshold(histogram, total);
	}
}
