/*
 * Passes a fixed float factor to ArrayHelper2.d for each emitted chunk's data. In IsDirectCopy it
 * does the same for the source's palette pixels, which are stored back wrapped in an
 * ArgbPixelBuffer.
 */
using System.Collections.Generic;

internal sealed class ScaleFilter : TileBlitter
{
	readonly float scale;

	public ScaleFilter(ImageSource2 brush, ImageRegion gPrimaryShape, float gFlatness) : base(brush, gPrimaryShape) { scale = gFlatness; }

	protected override void EmitRows(ProcessDelegate<IEnumerable<IChunk>> source)
	{
		foreach (IChunk bt in source.Invoke()) ArrayHelper2.d(bt.d(), scale);
	}

	protected override void IsDirectCopy()
	{
		var palette = GetSource().rFiFv();
		// Without a palette, the source is left unchanged.
		if (palette != null)
		{
			var pixels = palette.w0iFd();
			ArrayHelper2.d(pixels, scale);
			GetSource().rFiFd(new ArgbPixelBuffer(pixels));
		}
	}
}
