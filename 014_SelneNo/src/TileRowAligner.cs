/*
 * Packs the rows of a tile buffer in place, so that a region narrower than the tile occupies
 * consecutive rows of rowLength bytes each.
 */
using System;
using SelneNo;

internal static class TileRowAligner {
	public static void RealignTileRows(byte[] data, Rectangle area, RawDataSettings settings, TiffBaseDecoder decoder) {
		if (area.Width < decoder.TileWidth) {
			int rowLength, row, sourceOffset, targetOffset;
			int bitsPerPixel = settings.PixelDataFormat.BitsPerPixel;
			int startByte = area.Left * bitsPerPixel / 8;
			// With Left 2, Right 10 and 4 bits per pixel, startByte is 1 and rowLength is 39 / 8 -
			// 1 + 1 = 4 bytes.
			rowLength = ((area.Right * bitsPerPixel) - 1) / 8 - startByte + 1;
			byte[] buffer = new byte[rowLength];
			int stride = data.Length / decoder.TileHeight;
			for (row = 1; row < area.Height; row++) {
				sourceOffset = row * stride;
				targetOffset = row * rowLength;
				// Row 0 stays in place. A direct copy is used only when the target ends at or
				// before the source start; otherwise the bytes pass through buffer.
				if (targetOffset + rowLength <= sourceOffset) {
					System.Buffer.BlockCopy(data, sourceOffset, data, targetOffset, rowLength);
				} else {
					System.Buffer.BlockCopy(data, sourceOffset, buffer, 0, rowLength);
					System.Buffer.BlockCopy(buffer, 0, data, targetOffset, rowLength);
				}
			}
		}
	}
}
