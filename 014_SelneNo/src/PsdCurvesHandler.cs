/*
 * Applies a PSD curves adjustment to ARGB pixels, using lookup tables from a dcu resource found
 * among the image's resources. The constructor rejects bitmap, indexed and multichannel colour
 * modes and requires a dcu resource; on any failure it disposes itself and rethrows. Pixel
 * processing maps each colour byte through its own table and then through table 0, keeping the
 * original alpha.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class PsdCurvesHandler : ImageSourceBase
{
	[JsonProperty]
	private dcu curvResource;

	internal PsdCurvesHandler(PsdHeader header, ResourceBase[] resources)
		: base(header, (IColorPalette)null, resources)
	{
		try
		{
			ColorModes colorMode = header.GetColorMode();
			if (colorMode == ColorModes.Bitmap || colorMode == ColorModes.Indexed || colorMode == ColorModes.Multichannel)
			{
				throw new ResourceException2(StringDecoder.DecodeString(312973030));
			}
			SetResources(resources);
			FindCurvesResource(resources);
		}
		catch
		{
			Dispose();
			throw;
		}
	}

	public bool IsCustomized()
	{
		return curvResource.anew();
	}

	public void SetCustomized(bool value)
	{
		// The resource is written to only when the value actually changes.
		if (value != curvResource.anew())
		{
			curvResource.anex(value);
		}
	}

	public bool IsDefault()
	{
		return !IsCustomized();
	}

	public void SetDefault(bool value)
	{
		SetCustomized(!value);
	}

	public ChannelCodec GetCurveData()
	{
		return curvResource.anfa();
	}

	internal override Pair<int[], Rectangle> __n0dc689aaffe4de609c122d8b(Rectangle rectangle, int[] pixels, Point start, Point end)
	{
		byte[][] tables = GetChannelTables();
		int channelCount = GetCurveData().MaxChannelCount;
		byte[] channels = new byte[channelCount];
		// An empty table set throws before any pixel is changed.
		if (tables.Length == 0)
		{
			throw new PsdImageException(StringDecoder.DecodeString(312972870));
		}
		for (int i = 0; i < pixels.Length; i++)
		{
			ConvertToBytes(pixels[i], ref channels);
			// The loop runs channelCount - 1 times, so the last entry of channels is passed to
			// ToArgb unmapped.
			for (int channel = 0; channel < channelCount - 1; channel++)
			{
				// E.g. a value of 100 with tables[channel + 1][100] = 120 and tables[0][120] = 130
				// ends as 130.
				channels[channel] = tables[channel + 1][channels[channel]];
				channels[channel] = tables[0][channels[channel]];
			}
			// Alpha is taken from bits 24-31 of the original pixel, not from the mapped bytes.
			pixels[i] = ToArgb(channels, (byte)(pixels[i] >> 24));
		}
		return new Pair<int[], Rectangle>(pixels, rectangle);
	}

	private byte[][] GetChannelTables()
	{
		return curvResource.anfa().ChannelTables();
	}

	private void FindCurvesResource(ResourceBase[] resources)
	{
		foreach (ResourceBase resource in resources)
		{
			// If several dcu resources are present, the last one wins.
			if (resource is dcu)
			{
				curvResource = (dcu)resource;
			}
		}
		if (curvResource == null)
		{
			throw new ResourceException2(StringDecoder.DecodeString(312972913));
		}
	}
}
