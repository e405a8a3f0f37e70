/// <summary>
/// A linked node that carries a single name. Before writing, it passes Output() to the context's
/// cgtk; its content is one string entry holding the name, and its display name is a fixed table
/// string.
/// </summary>
internal sealed class NamedElement : LinkedNodeBase2
{
	private readonly string name;

	internal NamedElement(ElementContext context, string name, ElementOptions options)
		: base(context, options)
	{
		this.name = name;
	}

	protected override void BeforeWrite()
	{
		GetContext().cgtk(Output());
	}

	internal override void WriteContent(IBinaryWriter writer)
	{
		writer.WriteStringEntry(StringTable2.Lookup(-2076965690), name);
	}

	internal override string GetDisplayName()
	{
		return StringTable2.Lookup(-2076952546);
	}
}
