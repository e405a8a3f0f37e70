/*
 * Blends a run of source pixels into a destination buffer. Both bounds are checked first. Opacity
 * depends on the palette: small palettes blend fully opaque, while larger or null palettes use
 * three quarters of full scale.
 */
using System.Collections.Generic;

internal sealed class PaletteBlockCopier {
	public static int CopyPixels(int[] pixels, int pixelIndex, int[] source, int sourceIndex, int count, SelneNo.IColorPalette palette) {
		if (pixelIndex + count > pixels.Length || sourceIndex + count > source.Length) throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312907133));
		// Palettes with 16 or fewer entries give 255. A 256-entry palette or a null one gives
		// 191.25, which the byte cast truncates to 191.
		System.Byte opacity = (byte) (palette != null && palette.EntriesCount <= 16 ? 255F : 191.25F);
		System.Int32 result = OpacityBlender.Blend(pixels, pixelIndex, source, sourceIndex, count, opacity);
		return result;
	}

	public static int CopyPixels(long[] pixels, int pixelIndex, long[] source, int sourceIndex, int count, SelneNo.IColorPalette palette) {
		if (pixelIndex + count > pixels.Length || sourceIndex + count > source.Length) throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312907120));
		// Same rule on a 16-bit scale: 65535, or 49151.25, which truncates to 49151.
		var opacity = (ushort) (palette != null && palette.EntriesCount <= 16 ? 65535F : 49151.25F);
		System.Int32 result = OpacityBlender.Blend(pixels, pixelIndex, source, sourceIndex, count, opacity);
		return result;
	}

	/// <summary>
	/// Arrays go straight to the int[] overload. Other lists are processed in chunks of up to 1024
	/// values: each chunk is blended and then copied back at the matching position, with both
	/// cursors advancing by the chunk length.
	/// </summary>
	public static int CopyPixels(IList<int> pixels, int pixelIndex, int[] source, int sourceIndex, int count, SelneNo.IColorPalette palette) {
		var array = pixels as int[];
		if (array != null) return CopyPixels(array, pixelIndex, source, sourceIndex, count, palette);

		int pixelPosition = pixelIndex;
		int sourcePosition = sourceIndex;
		foreach (int[] chunk in ArrayUtils.ChunkInts(pixels, pixelIndex, count, 1024)) {
			CopyPixels(chunk, 0, source, sourcePosition, chunk.Length, palette);
			ArrayUtils.CopyInts(chunk, 0, pixels, pixelPosition, chunk.Length);
			pixelPosition += chunk.Length;
			sourcePosition += chunk.Length;
		}

		// The list path reports the requested count rather than the blend results.
		int copied = count;
		return copied;
	}
}
