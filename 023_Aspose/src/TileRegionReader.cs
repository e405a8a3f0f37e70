/*
 * Copies a rectangle out of a width-by-height row-major pixel grid and passes it to a Finalizer as
 * int pixels. When the tile source exposes a pixel list, a full-image request streams that list
 * slice by slice, and a partial request copies it row by row. Otherwise the source's raw bytes are
 * read as four bytes per pixel and converted with BitConverter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

internal sealed class TileRegionReader : CoverageBase {
	private readonly ITileSource source;
	private readonly Finalizer target;
	private readonly int width;
	private readonly int height;

	public TileRegionReader(ITileSource source, Finalizer target, int width, int height) {
		this.source = source;
		this.target = target;
		this.width = width;
		this.height = height;
	}

	public void ReadRegion(ImageRegion region) {
		int regionWidth = region.GetWidth();
		int regionHeight = region.GetHeight();
		int left = region.GetX();
		int top = region.GetY();
		int fullWidth = this.width;
		int fullHeight = this.height;

		if (this.source.GetPixels() != null) {
			// Full-image path: each slice is written at its own coordinates, since left and top
			// are zero here.
			if (left == 0 && top == 0 && regionWidth == fullWidth && regionHeight == fullHeight) {
				foreach (ArraySlice<int> slice in this.source.GetPixels().EnumerateSlices(true))
					this.target.WriteRegion(new ImageRegion(left + slice.Source.GetX(), top + slice.Source.GetY(), slice.Source.GetWidth(), slice.Source.GetHeight()), slice.Items);
			} else {
				int[] pixels = new int[regionWidth * regionHeight];
				IList<int> sourcePixels = this.source.GetPixels();

				for (int row = 0; row < regionHeight; row++) {
					int targetRow = row * regionWidth;
					// Row-major indexing: with fullWidth 100, top 2 and left 3, row 0 column 0
					// reads source index 203.
					int sourceRow = (row + top) * fullWidth;

					for (int column = 0; column < regionWidth; column++) {
						int sourceIndex = column + left + sourceRow;
						int targetIndex = column + targetRow;
						pixels[targetIndex] = sourcePixels[sourceIndex];
					}
				}

				this.target.WriteRegion(region, pixels);
			}
		} else {
			byte[] bytes = new byte[4];
			int[] values = new int[regionWidth * regionHeight];

			// Raw data is copied into a memory stream, and each pixel is read with a seek to its
			// own byte position.
			using (ByteSource reader = new ByteSource(new MemoryStream(this.source.GetRawData().ToArray()), true)) {
				for (int row = 0; row < regionHeight; row++) {
					int targetRow = row * regionWidth;
					int sourceRow = (row + top) * fullWidth;

					for (int column = 0; column < regionWidth; column++) {
						// Four bytes per pixel: with left 3 and sourceRow 200, column 0 starts at
						// byte 812.
						int position = (column + left + sourceRow) * 4;
						int targetIndex = column + targetRow;
						reader.Seek(position, SeekMode.Begin);

						// A short read means the raw data ends before the requested pixel, so
						// decoding stops with an exception.
						if (reader.Read(bytes) != bytes.Length) {
							throw new DecodeException5(ResourceStrings.GetString(-1405843387));
						}

						values[targetIndex] = BitConverter.ToInt32(bytes, 0);
					}
				}
			}

			this.target.WriteRegion(region, values);
		}
	}
}
