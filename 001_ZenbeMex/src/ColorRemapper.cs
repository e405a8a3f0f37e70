/// <summary>
/// Recolours a bitmap taken from the BitmapStreamSource at construction: FillPixels draws it into
/// the target's bounds, then locks the target's pixels and replaces each of the width times height
/// pixels with what the settings' color map returns, releasing the lock in finally even when
/// mapping throws.
/// </summary>
internal sealed class ColorRemapper : RowImageSource {
	private readonly Bitmap2 sourceBitmap;

	protected override void FillPixels(Bitmap2 target) {
		ColorMapBase colorMap = this.GetSettings().GetColorMap();
		PixelBuffer pixels = null;
		this.sourceBitmap.DrawTo(this.sourceBitmap.GetBounds(), target, target.GetBounds());
		try {
			pixels = target.LockPixels();
			int count = target.GetWidth() * target.GetHeight();
			for (int i = 0; i < count; i++) {
				System.Drawing.Color color = System.Drawing.Color.FromArgb((int)pixels.GetAlpha(i), (int)pixels.GetRed(i), (int)pixels.GetGreen(i), (int)pixels.GetBlue(i));
				System.Drawing.Color mapped = colorMap.MapColor(color);
				pixels.SetPixel(i, mapped.A, mapped.R, mapped.G, mapped.B);
			}
		} finally {
			pixels?.Release();
		}
	}

	internal ColorRemapper(BitmapStreamSource source, ILayoutOptions options, IStyleApplier styleApplier)
		: base(options, styleApplier) {
		this.sourceBitmap = source.GetBitmap();
	}
}
