/// <summary>
/// Abstract processor that only passes its options to the base constructor.
/// </summary>
internal abstract class ScopedCodec : ProcessorBase
{
	protected ScopedCodec(ProcessorOptions2 options)
		: base(options)
	{
	}
}
