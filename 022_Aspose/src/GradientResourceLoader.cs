/*
 * Recognises and parses one gradient layer resource from a stream. CanLoad reads an 8-byte header
 * and accepts it only when both of its 4-byte values match fixed constants. Load ignores the
 * current position and seeks past that header. It then reads the size, version, flags, name, color
 * stops, transparency stops and trailing settings in a fixed order. Finally it seeks to the block
 * end computed from the size, so the next read starts after this resource.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.Gradient;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;

internal sealed class GradientResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
	public GradientResourceLoader()
	{
	}

	/// <inheritdoc />
	public bool CanLoad(StreamContainer stream, int length)
	{
		var result = false;
		var rdr = stream;
		var cur = new byte[8];
		// A short read leaves result false instead of throwing.
		if (rdr.Read(cur) == 8)
		{
			int sig = cwl.svb((IList<byte>)cur, 0);
			int typeTag = cwl.svb((IList<byte>)cur, 4);

			// The first four bytes and the next four must both match; a mismatch in either rejects
			// the stream.
			result = sig == 0x3842494D && 0x6772646D == typeTag;
		}

		return result;
	}

	/// <inheritdoc />
	public LayerResource Load(StreamContainer stream, int length)
	{
		const int ImageResourcesTypeTagPosition = 8;

		GrdmResource result;
		IGradientColorPoint colorPoint;
		IGradientTransparencyPoint transparencyPoint;

		var rdr = stream;

		// Seeks from the start, so Load works whether or not CanLoad already consumed the header.
		rdr.Seek(ImageResourcesTypeTagPosition, SeekOrigin.Begin); // skip sig

		// Byte count after the size field; the closing seek lands at 8 + 4 + dataSize, for example
		// offset 112 when dataSize is 100.
		var dataSize = cwl.svb((IList<byte>)ekv.ypc(stream, 4), 0);
		result = new GrdmResource(cwl.afhd(ekv.ypc(stream, 2), 0));
		result.Reverse = BitConverter.ToBoolean(ekv.ypc(stream, 1), 0);
		result.Dither = BitConverter.ToBoolean(ekv.ypc(stream, 1), 0);
		// Only version 3 or later carries the 4-byte interpolation field; an undefined value falls
		// back to Classic.
		if (result.PsdVersion >= 3)
		{
			var interpolationMethod = (uint)cwl.svb(ekv.ypc(stream, 4), 0L);
			if (Enum.IsDefined(typeof(InterpolationMethod), interpolationMethod))
			{
				result.InterpolationMethod = (InterpolationMethod)interpolationMethod;
			}
			else
			{
				result.InterpolationMethod = InterpolationMethod.Classic;
			}
		}
		result.GradientName = ekv.ypg(stream).Replace(cxk.szd(1625613801), string.Empty);

		short numberOfClrStops = cwl.afhb(ekv.ypc(stream, 2), 0);
		var crlClrStps = ekt.yov<IGradientColorPoint>(null);

		// A stop count of zero or less skips the loop and leaves ColorPoints unassigned.
		for (var i = 1; i <= numberOfClrStops; i++)
		{
			colorPoint = new GradientColorPoint();
			colorPoint.RawColor = new Aspose.PSD.FileFormats.Psd.Core.RawColor.RawColor(PixelDataFormat.Rgba64Bpp, 0);
			colorPoint.Location = cwl.svb((IList<byte>)ekv.ypc(stream, 4), 0);
			colorPoint.MedianPointLocation = cwl.svb((IList<byte>)ekv.ypc(stream, 4), 0);
			colorPoint.RawColor.ColorMode = cwl.afhb(ekv.ypc(stream, 2), 0);
			colorPoint.RawColor.Components[1].Value = cwl.afhd(ekv.ypc(stream, 2), 0);
			colorPoint.RawColor.Components[2].Value = cwl.afhd(ekv.ypc(stream, 2), 0);
			colorPoint.RawColor.Components[3].Value = cwl.afhd(ekv.ypc(stream, 2), 0);
			// The fourth value read goes to component 0, after components 1 to 3.
			colorPoint.RawColor.Components[0].Value = cwl.afhd(ekv.ypc(stream, 2), 0);

			crlClrStps.Add(colorPoint);
			// Reassigned on each pass, so after the last pass it holds every stop read.
			result.ColorPoints = crlClrStps.ToArray();

			// Two bytes follow each color stop and are skipped.
			rdr.Seek(2, SeekOrigin.Current);
		}

		var numberOfTpStos = cwl.afhb(ekv.ypc(stream, 2), 0);
		var tpStpdLst = ekt.yov<IGradientTransparencyPoint>(null);

		for (var i = 1; i <= numberOfTpStos; i++)
		{
			transparencyPoint = new GradientTransparencyPoint();
			transparencyPoint.Location = cwl.svb((IList<byte>)ekv.ypc(stream, 4), 0);
			transparencyPoint.MedianPointLocation = cwl.svb((IList<byte>)ekv.ypc(stream, 4), 0);
			transparencyPoint.Opacity = cwl.afhb(ekv.ypc(stream, 2), 0);
			tpStpdLst.Add(transparencyPoint);
			// As with color stops, the array is rebuilt on each pass and stays unassigned when the
			// count is not positive.
			result.TransparencyPoints = tpStpdLst.ToArray();
		}

		result.ExpansionCount = cwl.afhb(ekv.ypc(stream, 2), 0);
		result.Interpolation = cwl.afhb(ekv.ypc(stream, 2), 0);
		result.SetGradientSize(cwl.afhb(ekv.ypc(stream, 2), 0));
		result.GradientMode = (GradientKind)cwl.afhb(ekv.ypc(stream, 2), 0);
		result.RndNumberSeed = cwl.svb((IList<byte>)ekv.ypc(stream, 4), 0);
		result.ShowTransparency = cwl.afhb(ekv.ypc(stream, 2), 0);
		result.UseVectorColor = cwl.afhb(ekv.ypc(stream, 2), 0);
		result.Roughness = cwl.svb((IList<byte>)ekv.ypc(stream, 4), 0);
		result.ColorModel = cwl.afhb(ekv.ypc(stream, 2), 0);

			// Minimum and maximum colors use the same component order as the stops: 1, 2, 3, then
			// 0.
			result.MinimumColor.Components[1].Value =
				cwl.afhd(ekv.ypc(stream, 2), 0);
			result.MinimumColor.Components[2].Value = cwl.afhd(ekv.ypc(stream, 2), 0);

			result.MinimumColor.Components[3].Value = cwl.afhd(ekv.ypc(stream, 2), 0);

			result.MinimumColor.Components[0].Value = cwl.afhd(ekv.ypc(stream, 2), 0);

			result.MaximumColor.Components[1].Value = cwl.afhd(ekv.ypc(stream, 2), 0);
			result.MaximumColor.Components[2].Value = cwl.afhd(ekv.ypc(stream, 2), 0);

			result.MaximumColor.Components[3].Value = cwl.afhd(ekv.ypc(stream, 2), 0);

			result.MaximumColor.Components[0].Value = cwl.afhd(ekv.ypc(stream, 2), 0);

			rdr.Seek(2, SeekOrigin.Current);
			rdr.Seek(2, SeekOrigin.Current);

			// Repositions by the declared size, so field bytes that were left unread or read too
			// far do not shift the next resource.
			rdr.Seek(ImageResourcesTypeTagPosition + 4 + dataSize, SeekOrigin.Begin);

		return result;
	}
}
