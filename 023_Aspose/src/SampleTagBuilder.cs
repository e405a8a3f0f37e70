/// <summary>
/// Produces the BitsPerSample, Photometric and SamplesPerPixel tag chunks for JPEG-compressed RGB
/// output, starting from JpegRgb options set in the constructor. Each Add method builds a fresh
/// options object, sets one value taken from the current properties or a default, picks that tag's
/// chunk out of the result and appends it to the final tag list.
/// </summary>
internal sealed class SampleTagBuilder : TagWriterBase
{
	/// <summary>
	/// Default of three 8-bit samples.
	/// </summary>
	private static readonly ushort[] defaultBitsPerSample = new ushort[] { 8, 8, 8 };

	public SampleTagBuilder(ColorSpace3 image, CompressionOptions imageProperties, IntRect args)
		: base(image, imageProperties, args)
	{
		base.PropertiesNew(new CompressionOptions(ExpectedFormat.JpegRgb));
	}

	public override void AddBitsPerSampleEntry()
	{
		CompressionOptions imageProperties = PropertiesGet();
		Chunk[] array = SequenceExtensions.WhereToArray<Chunk>(PropertiesNew(imageProperties).GetTags(), (Chunk p) => p.GetTagId() == TiffTag.BitsPerSample);
		((ITagHandler)this).FinalProperties().Add(array[0]);
	}

	public override void AddPhotometricEntry()
	{
		CompressionOptions imageProperties = PropertiesGet();
		Photometric field = Photometric.Rgb;
		if (imageProperties.HasTag(TiffTag.Photometric))
		{
			field = imageProperties.GetPhotometric();
		}
		CompressionOptions imageProperties2 = base.PropertiesNew();
		imageProperties2.SetPhotometric(field);
		Chunk[] array = SequenceExtensions.WhereToArray<Chunk>(imageProperties2.GetTags(), (Chunk p) => p.GetTagId() == TiffTag.Photometric);
		((ITagHandler)this).FinalProperties().Add(array[0]);
	}

	public override void AddSamplesPerPixelEntry()
	{
		CompressionOptions imageProperties = PropertiesGet();
		// Only bits per sample is set on these options, so the SamplesPerPixel chunk must come
		// from that setup; if none matches, array[0] throws IndexOutOfRangeException.
		Chunk[] array = SequenceExtensions.WhereToArray<Chunk>(PropertiesNew(imageProperties).GetTags(), (Chunk p) => p.GetTagId() == TiffTag.SamplesPerPixel);
		((ITagHandler)this).FinalProperties().Add(array[0]);
	}

	private CompressionOptions PropertiesNew(CompressionOptions existingProperties)
	{
		ushort[] source = defaultBitsPerSample;
		if (existingProperties.HasTag(TiffTag.BitsPerSample))
		{
			source = existingProperties.GetBitsPerSample();
		}
		CompressionOptions options = base.PropertiesNew();
		options.SetBitsPerSample(source);
		return options;
	}
}
