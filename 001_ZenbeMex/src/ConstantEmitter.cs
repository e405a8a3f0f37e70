/// <summary>
/// Serializes one wrapped OptionalElement as a tagged sequence through three writer calls, the last
/// carrying the element.
/// </summary>
internal sealed class ConstantEmitter : TaggedSequence
{
	private readonly OptionalElement element;

	public ConstantEmitter(OptionalElement element, int tag) : base(tag)
	{
		this.element = element;
	}

	public override void WriteTo(ElementWriter2 writer)
	{
		writer.ayga(dgpb());
		writer.ayfz();
		writer.ayfz((ElementBase3)element);
	}
}
