/*
 * Writes a sampled function as a PDF object. Its domain and range counts and bounds go to the base
 * constructor, WriteProperties adds /Size and /BitsPerSample after the base entries, and WriteData
 * hands the samples to the stream from buqr.
 */
using System.Runtime.CompilerServices;

internal sealed class ImageDictionary : PdfObject2
{
	private readonly SampledFunction function;

	private ImageDictionary(FormFieldContext context, SampledFunction sampledFunction)
		: base(context, sampledFunction.GetDomainCount(), sampledFunction.GetRangeCount(), sampledFunction.GetDomainBounds(), sampledFunction.GetRangeBounds())
	{
		function = sampledFunction;
	}

	internal static ImageDictionary Create(FormFieldContext context, BoundedElement2 spec)
	{
		return new ImageDictionary(context, SampledFunction.CreateFromSpec(spec));
	}

	internal override void WriteProperties(PdfWriter writer)
	{
		base.WriteProperties(writer);
		writer.caws("/Size", new int[1] { function.GetFunctionCount() });
		writer.caws("/BitsPerSample", function.GetBitsPerSample());
	}

	protected override void WriteData()
	{
		function.WriteSamples(buqr());
	}

	[SpecialName]
	protected override int Length()
	{
		return 0;
	}
}
