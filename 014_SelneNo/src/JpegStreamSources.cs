/*
 * Picks the ICC color profiles for a JPEG save and writes at most one of them as profile chunks to
 * the output. The two public helpers wrap a profile's stream only when its data type matches CMYK
 * or RGB, and return null for a null or mismatched profile. ExtractColorProfiles takes each
 * profile from the options first, and from the source image only when the image is a JpegImage.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.ImageOptions;
using SelneNo.Sources;

[Api]
internal static class JpegStreamSources
{
	[Api]
	public static StreamSource GetCmykStreamSource(IccProfile profile)
	{
		if (profile == null)
		{
			return null;
		}
		if (profile.GetDataType() != ColorSpaceSignature.CmykData)
		{
			return null;
		}
		return new StreamSource(profile.GetStream());
	}

	[Api]
	public static StreamSource GetRgbStreamSource(IccProfile profile)
	{
		if (profile == null)
		{
			return null;
		}
		if (profile.GetDataType() != ColorSpaceSignature.RgbData)
		{
			return null;
		}
		return new StreamSource(profile.GetStream());
	}

	public static void ExtractColorProfiles(Stream output, JpegOptions options, RasterImage image, out Stream cmykProfile, out Stream rgbProfile)
	{
		Stream stream = options.CmykColorProfile?.Stream;
		if (stream == null)
		{
			stream = (image as JpegImage)?.CmykColorProfile?.Stream;
		}
		// Both out parameters are set before any early return, even when nothing is written.
		cmykProfile = stream;
		Stream stream2 = options.RgbColorProfile?.Stream;
		if (stream2 == null)
		{
			stream2 = (image as JpegImage)?.RgbColorProfile?.Stream;
		}
		rgbProfile = stream2;
		if (cmykProfile == null && rgbProfile == null)
		{
			return;
		}
		// A single profile is written as is. When both exist, the color mode decides: CMYK and
		// YCCK use the CMYK profile, and every other mode uses the RGB one.
		bool flag = false;
		if (cmykProfile == null || rgbProfile == null)
		{
			IccProfileChunks.WriteIccProfileChunks(cmykProfile ?? rgbProfile, output);
			flag = true;
		}
		Stream selected;
		switch (options.ColorType)
		{
		case JpegCompressionColorMode.Cmyk:
		case JpegCompressionColorMode.Ycck:
		{
			selected = (cmykProfile ?? rgbProfile);
			break;
		}
		default:
		{
			selected = (rgbProfile ?? cmykProfile);
			break;
		}
		}
		if (!flag)
		{
			IccProfileChunks.WriteIccProfileChunks(selected, output);
		}
	}
}
