using System.Collections;
using System.Drawing.Imaging;

/// <summary>
/// Finds the installed image encoder for an image format.
/// </summary>
internal static class EncoderLookup
{
	private static readonly Hashtable encoders;

	static EncoderLookup()
	{
		// The table is filled once with the encoders installed at type load.
		encoders = new Hashtable();
		foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
		{
			encoders[codec.FormatID] = codec;
		}
	}

	/// <summary>
	/// Gets the encoder of the specified format, or null when none is installed.
	/// </summary>
	public static ImageCodecInfo GetEncoderInfo(ImageFormat format)
	{
		// Formats with no installed encoder give null.
		return (ImageCodecInfo)encoders[format.Guid];
	}
}
