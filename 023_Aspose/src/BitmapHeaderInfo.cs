/*
 * Holds the parsed fields of a bitmap header as public, mutable fields and formats them for
 * display. ToString writes each field through a format string, prints Offset byte by byte and
 * ImageSize as four characters, lists the palette bytes, and ends with the first extra byte.
 */
using System;
using System.Text;

internal sealed class BitmapHeaderInfo
{
	/// <summary>
	/// All fields are plain public data with no validation; callers fill them directly.
	/// </summary>
	public uint Size;

	public uint Reserved;

	public uint Offset;

	public CompressionType PixelFormat;

	public IccColorSpace Width;

	public IccColorSpace Height;

	public ColorProfile Planes;

	public uint ImageSize;

	public PlatformId XPixelsPerMeter;

	public ProfileFlags YPixelsPerMeter;

	public uint ColorsUsed;

	public uint ColorsImportant;

	public PaletteInfo Palette;

	public RenderingIntent2 Bitmasks;

	public ResolutionInfo Dimensions;

	public uint ProfileSize;

	public byte[] PaletteBytes;

	public byte[] ExtraBytes;

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618550), Size);
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618533), Reserved);
		// BitConverter returns bytes in host byte order, so on a little-endian host printing index
		// 3 down to 0 shows the most significant byte first.
		byte[] bytes = BitConverter.GetBytes(Offset);
		StringBuilder stringBuilder2 = stringBuilder;
		string formatString = ResourceStrings.GetString(-1405618519);
		stringBuilder2.AppendFormat(formatString, bytes[3], bytes[2], bytes[1], bytes[0]);
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618479), ColorMath2.GetTagName(PixelFormat));
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618455), Width);
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618688), Height);
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618672), Planes);
		bytes = BitConverter.GetBytes(ImageSize);
		stringBuilder2 = stringBuilder;
		formatString = ResourceStrings.GetString(-1405618655);
		// ImageSize is printed as four characters, one per byte, in the same index order as
		// Offset.
		stringBuilder2.AppendFormat(formatString, (char)bytes[3], (char)bytes[2], (char)bytes[1], (char)bytes[0]);
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618620), XPixelsPerMeter);
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618607), YPixelsPerMeter);
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618577), ColorsUsed);
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618300), ColorsImportant);
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618286), Palette);
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618259), Bitmasks);
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618239), Dimensions);
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618216), ProfileSize);
		// Each palette byte is formatted on its own and the combined text is inserted as one
		// argument. PaletteBytes must not be null, or the loop throws.
		StringBuilder stringBuilder3 = new StringBuilder();
		byte[] array3 = PaletteBytes;
		for (int i = 0; i < array3.Length; i++)
		{
			byte b = array3[i];
			stringBuilder3.AppendFormat(ResourceStrings.GetString(-1405618188), b);
		}
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618184), stringBuilder3);
		// Only the first extra byte is shown, so ExtraBytes must hold at least one element or this
		// throws.
		stringBuilder.AppendFormat(ResourceStrings.GetString(-1405618414), ExtraBytes[0]);
		return stringBuilder.ToString();
	}
}
