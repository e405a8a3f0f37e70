/*
 * Node processor that never reports a format match and rejects Save, yet supports reading and
 * exports entries by passing the image to PngWriter.WriteImage.
 */
using System;
using System.IO;

internal sealed class ReadOnlyCodec : NodeProcessorBase
{
	protected override string Name()
	{
		return StringTable.d(2013304979);
	}

	protected override bool MatchesFormat(RasterImage2 image, ImageBase options)
	{
		return false;
	}

	protected override bool SupportsReading()
	{
		return true;
	}

	protected override void Save(RasterImage2 image, Stream stream, ImageBase options, BlockRegion region)
	{
		throw new NotSupportedException();
	}

	protected override void ExtractEntry(NodeProcessor.aej node, RasterImageBase image, Stream stream, ImageBase options, BlockRegion region)
	{
		// An options object that is not EncoderSettings reaches the writer as null.
		PngWriter.WriteImage(stream, image, options as EncoderSettings, region, null);
	}
}
