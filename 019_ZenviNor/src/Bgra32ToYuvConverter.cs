/// <summary>
/// Converts 4-byte pixels into three output bytes each by summing lookups in yuvTable. The fourth
/// source byte is skipped.
/// </summary>
internal sealed class Bgra32ToYuvConverter : YuvTableBase {
	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		int lspos;
		for (int line = 0; line < height; line++) {
			int lpos = srcOffset + TargetStride * line;
			lspos = line * dstStep + dstOffset;
			int i = lpos;
			for (int x = 0; x < width; x++) {
				byte b = data[i++];
				byte g = data[i++];
				byte r = data[i++];
				i++;

				// Each channel indexes its own 256-entry block, chosen by adding 256, 512 and so
				// on to the value. The shift by 16 divides the summed entries by 65536.
				pixels[lspos++] = (byte) ((yuvTable[b] + yuvTable[g + 256] + yuvTable[r + 512]) >> 16);
				pixels[lspos++] = (byte) ((yuvTable[b + 768] + yuvTable[g + 1024] + yuvTable[r + 1280]) >> 16);
				pixels[lspos++] = (byte) ((yuvTable[b + 1280] + yuvTable[g + 1536] + yuvTable[r + 1792]) >> 16);
			}
		}
	}
}
