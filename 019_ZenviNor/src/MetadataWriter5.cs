/*
 * Describes a pixel grid of a given size as a set of entries and hands its data buffer to a
 * caller-supplied callback. WriteTo passes GetBuffer's stream to the callback before the base
 * class writes. WriteFields emits six entries: three string pairs, the size's X and Y, and the
 * number 8.
 */
using System;
using System.IO;

internal sealed class MetadataWriter5 : PayloadWriter6
{
	public MetadataWriter5(PixelPoint size, Action<Stream> bufferHandler, ConversionContext context) : base(context)
	{
		this.size = size;
		this.bufferHandler = bufferHandler;
	}

	public override void WriteTo(OffsetTableWriter writer)
	{
		this.bufferHandler(this.GetBuffer());
		base.WriteTo(writer);
	}

	internal override void WriteFields(OffsetTableWriter writer)
	{
		writer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922786559));
		writer.WriteEntry(ResourceStrings2.GetString(-922785159), ResourceStrings2.GetString(-922786012));
		writer.WriteEntry(ResourceStrings2.GetString(-922785993), this.size.GetX());
		writer.WriteEntry(ResourceStrings2.GetString(-922785990), this.size.GetY());
		writer.WriteEntry(ResourceStrings2.GetString(-922786032), ResourceStrings2.GetString(-922783218));
		writer.WriteEntry(ResourceStrings2.GetString(-922786690), 8);
	}

	internal override ImageDataSourceBase CreateTransform()
	{
		CompressionKind compression = this.Context.GetOptions().GetCompression();
		if (compression == CompressionKind.Default || compression == CompressionKind.Flate)
		{
			// For Default and Flate, the filter gets block size 8, mem level equal to the width
			// and window bits 1; any other kind falls back to the base transform.
			CompressionFilter filter = new CompressionFilter();
			filter.SetBlockSize(8);
			filter.SetMemLevel(this.size.GetX());
			filter.SetWindowBits(1);
			filter.SetUseHeader(true);
			return filter;
		}
		return base.CreateTransform();
	}

	private readonly PixelPoint size;

	private readonly Action<Stream> bufferHandler;
}
