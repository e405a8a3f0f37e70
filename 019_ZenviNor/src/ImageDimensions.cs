/// <summary>
/// Width and height as 16-bit unsigned values, plus a 32-bit unsigned depth.
/// </summary>
internal sealed class ImageDimensions {

	public ushort Width;

	public ushort Height;

	public uint Depth;
}
