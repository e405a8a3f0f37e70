/// <summary>
/// Passes each tile through two steps: the constructor checks the encoder's bit format and keeps
/// its color table, and WriteTile writes the tile with that table through a NullSink before
/// forwarding the same arguments to the next step.
/// </summary>
internal class CompressionStage : CompressionStageBase, CopyStepBase
{
	private readonly CopyStepBase nextStep;

	private readonly ColorTable colorEncodingReal;

	public CompressionStage(ColorSpace3 image, IntRect args, CopyStepBase colorConverter, IImageData encoder)
		: base(image, args, encoder, true)
	{
		this.nextStep = colorConverter;
		BitFormat bitFormat = encoder.GetBitFormat();
		BitFormatValidator.Validate(bitFormat);
		colorEncodingReal = bitFormat.GetColorTable();
	}

	public void WriteTile(IntRect context, int[] index, PackedPoint source, PackedPoint dest)
	{
		ICacheOwner img = GetOwner();
		NullSink.Create(this).WriteInts(img, context, index, colorEncodingReal, null);
		this.nextStep.WriteTile(context, index, source, dest);
	}
}
