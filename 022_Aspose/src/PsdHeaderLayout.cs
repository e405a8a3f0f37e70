/// <summary>
/// Defines the byte offsets of header fields, each built by adding to the one before it. The
/// constructor rewinds an output stream to its start and opens a BinaryWriter on it.
/// </summary>
internal sealed class PsdHeaderLayout
{
	private System.IO.BinaryWriter writer;

	public PsdHeaderLayout(System.IO.Stream output)
	{
		// Setting Position needs a seekable stream, and a non-seekable stream throws
		// NotSupportedException.
		output.Position = 0L;
		writer = new System.IO.BinaryWriter(output);
	}

	/// <summary>
	/// Static initializers run in textual order, so each offset must stay below the one it adds to;
	/// moved above it, it would read 0. The resulting values are Depth 24, ColorMode 36, ImageData
	/// 68, Compression 80 and DataEnd 84.
	/// </summary>
	internal static readonly int SignatureOffset = 0;
	internal static readonly int VersionOffset = SignatureOffset + 4;
	internal static readonly int ReservedOffset = VersionOffset + 4;
	internal static readonly int ChannelCountOffset = ReservedOffset + 4;
	internal static readonly int HeightOffset = ChannelCountOffset + 4;
	internal static readonly int WidthOffset = HeightOffset + 4;
	internal static readonly int DepthOffset = WidthOffset + 4;
	internal static readonly int ColorModeOffset = DepthOffset + 12;
	internal static readonly int ColorModeDataLengthOffset = ColorModeOffset + 4;
	internal static readonly int ImageResourcesLengthOffset = ColorModeDataLengthOffset + 4;
	internal static readonly int LayerMaskLengthOffset = ImageResourcesLengthOffset + 4;
	internal static readonly int LayerInfoLengthOffset = LayerMaskLengthOffset + 4;
	internal static readonly int ImageResourcesOffset = LayerInfoLengthOffset + 4;
	internal static readonly int LayerMaskOffset = ImageResourcesOffset + 4;
	internal static readonly int LayerInfoOffset = LayerMaskOffset + 4;
	internal static readonly int ImageDataOffset = LayerInfoOffset + 4;
	internal static readonly int CompressionOffset = ImageDataOffset + 12;
	internal static readonly int DataEndOffset = CompressionOffset + 4;
}
