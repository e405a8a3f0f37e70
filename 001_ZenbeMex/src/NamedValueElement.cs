/// <summary>
/// Holds a name and an integer tag; WriteTo passes bxvv() and the tag to writer.ayfz.
/// </summary>
internal sealed class NamedValueElement : NamedElementBase
{
	private readonly int tagNumber;

	public NamedValueElement(string name, int tagNumber)
		: base(name)
	{
		this.tagNumber = tagNumber;
	}

	public override void WriteTo(ElementWriter2 writer)
	{
		writer.ayfz(bxvv(), tagNumber);
	}
}
