/// <summary>
/// Collects command entries in one ElementCollection, each wrapped in a DerSequence holding an
/// ObjectIdentifier and optionally a Header label or another operand, and hands back the collection
/// itself.
/// </summary>
internal sealed class CommandBuilder
{
	readonly ElementCollection items = new ElementCollection();

	public void Append(ObjectIdentifier vml)
	{
		this.items.xgz(new DerSequence(vml));
	}

	public void AppendIndexed(ObjectIdentifier vml, int label)
	{
		this.items.xgz(new DerSequence(new SerializableBase[] { vml, new Header(label) }));
	}

	public void AppendOperand(ObjectIdentifier vml, SerializableBase exp)
	{
		this.items.xgz(new DerSequence(new SerializableBase[] { vml, exp }));
	}

	public ElementCollection GetCommands() => this.items;
}
