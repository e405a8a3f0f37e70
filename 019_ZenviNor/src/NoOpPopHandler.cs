/// <summary>
/// Processor whose Process ignores its element, flag and render state and does nothing.
/// </summary>
internal sealed class NoOpPopHandler : ProcessorBase2
{
	public override void Process(Element5 element, bool dimensionsOnly, IRenderState renderState)
	{
	}
}
