/// <summary>
/// Returns the next sequence item as its default value and turns each raw item into a node through
/// avco.CreateNode.
/// </summary>
internal sealed class ValueResolver : SequenceReader<object>
{
	public object GetDefaultValue()
	{
		return this.NextItem();
	}

	protected override object Convert(object bond)
	{
		return this.avco.CreateNode(bond);
	}
}
