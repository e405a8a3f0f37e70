/// <summary>
/// Casts each header to ElementNode5, loads its eqpd() value as the state's fill first, then runs
/// the subclass's WriteContent.
/// </summary>
internal abstract class ElementWriterBase2 : DelegatingRecordVisitor
{
	protected abstract void WriteContent(ElementNode5 element, RenderState11 state);

	public override void Process(PacketHeader3 header, RenderState11 state)
	{
		ElementNode5 element = (ElementNode5)header;
		state.LoadFill(element.eqpd());
		WriteContent(element, state);
	}
}
