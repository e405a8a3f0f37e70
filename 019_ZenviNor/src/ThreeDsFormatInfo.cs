/*
 * Describes a single-format loader: it reports only the ThreeDS edition and file format and
 * supplies a new ThreeDSImageLoader as the probe.
 */
using System.Collections.Generic;

internal sealed class ThreeDsFormatInfo : FormatLoaderBase
{
	public override ProductEdition[] GetSegments()
	{
		return new ProductEdition[1] { ProductEdition.ThreeDS };
	}

	public override List<ZenviNor.FileFormat> GetFormats()
	{
		return new List<ZenviNor.FileFormat>
		{
			ZenviNor.FileFormat.ThreeDS
		};
	}

	public override IImageLoader2 GetProbe()
	{
		return new ThreeDSImageLoader();
	}
}
