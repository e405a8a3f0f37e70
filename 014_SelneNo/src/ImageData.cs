/// <summary>
/// Holds an image's colour type, width, height and depth as plain values, plus pixel data, palette
/// and alpha as byte arrays. Each setter stores what it is given and each getter returns it
/// unchanged. Arrays are passed by reference, so callers and this object share the same buffers.
/// </summary>
internal sealed class ImageData {
	private byte colorType;
	private uint width, height, depth;
	private byte[] pixelData, palette, alpha;
	public byte GetColorType() {
		byte result = colorType;
		return result;
	}
	public void SetColorType(byte value) {
		colorType = value;
	}
	public uint GetWidth() {
		uint result = width;
		return result;
	}
	public void SetWidth(uint value) {
		width = value;
	}
	public uint GetHeight() {
		uint result = height;
		return result;
	}
	public void SetHeight(uint value) {
		height = value;
	}
	public uint GetDepth() {
		uint result = depth;
		return result;
	}
	public void SetDepth(uint value) {
		depth = value;
	}
	public byte[] GetPixelData() {
		byte[] result = pixelData;
		return result;
	}
	public void SetPixelData(byte[] value) {
		pixelData = value;
	}
	public byte[] GetPalette() {
		byte[] result = palette;
		return result;
	}
	public void SetPalette(byte[] value) {
		palette = value;
	}
	public byte[] GetAlpha() {
		byte[] result = alpha;
		return result;
	}
	public void SetAlpha(byte[] value) {
		alpha = value;
	}
}
