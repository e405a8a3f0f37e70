/*
 * Writes raw image bytes as an 8-bit-per-component RGB image stream whose dictionary declares the
 * colour space, interpolation, height, width and Flate filter. For some compression settings it
 * swaps in a compression filter tuned with the image height.
 */
using ZenviNor;

internal sealed class BitmapHeaderWriter : PayloadWriter6
{
	private readonly byte[] imageData;

	private readonly int height;

	private readonly int width;

	internal BitmapHeaderWriter(ConversionContext context, byte[] data, int height, int width)
		: base(context)
	{
		imageData = data;
		this.height = height;
		this.width = width;
	}

	public override void Write(OffsetTableWriter writer)
	{
		// The image bytes are written before base.Write runs, so the base writer sees the data
		// already in place.
		WriteByteRange(imageData, 0, imageData.Length);
		base.Write(writer);
	}

	internal override void WriteFields(OffsetTableWriter writer)
	{
		writer.eoaa("ColorSpace", "/DeviceRGB");
		writer.eoaa("Interpolate", "true");
		writer.eoaa("Height", height);
		writer.eoaa("Width", width);
		writer.eoaa("Filter", "/FlateDecode");
		writer.eoaa("BitsPerComponent", 8);
	}

	internal override ImageDataSourceBase CreateTransform()
	{
		CompressionKind kind = FeatureFlags2.bmpr().axfx();
		// Only kinds 0 and 2 get this specially configured filter; any other kind falls back to
		// the base transform.
		if (kind == 0 || kind == (CompressionKind)2)
		{
			CompressionFilter filter = new CompressionFilter();
			filter.SetBlockSize(8);
			filter.SetMemLevel(height);
			filter.SetWindowBits(1);
			filter.SetUseHeader(true);
			return filter;
		}
		return base.CreateTransform();
	}
}
