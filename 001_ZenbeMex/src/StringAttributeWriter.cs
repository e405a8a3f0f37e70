/// <summary>
/// Holds one string value and, when asked to write, passes the base's bxvv() result and that value
/// to writer.ayfx.
/// </summary>
internal sealed class StringAttributeWriter : NamedElementBase
{
	public StringAttributeWriter(string name, string value) : base(name)
	{
		this.value = value;
	}

	public override void WriteAttribute(ElementWriter2 writer)
	{
		writer.ayfx(this.bxvv(), this.value);
	}

	private readonly string value;
}
