/// <summary>
/// Builds a one-frame image sequence from frame data. It returns null unless the data is a
/// FrameInfo. When no color table is given, a default one is used. The per-pixel bit depth is the
/// smallest power of two that covers the table, capped at 8.
/// </summary>
internal sealed class GlyphSetFactory : ChunkFactory2 {
	public GlyphSetFactory() {
	}

	public ImageBase CreateGlyphSet(ByteBuffer buffer, IImageData imageData, int width, int height) {
		FrameInfo frameInfo;
		int colorCount;
		ColorTable colorTable;
		int bitDepth;
		ImageBase result = null;
		frameInfo = imageData as FrameInfo;
		if (frameInfo != null) {
			colorTable = ((IImageData)frameInfo).IGiFd();
			bool sortFlag = false;
			if (colorTable == null) {
				colorTable = BufferFactory.c();
			}
			else {
				sortFlag = frameInfo.v();
			}
			colorCount = colorTable.R0iFd();
			ImageDescriptor descriptor;
			byte packedFlags = ImageDescriptor.d(colorCount, true, sortFlag, frameInfo.imy());
			descriptor = new ImageDescriptor((ushort)width, (ushort)height, packedFlags, frameInfo.c(), frameInfo.imz());
			// A nonempty table must match the descriptor's color count.
			if (descriptor.knc() != colorCount && colorCount > 0) {
				throw new DecodingException(ResourceCache.Lookup(596716317));
			}
			bitDepth = 1;
			colorCount = 2;
			// Five entries go 2, 4, 8, so bitDepth is 3.
			while (colorCount < colorTable.R0iFd()) {
				colorCount <<= 1;
				bitDepth++;
			}
			if (bitDepth > 8) {
				bitDepth = 8;
			}
			GifFrame frame = new GifFrame(0, 0, (ushort)width, (ushort)height, null, false, frameInfo.t(), (byte)bitDepth);
			result = new FrameSequence(descriptor, new FrameItem[1] { frame }, colorTable, frameInfo);
		}
		return result;
	}
}
