/// <summary>
/// Stores each pixel as three bytes, red, green and blue, starting at byte index * 3 in the buffer.
/// </summary>
internal sealed class Rgb24Packer : RowEncoderBase {
	protected override int GetBitsPerSample() {
		return 3;
	}
	protected override void WriteRgbPixel(int index, byte red, byte green, byte blue, byte[] buffer) {
		int offset = index * GetBitsPerSample();
		buffer[offset] = red;
		buffer[offset + 1] = green;
		buffer[offset + 2] = blue;
	}
}
