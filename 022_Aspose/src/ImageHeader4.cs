/*
 * Holds a header as plain public fields and renders them as labelled text, one entry per field in
 * declaration order. Most fields print through their own formatting, two integers are split into
 * bytes, and the two byte arrays close the output.
 */
using System;
using System.Text;

internal struct ImageHeader4
{
	public uint HeaderVersion;

	public uint HeaderType;

	public uint FormatVersion;

	public SignatureValue Signature;

	public ColorSpace2 Dimensions;

	public ColorSpace2 ConnectionSpace;

	public PaletteInfo CreationInfo;

	public uint ChannelTag;

	public PlatformSignature Platform;

	public ProfileFlags Flags;

	public uint Manufacturer;

	public uint Height;

	public AlphaFlags Depth;

	public RenderingIntent Palette;

	public ThumbnailInfo Mask;

	public uint Creator;

	public byte[] ExtraBytes;

	public byte[] TrailerBytes;

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat("Lynx size: {0}\n", this.HeaderVersion);
		stringBuilder.AppendFormat("Lynx type: {0}\n", this.HeaderType);
		// On a little-endian machine bytes[3] is the most significant byte, so 0x02100000 prints
		// as "2.1600": the top byte, a dot, then the other three bytes in decimal with nothing
		// between them.
		byte[] bytes = BitConverter.GetBytes(this.FormatVersion);
		stringBuilder.AppendFormat("Length: {0}.{1}{2}{3}\n", bytes[3], bytes[2], bytes[1], bytes[0]);
		stringBuilder.AppendFormat("Channel length: {0}\n", ColorMath3.inq(this.Signature));
		stringBuilder.AppendFormat("Channel list:\n{0}", this.Dimensions);
		stringBuilder.AppendFormat("Channel data:\n{0}", this.ConnectionSpace);
		stringBuilder.AppendFormat("Matte: {0}", this.CreationInfo);
		// The tag is shown as four characters, highest byte first, each byte cast straight to
		// char.
		bytes = BitConverter.GetBytes(this.ChannelTag);
		stringBuilder.AppendFormat("Blending intervals: {0}.{1}{2}{3}\n", (char)bytes[3], (char)bytes[2], (char)bytes[1], (char)bytes[0]);
		stringBuilder.AppendFormat("Mask: {0}", this.Platform);
		stringBuilder.AppendFormat("Composite mode: {0}", this.Flags);
		stringBuilder.AppendFormat("Selected bounds: {0}\n", this.Manufacturer);
		stringBuilder.AppendFormat("Select bounds: {0}\n", this.Height);
		stringBuilder.AppendFormat("Opacity: {0}", this.Depth);
		stringBuilder.AppendFormat("Isolated blend: {0}", this.Palette);
		stringBuilder.AppendFormat("Selected type: {0}", this.Mask);
		stringBuilder.AppendFormat("Merged alpha length: {0}", this.Creator);
		// ExtraBytes must be non-null and TrailerBytes must have at least one element, or
		// formatting throws; ExtraBytes is written as unseparated lowercase hex pairs, so 0x0A
		// 0xFF gives "0aff", while only the first trailer byte is printed, in decimal.
		StringBuilder hexBuilder = new StringBuilder();
		byte[] array = this.ExtraBytes;
		foreach (byte b in array)
		{
			hexBuilder.AppendFormat("{0:x2}", b);
		}
		stringBuilder.AppendFormat("Thumbnail raw size: {0}\n", hexBuilder);
		stringBuilder.AppendFormat("Thumbnail raw data: {0}\n", this.TrailerBytes[0]);
		return stringBuilder.ToString();
	}
}
