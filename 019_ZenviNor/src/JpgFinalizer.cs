/// <summary>
/// Process ignores element and flag and only calls bfcg().dksm() on the state's brush.
/// </summary>
internal sealed class JpgFinalizer : ProcessorBase2
{
	public override void Process(Element5 element, bool flag, IRenderState state)
	{
		state.GetBrush().bfcg().dksm();
	}
}
