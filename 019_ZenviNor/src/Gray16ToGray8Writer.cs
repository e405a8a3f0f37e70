/// <summary>
/// Copies every second byte of the whole data array, starting at index 0, into pixels starting at
/// index 0.
/// </summary>
internal sealed class Gray16ToGray8Writer : PixelRowWriter {
	protected override void ConvertPixels(byte[] data, int srcOffset, int srcStep, int width, int height, byte[] pixels, int dstOffset, int dstStep) {
		int dw = 0;

		for (int i = 0; i < data.Length;) {
			pixels[dw++] = data[i];
			i += 2;
		}
	}
}
